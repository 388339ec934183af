using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

//this class manages the free roam game mode
public class SoloFreeRoam : MonoBehaviour, ISinglePlayerGameMode 
{
    private SinglePlayerManager spManager;
    private bool _initialised;

    [TextArea(3, 10), SerializeField]
    string Description = "This is a mode";

    [SerializeField]
    string ModeName = "NameMOde";
    //Initialise this game mode
    public void InitialiseMode()
    {

        spManager = GetComponent<SinglePlayerManager>();
        Debug.Log("Solo Free Roam Mode Initialised");
        _initialised = true;
        // The values 60 and -1 are passed unchanged to the UI setup.
        MainUIControler.Instance.SetUpSoloGameMode(SoloGameMode.FreeRoam, ModeName, 60, -1);
    }

    public bool IsActive()
    {
        return _initialised;
    }

    //this method is used to reset the mode
    public void ModeReset()
    {
        Debug.Log("Mode Reset");
        spManager.mapController.SinglePlayerSetup(spManager.vehicle);
    }

    /// <summary>
    /// Ends the mode without awarding money or showing a screen.
    /// </summary>
    public void ModeFinish() //not used
    {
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
        return "";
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
