/*
 * Shows bumper values using a fixed pool of ScorePopup objects, taken in turn.
 */
using UnityEngine;

public class PinballModeGUI : MonoBehaviour
{
    public GameObject inGameUI;
    public GameObject roundEndUI;
    public GameObject guiCam;
    public GameObject scoreboardButton;

    public UILabel turnsLeft;
    public UILabel bumpersHit;
    public UILabel finalScore;
    public UILabel highScore;
    public ScorePopup[] bumperValues;

    int _scoreNotifier;

	// Use this for initialization
	void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
    }

    public void InitScoreNotifier( Transform pos, string value )
    {
        // Round robin: with three popups, calls use 0, 1, 2, 0, so a fourth call restarts the
        // first popup. The array must not be empty.
        bumperValues[_scoreNotifier].TriggerScorePopup( pos, value );
        _scoreNotifier++;
        if( _scoreNotifier == bumperValues.Length )
            _scoreNotifier = 0;
    }
}
