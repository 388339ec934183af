using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;

//this class manages the bowling game mode
public class SoloBowlingMode : MonoBehaviour, ISinglePlayerGameMode 
{
    private SinglePlayerManager spManager;
    private bool _initialised;
    private static float _notifierTimer;
    BowlingController bc;
    private static int _score;
    public static VehicleParent vp;
    [TextArea(3, 10), SerializeField]
    string Description = "This is a mode";

    [SerializeField]
    string ModeName = "NameMOde";

    [SerializeField]
    float maxTimeInSeconds = 90;
    private static float _timeRemaining = 0;

    public static int GetScore
    {
        get { return _score; }
    }
    public bool IsActive()
    {
        return _initialised;
    }

    /// <summary>
    /// Every pin knocked down adds one point and one second to the timer.
    /// </summary>
    public static void IncrementScore(int score)
    {
        _notifierTimer += 2;
        _timeRemaining += score;
        _score += score;

        MainUIControler.Instance.TimeAwarded(score);
        if (vp == null)
            vp = FindObjectOfType<SinglePlayerManager>().vehicle.GetComponent<VehicleParent>();
        // This is integer division, so only score 10 or more adds boost; 10 pins adds 1, which is
        // the clamp maximum.
        vp.boost = Mathf.Clamp(vp.boost + score / 10, 0, 1);
        // Exactly 10 pins is shown as a strike.
        if(score == 10)
            MainUIControler.Instance.SendUIMessage("STRIKE!", 4);
        else
            MainUIControler.Instance.SendUIMessage(score + " PINS", 4);
    }

    public static void ResetScore()
    {
        _score = 0;
    }

    //Initialise this game mode
    public void InitialiseMode()
    {
        vp = null;
        bc = FindObjectOfType<BowlingController>();
        
        
        spManager = GetComponent<SinglePlayerManager>();
        _notifierTimer = 0;
        _score = 0;
        _timeRemaining = maxTimeInSeconds;
        _initialised = true;
    }

    //As this script is attacked to the Map Controller, this method runs in MonoBehaviour. Game mode will run like any in game mode
    void Update()
    {
        if (_initialised)
        {
            _timeRemaining -= Time.deltaTime;
            _notifierTimer -= Time.deltaTime;

            if (_notifierTimer < 0)
            {
                _notifierTimer = 0;
            }
            // Once time runs out ModeFinish sets _initialised to false, so this only fires once.
            if (_timeRemaining <= 0)
            {
                _timeRemaining = 0;
                ModeFinish();
            }

            MainUIControler.Instance.UpdateSoloModeUI(SoloGameMode.Bowling, "Score: ", _timeRemaining, _score);
            // Falling 100 units below the lowest piece ends the round.
            if (_initialised && spManager.vehicle.transform.position.y < bc.lowestPiece - 100)
            {
                ModeFinish();
            }
        }
    }

    //this method is used to reset the mode
    public void ModeReset()
    {
        _timeRemaining = maxTimeInSeconds;
        _notifierTimer = 0;
        _score = 0;
        spManager.mapController.SinglePlayerSetup(spManager.vehicle);
        _initialised = true;
        _score = 0;
        bc.ResetMode();
    }

    //this method finishes the mode
    public void ModeFinish()
    {
        // Money is the score divided by ten, rounded down; 47 points gives 4.
        SaveGameHandler.instance.IncrementMoney(_score / 10);
        SaveGameHandler.instance.SaveLocal(true);

        string finalText = "YOU SCORED " + _score + "\n COINS EARNED: " + (_score / 10) +".\nWANT TO TRY AGAIN?";
		if (!ControlScript.Instance.amazonVersion)
		{
			finalText += Social.Active.localUser.authenticated ? "\n\nUploading score..." : "\n\nSign into Google Play Games to submit your score!";
		}
		// A finish screen is only shown when the user is not signed in.
		if (Social.Active.localUser.authenticated)
		{
		}
		else
		{
            MainUIControler.Instance.FinishSoloMode(SoloGameMode.Bowling, ModeName, finalText, false);
		}
        _initialised = false;
    }

    //this method shows the Scoreboard
    public void ShowScoreBoard()
    {
    }

    //this returns the description assigned in the Inspector for this mode
    public string GetModeDescription()
    {
        return Description;
    }

    //this returns the mode score prefix
    public string GetModeScore()
    {
        return "High Score: ";
    }

    //this returns the mode name assigned in the Inspector for this mode
    public string GetModeName()
    {
        return ModeName;
    }

    //this method quits out the game mode
    public void ModeQuit()
    {
        _initialised = false;
    }
}
