/*
 * Drives the shooting range HUD: the timer and score labels, a pool of score popups used in turn,
 * and the switch between the in-game and round-end panels.
 */
using UnityEngine;
using System;

public class ShootingRangeGUI : MonoBehaviour
{
    public GameObject inGameUI;
    public GameObject roundEndUI;
    public GameObject guiCam;
    public GameObject scoreboardButton;

    public UILabel timerText;
    public UILabel currentScore;
    public UILabel finalScore;
    public UILabel highScore;
    public ScorePopup[] targetValues;

    int _scoreNotifier;

	// Use this for initialization
	void Start()
    {
	}

    public void InitScoreNotifier( Transform pos, string value )
    {
        // Same round robin as the pinball popups: the index wraps to 0 after the last popup.
        targetValues[_scoreNotifier].TriggerScorePopup( pos, value );
        _scoreNotifier++;
        if( _scoreNotifier == targetValues.Length )
            _scoreNotifier = 0;
    }

    /// <summary>
    /// ShowEndscreen and ResetUI set the same three objects to opposite states; ResetUI also hides
    /// the scoreboard button.
    /// </summary>
    public void ShowEndscreen()
    {
        inGameUI.SetActive( false );
        roundEndUI.SetActive( true );
        guiCam.SetActive( false );
    }

    public void ResetUI()
    {
        inGameUI.SetActive( true );
        roundEndUI.SetActive( false );
        guiCam.SetActive( true );
        scoreboardButton.SetActive( false );
        currentScore.text = "Score: 0";
    }
	
    /// <summary>
    /// Minutes and Seconds are parts of the span, not totals: 3725 s shows 02 for minutes.
    /// </summary>
    public void TimerUpdate(float timeRemaining)
    {
        // The third field is hundredths, two digits: 1.25 s shows "00 :01 :25", 1.05 s "00 :01 :05".
        timerText.text = TimeSpan.FromSeconds( timeRemaining ).Minutes.ToString( "D2" ) + "\t\t:" + TimeSpan.FromSeconds( timeRemaining ).Seconds.ToString( "D2" ) + "\t\t:" + ( ( TimeSpan.FromSeconds( timeRemaining ).Milliseconds ) / 10 ).ToString( "D2" );
    }

    public void UpdateScore( int score )
    {
        currentScore.text = "Score: " + score;
    }

    public void SetFinalScore( string text )
    {
        finalScore.text = text;
    }
}
