/*
 * Holds Inspector-assigned references to the bowling mode's in-game and finish-screen objects and
 * labels; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowlingModeUI : MonoBehaviour 
{
    public GameObject inGameUI;
    public GameObject finishScreenUI;
    public GameObject guiCam;
    public GameObject scoreboardButton;
    public GameObject InGamePanel;
    public UILabel timerText;
    public UILabel timeMod;
    public UILabel score;
    public UILabel finalScore;
    public UILabel highScore;
    public UILabel pinScore;
}
