/*
 * Runs the pinball solo mode, keeping the turns left and the score; PinballColliders call NewTurn
 * on a drain and TriggerBumperScore on a bumper hit. InitialiseMode must come first, since it
 * fills spManager and bumpers for NewTurn, ModeReset and ResetAllBumpers. The _initialised flag
 * gates turns and scoring, and ModeFinish or ModeQuit clears it.
 */
using UnityEngine;

public class PinballMode : MonoBehaviour, ISinglePlayerGameMode
{
    public int maxTurns = 3;

    public int turnsLeft;
    public int bumperScore = 0;

    [TextArea( 3, 10 )]
    [SerializeField]
    string Description = "This is a mode";
    [SerializeField]
    string ModeName = "NameMOde";
    public PinballColliders[] bumpers;

    [HideInInspector]
    public SinglePlayerManager spManager;

    private bool _initialised = false;

    public bool IsActive()
    {
        return _initialised;
    }

    public void InitialiseMode()
    {
        spManager = this.GetComponent<SinglePlayerManager>();
        spManager.vehicle.GetComponent<VehicleParent>().boost = 1f;
        // Boost starts full but gets no refill over time; NewTurn sets it back to 1 on each turn.
        spManager.vehicle.GetComponent<VehicleParent>().boostFillRate = 0;
        turnsLeft = maxTurns;
        bumpers = GameObject.Find( "Bumpers" ).GetComponentsInChildren<PinballColliders>();
        _initialised = true;
        bumperScore = 0;
        MainUIControler.Instance.UpdateSoloModeUI( SoloGameMode.PinballMode, "Score: ", turnsLeft, bumperScore );
    }

    public void NewTurn()
    {
        // A drain entry after ModeFinish or ModeQuit starts no turn, so the reward is paid once.
        if( !_initialised )
            return;

    	// Drops the physics solver to one iteration for the whole world; SinglePlayerManager sets
    	// 7 again on each level load.
    	Physics.solverIterationCount = 1;
        spManager.vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
        spManager.vehicle.GetComponent<VehicleParent>().boost = 1f;
        spManager.vehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        // With maxTurns 3, turnsLeft goes 3, 2, 1, 0 over three drains, and the fourth drain
        // finishes the game.
        if( turnsLeft > 0 )
        {
            turnsLeft--;
            ResetAllBumpers();
            spManager.mapController.SinglePlayerSetup( spManager.vehicle );
            MainUIControler.Instance.UpdateSoloModeUI( SoloGameMode.PinballMode, "Score: ", turnsLeft, bumperScore );
        }

        else
            ModeFinish();
    }

    /// <summary>
    /// SinglePlayerManager.Reset zeroes the vehicle's motion before calling this.
    /// </summary>
    public void ModeReset()
    {
        _initialised = true;
        bumperScore = 0;
        spManager.mapController.SinglePlayerSetup( spManager.vehicle );
        // This is one turn fewer than InitialiseMode gives: with maxTurns 3, the restarted game
        // ends on the third drain.
        turnsLeft = maxTurns - 1;

        ResetAllBumpers();
        MainUIControler.Instance.UpdateSoloModeUI( SoloGameMode.PinballMode, "Score: ", turnsLeft, bumperScore );
    }

    public void ResetAllBumpers()
    {
        for( int i = 0; i < bumpers.Length; i++ )
            bumpers[i].ResetBumper();
    }

    public void TriggerBumperScore( Transform pos, int value )
    {
        // Hits after ModeFinish or ModeQuit add nothing.
        if( _initialised )
        {
            bumperScore += value;
            MainUIControler.Instance.UpdateSoloModeUI( SoloGameMode.PinballMode, "Score: ", turnsLeft, bumperScore );
            MainUIControler.Instance.playScorePopUp( pos, value );
        }
    }

    public void ModeFinish()
    {
        _initialised = false;

        // Coins are a hundredth of the score, truncated: 1150 points give 11, and 99 give 0.
        SaveGameHandler.instance.IncrementMoney( (int)( bumperScore * 0.01f ) );
        SaveGameHandler.instance.SaveLocal( true );

        string message = "YOU GOT " + bumperScore.ToString() + " POINTS.\nWANT TO TRY AGAIN?";
        // The sign-in line is added unless the build has amazonVersion set.
        if( !ControlScript.Instance.amazonVersion )
            message += Social.Active.localUser.authenticated ? "\n\nUploading score..." : "\n\nSign into Google Play Games to submit your score!";

        MainUIControler.Instance.FinishSoloMode( SoloGameMode.PinballMode, ModeName, message, false );
    }

    public void ShowScoreBoard()
    {
    }

    public string GetModeDescription()
    {
        return Description;
    }

    public string GetModeScore()
    {
        return ("High Score: ");
    }

    public string GetModeName()
    {
        return ModeName;
    }

    public void ModeQuit()
    {
        _initialised = false;
    }
}
