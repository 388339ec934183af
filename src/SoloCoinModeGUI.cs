/*
 * Holds Inspector-assigned labels, the scoreboard button and the in-game, finish-screen and GUI
 * camera objects for the coin mode.
 */
using UnityEngine;

public class SoloCoinModeGUI : MonoBehaviour
{
    public UILabel timerText;
	public UILabel scoreText;
    public UILabel finalScoreText;
    public UILabel timeMod;
    public UILabel highScore;

    public GameObject scoreboardButton;

	public GameObject inGameUI;
	public GameObject finishScreenUI;
	public GameObject guiCam;
}
