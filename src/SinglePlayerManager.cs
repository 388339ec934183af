using System;
using UnityEngine;

public class SinglePlayerManager : MonoBehaviour
{
    [SerializeField]
    public ModePreset[] modePresets;

    public static int currentPreset;

    public SoloCoinMode coinMode;
    public SurvivalMode survivalMode;
    public PinballMode pinballMode;
    public SoloFlagMode flagMode;
    public SoloFreeRoam freeRoamMode;
    public SoloBowlingMode bowlingMode;
    public ShootingRangeMode shootingRangeMode;
    public SinglePlayerScoreBoard singlePlayerScoreBoard;

    [HideInInspector]
    public ISinglePlayerGameMode gameMode;
    [HideInInspector]
    public GameObject vehicle;

    [HideInInspector]
    public GameObject level;

    [HideInInspector]
    public MapController mapController;

    private string VehicleName = "Car Small";

    public SoloGameMode currentGameMode;

    CarWheelScript[] _carWheels;

    bool singlePlayer = false;

    public static SinglePlayerManager Instance = null;

    void Awake()
    {
        if( Instance )
        {
            gameObject.SetActive( false );
            DestroyImmediate( gameObject );
        }
        else
        {
            DontDestroyOnLoad( this );
            Instance = this;
        }
    }

    public void IntialiseGame( ModePreset mode )
    {
        MainUIControler.Instance.SetLoading( true, "Loading \n" + getModeName( mode.mode ) );

        currentGameMode = mode.mode;

        if( mode.usePlayer )
            VehicleName = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetPrefabName( true );
        else if( currentGameMode == SoloGameMode.PinballMode )
            VehicleName = "Car Small";
        else
            VehicleName = ControlScript.Instance.carData.GetCarFromEnum( mode.UsedVehicle ).GetPrefabName( true ); 

        int level = MapHolder.GetMapID( mode.usesMap );

#if UNITY_EDITOR
        if( EditorOptions.instance != null )
        {
            if( EditorOptions.instance.editorAutoLevel )
            {
                level = EditorOptions.instance.editorLevelID;
                VehicleName = ControlScript.Instance.carData.GetCarFromEnum( EditorOptions.instance.editorCarType ).GetPrefabName( true ); 
            }
        }
#endif

        singlePlayer = true;
        ControlScript.Instance.multiPlayer = false;
        Application.LoadLevelAsync( level );
    }

    public string getModeName( SoloGameMode modeWanted )
    {
        switch( modeWanted )
        {
            case SoloGameMode.CoinMode:
                return coinMode.GetModeName();

            case SoloGameMode.SurvivalMode:
                return survivalMode.GetModeName();

            case SoloGameMode.PinballMode:
                return pinballMode.GetModeName();

            case SoloGameMode.FlagMode:
                return flagMode.GetModeName();

            case SoloGameMode.FreeRoam:
                return freeRoamMode.GetModeName();

            case SoloGameMode.Bowling:
                return bowlingMode.GetModeName();

            case SoloGameMode.ShootingRange:
                return shootingRangeMode.GetModeName();

            default:
                Debug.LogError( "No mode avaliable" );
                return freeRoamMode.GetModeName();
        }
    }

    public string getModeDiscription( SoloGameMode modeWanted )
    {
        switch( modeWanted )
        {
            case SoloGameMode.CoinMode:
                return coinMode.GetModeDescription();

            case SoloGameMode.SurvivalMode:
                return survivalMode.GetModeDescription();

            case SoloGameMode.PinballMode:
                return pinballMode.GetModeDescription();

            case SoloGameMode.FlagMode:
                return flagMode.GetModeDescription();

            case SoloGameMode.FreeRoam:
                return freeRoamMode.GetModeDescription();

            case SoloGameMode.Bowling:
                return bowlingMode.GetModeDescription();

            case SoloGameMode.ShootingRange:
                return shootingRangeMode.GetModeDescription();

            default:
                Debug.LogError( "No mode avaliable" );
                return freeRoamMode.GetModeDescription();
        }
    }

    public string getModeScore( SoloGameMode modeWanted )
    {
        switch( modeWanted )
        {
            case SoloGameMode.CoinMode:
                return coinMode.GetModeScore();

            case SoloGameMode.SurvivalMode:
                return survivalMode.GetModeScore();

            case SoloGameMode.PinballMode:
                return pinballMode.GetModeScore();

            case SoloGameMode.FlagMode:
                return flagMode.GetModeScore();

            case SoloGameMode.FreeRoam:
                return freeRoamMode.GetModeScore();

            case SoloGameMode.Bowling:
                return bowlingMode.GetModeScore();

            case SoloGameMode.ShootingRange:
                return shootingRangeMode.GetModeScore();

            default:
                Debug.LogError( "No mode avaliable" );
                return freeRoamMode.GetModeScore();
        }
    }

    void OnLevelWasLoaded( int level )
    {
		Physics.solverIterationCount = 7;

        if( level == 1 )
        {
            singlePlayer = false;
            return;
        }
        if( singlePlayer )
        {
            singlePlayer = false;
            ControlScript.camScript.enabled = true;
            MainUIControler.Instance.SetSoloGameUI( currentGameMode );

            if( RandomMatchmaker.Instance.gameMap )
                mapController = RandomMatchmaker.Instance.gameMap;
            else
                mapController = FindObjectOfType<MapController>();

            Debug.Log( VehicleName );

            vehicle = ( GameObject )Instantiate( Resources.Load( VehicleName ), Vector3.zero, Quaternion.identity );

            mapController.SinglePlayerSetup( vehicle );

            if( VehicleName != "Car Small" )
            {
                Destroy( vehicle.GetComponent<PhotonTransformView>() );
                Destroy( vehicle.GetComponent<PhotonRigidbodyView>() );
                Destroy( vehicle.GetComponent<PhotonView>() );
                vehicle.GetComponentInChildren<EnemyInfo>().gameObject.SetActive( false );
            }

            ControlScript.Instance.newVehicle = vehicle;
            MainUIControler.Instance.GiveVehicle( vehicle.GetComponent<VehicleParent>() );
            _carWheels = vehicle.GetComponentsInChildren<CarWheelScript>();

            ControlScript.camScript.target = vehicle.transform;
            ControlScript.camScript.Start();

            switch( currentGameMode )
            {
                case SoloGameMode.CoinMode:
                    gameMode = coinMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.SurvivalMode:
                    gameMode = survivalMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.PinballMode:
                    gameMode = pinballMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.FlagMode:
                    gameMode = flagMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.FreeRoam:
                    gameMode = freeRoamMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.Bowling:
                    gameMode = bowlingMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;

                case SoloGameMode.ShootingRange:
                    gameMode = shootingRangeMode;
                    ColourManager.Instance.ApplyColour( vehicle, true );
                    break;
            }

            MainUIControler.Instance.SetLoading( false, string.Empty );
            gameMode.InitialiseMode();
        }
    }

    public void Reset()
    {
        if( !ControlScript.Instance.multiPlayer )
        {
            vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
            vehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            vehicle.GetComponent<VehicleParent>().boost = 1;
            vehicle.GetComponent<VehicleParent>().BoostOff();

            for( int i = 0; i < _carWheels.Length; i++ )
                _carWheels[i].FixTire();

            // Back to the game from the results screen, whichever mode it is.
            MainUIControler.Instance.GoToIngame( false, currentGameMode );
            gameMode.ModeReset();
        }
    }

    public void BackToMainMenu()
    {
        ControlScript.Instance.BacktoMenu( true );
        Application.LoadLevelAsync( 1 );
    }

    public void ShowScoreboard()
    {
        gameMode.ShowScoreBoard();
    }

    private ModePreset getMode( SoloGameMode mode )
    {
        if( mode != SoloGameMode.FreeRoam )
        {
            for( int i = 0; i < modePresets.Length; i++ )
            {
                if( mode == modePresets[i].mode )
                    return modePresets[i];
            }
        }

        return modePresets[3];
    }

    public void StartGame( SoloGameMode currentmode, MapSelection map = MapSelection.CityMap )
    {
        MainUIControler.Instance.SetLoading( true, string.Empty );

        ModePreset missionToStart = getMode( currentmode );

        if( currentmode == SoloGameMode.FreeRoam )
            missionToStart.usesMap = map;

        IntialiseGame( missionToStart );
    }

    public void Quit()
    {
        gameMode.ModeQuit();
    }


    [Serializable]
    public struct ModePreset
    {
        public MapSelection usesMap;
        public SoloGameMode mode;
        public Vehicles UsedVehicle;
        public bool usePlayer;
    }
}
