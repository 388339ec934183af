using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
//this class manages the flag game mode
public class SoloFlagMode : MonoBehaviour, ISinglePlayerGameMode
{

    [HideInInspector]
    public SinglePlayerManager spManager;

    [TextArea(3, 10), SerializeField]
    string Description = "This is a mode";

    [SerializeField]
    string ModeName = "NameMOde";

    [SerializeField]
    GameObject _flagPrefab;
    SoloFlag _flagInstance;

    public float maxTimeInSeconds = 90;
    float _timeRemaining;
    int _flagsCollected;
    bool _initialised;
    float _notifierTimer;

    public bool IsActive()
    {
        return _initialised;
    }

    [HideInInspector]
    public int flagPositionIndex = 1;
    //Initialise this game mode
    public void InitialiseMode()
    {
        spManager = GetComponent<SinglePlayerManager>();
        _timeRemaining = maxTimeInSeconds;
        Transform flagPos = spManager.mapController.GetFlagPos(ref flagPositionIndex);
        _flagInstance = ((GameObject)Instantiate(_flagPrefab, flagPos.position, flagPos.rotation)).GetComponent<SoloFlag>();
        _flagInstance.flagMode = this;
        TargetArrow.Instance.ChangeTarget(_flagInstance.gameObject, new Color());
        _initialised = true;
        _flagsCollected = 0;
        TargetArrow.Instance.SetColors(Color.yellow, Color.red);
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
            if (_timeRemaining <= 0)
            {
                _timeRemaining = 0;
                ModeFinish();
            }
            MainUIControler.Instance.UpdateSoloModeUI(SoloGameMode.FlagMode, "Flags: ", _timeRemaining, _flagsCollected);
            // Below -45 the car is placed back and its motion cleared, so it does not keep
            // falling.
            if (spManager.vehicle.transform.position.y < -45)
            {
                spManager.mapController.SinglePlayerSetup(spManager.vehicle);
                spManager.vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
                spManager.vehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
        }
    }

    //this method changes the position of the flag and reset variables when it is collected
    public void RepositionFlag(bool colected = true)
    {
        if (colected)
        {
            _flagsCollected++;
            // Each capture adds 20 seconds, so the round lasts as long as captures keep coming.
            _timeRemaining += 20;
            _notifierTimer = 2;
            MainUIControler.Instance.playScorePopUp(_flagInstance.transform, 1);
            MainUIControler.Instance.TimeAwarded(20);
        }
        
        Transform flagPos = spManager.mapController.GetFlagPos(ref flagPositionIndex);
        _flagInstance.transform.position = flagPos.position;
        _flagInstance.transform.rotation = flagPos.rotation;
        TargetArrow.Instance.ChangeTarget(_flagInstance.gameObject, new Color());
    }

    //this method is used to reset the mode
    public void ModeReset()
    {
        _timeRemaining = maxTimeInSeconds;
        _flagsCollected = 0;
        _notifierTimer = 0;

        spManager.mapController.SinglePlayerSetup(spManager.vehicle);

        TargetArrow.Instance.ChangeTarget(_flagInstance.gameObject, new Color());

        RepositionFlag(false);

        _initialised = true;
    }

    //this method finishes the mode
    public void ModeFinish()
    {
        // Money earned is one per flag.
        SaveGameHandler.instance.IncrementMoney(_flagsCollected);
        SaveGameHandler.instance.SaveLocal(true);

        string finalText = "YOU GOT " + _flagsCollected + " FLAGS.\nWANT TO TRY AGAIN?";
		if (!ControlScript.Instance.amazonVersion)
		{
			finalText += Social.Active.localUser.authenticated ? "\n\nUploading score..." : "\n\nSign into Google Play Games to submit your score!";
		}
		if (Social.Active.localUser.authenticated)
		{
		}
		else
		{
            MainUIControler.Instance.FinishSoloMode(SoloGameMode.FlagMode, ModeName, finalText, false);
		}
		// The target arrow is removed whether or not the finish screen is shown.
		TargetArrow.Instance.RemoveTarget();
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

    //this method quits out the game mode and removes the target arrow
    public void ModeQuit()
    {
        TargetArrow.Instance.RemoveTarget();
        _initialised = false;
    }
}
