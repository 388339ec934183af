/*
 * Runs the timed shooting range. InitialiseMode spawns the target prefab, collects its
 * ShootingTarget components and starts the clock through ModeReset. Update counts the time down,
 * sends time and score to the HUD, and calls ModeFinish at zero. Each hit reaches TargetHit
 * through ShootingTarget, which adds points, extra seconds and a hit count; ResetBox reads that
 * count and ResetAllTargets clears it.
 */
using UnityEngine;

public class ShootingRangeMode : MonoBehaviour, ISinglePlayerGameMode
{
    [HideInInspector]
    public SinglePlayerManager _spManager;

    int _score;

    [SerializeField]
    private float _maxTimeInSeconds = 120;

    [TextArea( 3, 10 )]
    [SerializeField]
    string Description = "This is a mode";
    [SerializeField]
    string ModeName = "NameMOde";

    [SerializeField]
    GameObject _targetPrefab;
    GameObject _targetPrefabInstance;
    ShootingTarget[] _shootingTargets;

    float _timeRemaining;
    float _notifierTimer;
    bool _initialised;
    public int targetsHit;

    public bool IsActive()
    {
        return _initialised;
    }

    public void InitialiseMode()
    {
        _spManager = this.GetComponent<SinglePlayerManager>();

        _targetPrefabInstance = Instantiate( _targetPrefab ) as GameObject;
        _shootingTargets = _targetPrefabInstance.GetComponentsInChildren<ShootingTarget>();

        // ModeReset uses _spManager and _shootingTargets, so it must come after the two steps
        // above.
        ModeReset();

        _initialised = true;
        _score = 0;
    }

    void Update()
    {
        if( _initialised )
        {
            _timeRemaining -= Time.deltaTime;
            _notifierTimer -= Time.deltaTime;

            if( _notifierTimer < 0 )
                _notifierTimer = 0;

            // After ModeFinish clears _initialised, the HUD still gets this frame's update,
            // showing 0 seconds.
            if( _timeRemaining <= 0 )
            {
                _timeRemaining = 0;
                ModeFinish();
            }

            MainUIControler.Instance.UpdateSoloModeUI( SoloGameMode.ShootingRange, "Score: ", _timeRemaining, _score );
        }
        // On desktop the Z key fires, only while the range runs: elsewhere there is no "Turret".
        if( _initialised && !Application.isMobilePlatform )
        {
            if( Input.GetKeyDown( KeyCode.Z ) )
            {
                ControlScript.Instance.Fire();
            }
        }

    }

    /// <summary>
    /// SinglePlayerManager.Reset also calls this to restart, and it sets _initialised itself.
    /// </summary>
    public void ModeReset()
    {
        ResetAllTargets();
        _spManager.mapController.SinglePlayerSetup( _spManager.vehicle );
        _timeRemaining = _maxTimeInSeconds;
        _score = 0;
        _initialised = true;
    }

    public void ModeFinish()
    {
        // Coins are half the score, rounded down: 25 points give 12.
        SaveGameHandler.instance.IncrementMoney( _score / 2 );
        SaveGameHandler.instance.SaveLocal( true );

        string message = "YOU GOT " + _score.ToString() + " POINTS.\nWANT TO TRY AGAIN?";
        if( !ControlScript.Instance.amazonVersion )
            message += Social.Active.localUser.authenticated ? "\n\nUploading score..." : "\n\nSign into Google Play Games to submit your score!";

        MainUIControler.Instance.FinishSoloMode( SoloGameMode.ShootingRange, ModeName, message, false );
        _initialised = false;
    }

    public void ShowScoreBoard()
    {
    }

    public void TargetHit( int targetValue, Transform textTarget, string message )
    {
        _score += targetValue;
        // Integer division: a 10 point target adds 3 seconds and a 2 point target adds none. The
        // popup shows the same quotient.
        _timeRemaining += targetValue / 3;
        Debug.Log( message );
        MainUIControler.Instance.playScorePopUp( textTarget, "+" + targetValue.ToString() + " pts\n+" + (targetValue / 3).ToString() + " secs" );
        // ResetBox resets the targets once this exceeds 7.
        targetsHit++;
    }

    public void ResetAllTargets()
    {
        for( int i = 0; i < _shootingTargets.Length; i++ )
            _shootingTargets[i].Reset();

        targetsHit = 0;
    }

    public string GetModeDescription()
    {
        return Description;
    }

    public string GetModeScore()
    {
        return ( "High Score: ");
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
