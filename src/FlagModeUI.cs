/*
 * Holds Inspector-assigned labels and the in-game panel for the flag mode.
 */
using UnityEngine;

public class FlagModeUI : MonoBehaviour
{
    public UILabel time;
    public UILabel flags;
    public UILabel finalScoreText;
	public GameObject inGameUI;
}
