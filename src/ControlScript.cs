/*
 * Central singleton that sets up the game session and links the save system, ads, push
 * notifications, vehicle purchases and the multiplayer controller. Awake registers the single
 * Instance. Start copies inspector settings into static fields that other scripts read, loads the
 * save data and fills in PlayerPrefs defaults. StartGame then configures the spawned vehicle and
 * points the camera at it. Each frame, Update measures frame rate, refreshes the static timing
 * values and resets a vehicle that has fallen below fallLimit. The vehicle and purchase methods
 * look up the equipped car in CarData by its old ID or name, and then persist the choice through
 * SaveGameHandler.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;

[RequireComponent(typeof(CarData))]
public class ControlScript : MonoBehaviour {

    /// <summary>
    /// Copied into the static spawnPoint in Start, so changes made after Start do not reach code
    /// that reads the static.
    /// </summary>
    public Vector3 spawnPointSet = new Vector3(0,7,0);
    public Vector3 spawnRotation = Vector3.forward;

    [SerializeField]
    CarData _carData;

    public CarData carData
    {
        get { return _carData; }
    }

    public bool premiumVersion,amazonVersion,alphaWebVersion,unlockedPremiumVersion;
    public float fallLimit = -50f;
    public GameObject DebugVehicle;
    public bool TestNotifications;
    /// <summary>
    /// Refreshed by Update and FixedUpdate: delta is scaled milliseconds, frameDelta unscaled
    /// milliseconds, and fixedDelta the fixed step times 100.
    /// </summary>
    public static float delta, frameDelta, fixedDelta;
    public GameObject[] SoloVehicles;
    GameObject SoloVehicle;
    /// <summary>
    /// Static, so a value set through SetSoloVehicle survives when a new ControlScript is created
    /// on a scene reload.
    /// </summary>
    static int SoloVehicleNum = 0;
    private bool singlePlayerMode = false;
    public GameObject BallPitBalls;
    public GameObject FootballCones;

    public bool setBoostPower = true;
   
    public GameObject newVehicle;
    VehicleParent newVehicleScript;
    public static Vector3 spawnPoint;
    public static Vector3 spawnRot;
    public Transform mainCam;
    public static Transform cam;
	public static CameraScript camScript;
    public GameObject title;
    private int boostType = 0;
    public bool useMetricUnits = false;
    public static bool metricUnits = false;
    /// <summary>
    /// Static flag that outlives a scene reload; when it is set before Start runs, Start clears it
    /// and starts a solo game immediately.
    /// </summary>
    public static bool respawning = false;
  
    // Tire Marks
    public static Transform tireMark;
    public Transform tireMarkObject;
    public static int tireMarkLength;
    public static int tireMarkQuality;
    public static int tireMarkTime;
    /// <summary>
    /// Inspector values that Start copies into the static tireMark fields, which other scripts read
    /// without a reference to this component.
    /// </summary>
    public int tireMarkLengthSet = 100;
	public int tireMarkQualitySet = 10;
	public int tireMarkTimeSet = 10000;
    private bool automaticShift = true;
    // Input
    public string accelAxis = "Accel";       
    public string gasAxis = "Gas";           
    public string brakeAxis = "Brake";         
    public string steerAxis = "Horizontal";      
    public string flipAxis = "Vertical";        
    public string rollAxis = "Roll";	     
    public string boostButton = "Boost";       
    public string ebrakeButton = "EBrake";       
    public string upShiftButton = "UpShift";      
    public string downShiftButton = "DownShift";    
    public string camAxisX = "CameraX";	     
    public string camAxisY = "CameraY";	     
    public string changeCamModeButton = "Camera Mode";
    public string changeCamPosButton = "Camera Pos";
    public string lookBackButton = "Fire2";  
    public string resetButton = "Reset";     
    public string respawnButton = "Respawn";    
    public string restartButton = "Restart";   

    // --- Input statics
	public static string moreGamesLink = "http://www.gameportal.example/tag/unity";
    public static string premiumLink = "https://play.google.com/store/apps/details?id=com.examplestudio.StuntSimulator";
    /// <summary>
    /// Static copies of the input axis and button names, filled in Start so other scripts can read
    /// them without a reference to this instance.
    /// </summary>
    public static string accelAxisStatic;       
    public static string gasAxisStatic;           
    public static string brakeAxisStatic;         
    public static string steerAxisStatic;      
    public static string flipAxisStatic;        
    public static string rollAxisStatic;      
    public static string boostButtonStatic;      
    public static string ebrakeButtonStatic;      
    public static string upShiftButtonStatic;      
    public static string downShiftButtonStatic;   
    public static string camAxisXStatic;	     
    public static string camAxisYStatic;	     
    public static string changeCamModeButtonStatic;
    public static string changeCamPosButtonStatic;
    public static string lookBackButtonStatic;  
    public static string resetButtonStatic;     
    public static string respawnButtonStatic;    
    public static string restartButtonStatic;  

    public static bool screenshotOption = false;
    public static float screenshotTimer = 0.0f;
    public static float screenshotTimerMax = 4f;

    //statics
    public static int currentVehicleStatic = 0;
    public static bool challengeMode = false;

    public int currentVehicle = 0;

	public static int graphicsLevel = 0;

    public string adURL = "default";
    public bool adShown, adLoaded;

    public Material skyboxMaterial;
    public GameObject realSky;

    public static Color vehicleColour = Color.white;
    public static Color vehicleColourSolo = Color.white;
    public bool settingsChanged = false;
    public float escapeTimer = 0;
	public GameObject tankFireButton;
	public GameObject tankTutorial;

    public Vector3 spawnPointVS = new Vector3(-65f, 28f, -228f);
    public Vector3 spawnRotationVS = new Vector3(100f, 0f, -145f);
    public Transform camTargetVS;
    public Transform camLookAtVS;
	public bool moveCamVS = false;
    public bool moveCamDefault = false;
    public bool moveCamGarage = false;

    public bool orbitCamVS = false;
    public int maxVehicles = 10;

    /// <summary>
    /// Fixed camera poses for the default and garage views, paired with the moveCamDefault and
    /// moveCamGarage flags.
    /// </summary>
    private Vector3 camPosDefault = new Vector3(30f, 10f, -20f);
    private Quaternion camRotDefault = Quaternion.Euler(11.8f, 7.0f, 1.0f);

    private Vector3 camPosGarage = new Vector3(253.5f, 1.78f, -37f);
    private Quaternion camRotGarage = Quaternion.Euler(14, 143, 1.0f);
    public float popupTimer = -1;
    public float maxPopupTimer = 1;

    // Spawn locations

    public Vector3 FOGArenaSpawn = new Vector3(0, 7, 0);
    public Vector3 BlockMapSpawn = new Vector3(130f, 7, 700f);
    public Vector3 MallMapSpawn = new Vector3(-465, 7, 435f);
    public Vector3 ColiseumMapSpawn = new Vector3(840f, 20f, 545f);
    public Vector3 AirportMapSpawn = new Vector3(2700f, 7f, -650f);
    public int vehicleSelection;

	public string IAPVersion = string.Empty, IAPVersionWithoutPlatform = string.Empty;

    public float updateInterval = 0.5f;

    //Photon
    public static ControlScript Instance;
    public GameObject PhotonObject;
    public bool multiPlayer = false;
    public int multiPlayerVehicle;
    public Color multiPlayerColour = Color.gray;
    public GameObject[] multiPlayerVehicles;

    //Garage
    public GameObject GarageObjects;

    public static MapSelection mapSelection;

    public GameObject ClassicMap, BlockMap, MallMap, ColiseumMap, AirportMap;

    private bool suspendTuningPage = false, suspendAppearancePage = false;

    public PhotonController pControlHack;

    #region Unity Functions

    /// <summary>
    /// A second ControlScript disables and destroys its own GameObject, so the first one registered
    /// stays the Instance.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            enabled = false;            
            Destroy(gameObject);
            return;
        }
        Instance = this;

        _carData = GetComponent<CarData>();       

    }

	// Use this for initialization
	void Start () {

        // These copies must be made before other scripts read the static names, which in practice
        // means before their first Update.
        accelAxisStatic = accelAxis;            
        gasAxisStatic = gasAxis;                 
        brakeAxisStatic = brakeAxis;             
        steerAxisStatic = steerAxis;              
        flipAxisStatic = flipAxis;                    
        rollAxisStatic = rollAxis;                     
        boostButtonStatic = boostButton;              
        ebrakeButtonStatic = ebrakeButton;                  
        upShiftButtonStatic = upShiftButton;            
        downShiftButtonStatic = downShiftButton;           
        camAxisXStatic = camAxisX;                
        camAxisYStatic = camAxisY;                  
        changeCamModeButtonStatic = changeCamModeButton;      
        changeCamPosButtonStatic = changeCamPosButton;     
        lookBackButtonStatic = lookBackButton;           
        resetButtonStatic = resetButton;              
        respawnButtonStatic = respawnButton;               
        restartButtonStatic = restartButton; 

        // Save data is loaded before GetPremiumItem and the vehicle methods below, which read it.
        SaveGameHandler.instance.LoadData();

        // The store flags choose the links, the notification setup and the IAPVersion strings.
        if (!amazonVersion)
        {
            moreGamesLink = "https://play.google.com/store/apps/developer?id=ExampleStudio";
			premiumLink = "https://play.google.com/store/apps/details?id=com.examplestudio.StuntSimulator";
            //ONE SIGNAL
            OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", NotificationHandler.Instance.HandleNotification);
            OneSignal.SendTag("Platform", "Android");
            OneSignal.SendTag("Rewards", "Credits");
            if (TestNotifications)
            {
                OneSignal.SendTag("Testing2", "True");
                OneSignal.SendTag("UITest", "FU");
            }

            if (!premiumVersion)
            {
                IAPVersion = "free";
				IAPVersionWithoutPlatform = "free";
            }
        }
        else
        {
            moreGamesLink = "amzn://apps/android?s=ExampleStudio";
            premiumLink = "amzn://apps/android?p=com.examplestudio.StuntSimulator";
            // Writing "Disabled" here means the HasKey check below finds the key, so the default
            // "Enabled" tag is never sent in this branch.
            PlayerPrefs.SetString("Notifications", "Disabled");

            if (premiumVersion)
            {
                IAPVersion = "paid";
            }
            else
            {
				IAPVersionWithoutPlatform = "free";
            }
        }
        if (!PlayerPrefs.HasKey("Notifications"))
        {
            PlayerPrefs.SetString("Notifications", "Enabled");
            OneSignal.SendTag("Notifications", "Enabled");
        }

        // Publishes inspector settings to the statics that other components read.
        spawnPoint = spawnPointSet;
        spawnRot = spawnRotation;
        cam = mainCam;
        metricUnits = useMetricUnits;
        
        tireMark = tireMarkObject;
        tireMarkLength = tireMarkLengthSet;
		tireMarkQuality = tireMarkQualitySet;
		tireMarkTime = tireMarkTimeSet;

        // camScript is only set when mainCam is assigned, and StartGame relies on it being set.
        if (cam)
        {
			camScript = cam.GetComponent<CameraScript>();
        }

        // The Equals(null) check guards against a missing save entry before bought is read.
        Owned checkPremiumVersion = SaveGameHandler.instance.GetPremiumItem("UnlockedPremiumVersion");
        if (!checkPremiumVersion.Equals(null) && checkPremiumVersion.bought)
        {
            unlockedPremiumVersion = true;
        }

        // Free builds preload an interstitial ad. A premiumVersion build also writes the unlocked
        // item into the save, so later checks see the unlock.
        if (!premiumVersion && !unlockedPremiumVersion)
        {
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
        else
        {
            SaveGameHandler.instance.EditPremiumItem("UnlockedPremiumVersion",true);
            unlockedPremiumVersion = true;
        }

        // Defaults apply only on first run: graphics level 2 and audio level 1. The graphicsLevel
        // and volume reads below depend on these keys already being set.
        if (!PlayerPrefs.HasKey("GraphicsLevel"))         PlayerPrefs.SetInt("GraphicsLevel", 2);
        if (!PlayerPrefs.HasKey("AudioLevel"))            PlayerPrefs.SetInt("AudioLevel", 1);

        if (!PlayerPrefs.HasKey("PremiumPopup"))          PlayerPrefs.SetInt("PremiumPopup", 0);
        if (!PlayerPrefs.HasKey("InitialLogin"))          PlayerPrefs.SetInt("InitialLogin", 0);

        //gets saved graphics quality (numeral)
        graphicsLevel = PlayerPrefs.GetInt("GraphicsLevel");
        //sets music to none or full (numerals?)

        AudioListener.volume = (float)PlayerPrefs.GetInt("AudioLevel");
        
        // Seeds the key only once; later runs keep whatever value is already stored.
        if(!PlayerPrefs.HasKey("UpdatesPopup"))
          PlayerPrefs.SetString("UpdatesPopup","1.0");
          

        // Clearing the flag before StartGame stops a later Start from starting the game a second
        // time.
        if (respawning)
        {
            respawning = false;
            StartGame(true);
        }


        

    }

    /// <summary>
    /// Stores the number in the static SoloVehicleNum rather than on this instance.
    /// </summary>
    public void SetSoloVehicle(int soloNum)
    {
        SoloVehicleNum = soloNum;
    }

    /// <summary>
    /// Frame-rate sampling state: accum sums instantaneous fps, frames counts samples, and timeleft
    /// counts down updateInterval.
    /// </summary>
    public float fpsTemp = 0f;
    float accum = 0.0f;
    float frames = 0.0f;
    float timeleft = 0.0f;

	// Update is called once per frame
	void Update () {
        // The F6 key grants 1000 experience through PlayerLevel.
        if (Input.GetKeyDown(KeyCode.F6))
        {
            PlayerLevel.Instance.GiveEXP(1000);
	    }
       
        // Worked example: at timeScale 1 and 60 fps, half a second adds 30 samples of 60 each, so
        // accum is 1800 and the reported value is 1800 / 30 = 60. Because timeleft starts at 0,
        // the first frame reports at once.
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        frames++;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            MainUIControler.Instance.UpdateFps((int)(accum / frames));
            fpsTemp = (accum / frames);
            // Adding the interval instead of resetting keeps the overshoot, so sampling windows do
            // not drift.
            timeleft += updateInterval;
            accum = 0.0f;
            frames = 0;
	    }
        // Example: a deltaTime of 0.016 at timeScale 0.5 gives a delta of 8 and a frameDelta of
        // 16.
        delta = Time.deltaTime * 1000 * Time.timeScale;
        frameDelta = Time.deltaTime * 1000;
        if (newVehicle)
        {
            // Bowling mode is excluded from the fall reset. In other modes, multiplayer reports a
            // suicide to the matchmaker, while single player lets the map controller set the car
            // up again.
            if (newVehicle.transform.position.y < fallLimit && SinglePlayerManager.Instance.currentGameMode != SoloGameMode.Bowling)
            {
                if (multiPlayer)
                {
                    RandomMatchmaker.Instance.PlayerSuicide();
                }
                else
                {
                    SinglePlayerManager.Instance.mapController.SinglePlayerSetup(newVehicle);
                }
                
                // After the reset the car faces spawnRot with no linear or angular velocity, so it
                // does not keep its fall speed.
                newVehicle.rigidbody.MoveRotation(Quaternion.LookRotation(spawnRot,Vector3.up));
                newVehicle.rigidbody.velocity = Vector3.zero;
                newVehicle.rigidbody.angularVelocity = Vector3.zero;
                // The VehicleParent is looked up lazily if StartGame has not cached it yet.
                if (newVehicleScript)
                {
                    newVehicleScript.crashing = true;
                }
                else
                {
                    newVehicleScript = newVehicle.GetComponent<VehicleParent>();
                    newVehicleScript.crashing = true;
                }
			}

		}
    }

    void FixedUpdate()
    {
        // Example: a fixed step of 0.02 seconds gives fixedDelta = 2.
        fixedDelta = Time.fixedDeltaTime * 100;
    }

    void Respawn()
    {
        // Reloads the scene at build index 1.
        Application.LoadLevel(1);
    }

    public void BacktoMenu(bool ShowAd = true)
    {
        // Restores normal time in case the game was left while paused or slowed.
        Time.timeScale = 1;
        //Show Interstitial
        if (!premiumVersion && !unlockedPremiumVersion && ShowAd)
        {
            AdmobAd.Instance().LoadInterstitialAd(true);
            PhotonController.Instance.ShowingAdvert = true;
            Debug.Log("<b>Show Interstitial</b>");
            AdmobAd.Instance().ShowInterstitialAd();
        }
        // Releases every held input so the car does not keep driving after the menu opens.
        if (newVehicleScript)
        {
            newVehicleScript.GasPedalOff();
            newVehicleScript.BrakePedalOff();
            newVehicleScript.LeftOff();
            newVehicleScript.RightOff();
            newVehicleScript.BoostOff();
        }
        // Leaves the multiplayer room and clears the multiplayer flag, even when called from
        // single player.
        RandomMatchmaker.Instance.LeftGame();
        multiPlayer = false;
    }
	#endregion

    #region Init
    public void StartSoloMode()
    {
        StartGame(true);
    }
    /// <summary>
    /// Requires newVehicle to be spawned and camScript to be set by Start; either missing makes the
    /// first dereference throw.
    /// </summary>
    public void StartGame(bool singlePlayer = true, bool debug = false)
    {
        singlePlayerMode = singlePlayer;
        newVehicleScript = newVehicle.GetComponent<VehicleParent>();

        newVehicleScript.autoShift = automaticShift;

        newVehicleScript.boostType = boostType;
        // Counts one use of the equipped car in the save data each time a game starts.
        SaveGameHandler.instance.IncreaseCarUsage(carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetSaveName);

        //setup graphics
        // HALF QUALITY
        if (graphicsLevel == 0)
        {
            // At graphics level 0 the shadow child is hidden. Its path differs in multiplayer,
            // where it sits under PhotonToggle; in single player it is only hidden on the FOGArena
            // map.
            if (multiPlayer)
            {
                //OFF
                newVehicle.transform.Find("PhotonToggle").transform.Find("Shadow").gameObject.SetActive(false);
            }
            else
            {
                if (mapSelection == MapSelection.FOGArena)
                {
                    //OFF
                    newVehicle.transform.Find("Shadow").gameObject.SetActive(false);
                }
            }
        }


        // Mathf.Max only raises values to a floor and never lowers them. Example for EvoPack: a
        // burn rate of 2 becomes 5, and a boost power of 1 stays 1 because it is already above
        // 0.8.
        if (setBoostPower)
        {
            if (boostType == (int)BoostType.EvoPack)
            {
                newVehicleScript.boostBurnRate = Mathf.Max(5f,newVehicleScript.boostBurnRate);
                newVehicleScript.boostPower = Mathf.Max(0.8f,newVehicleScript.boostPower);
            }

            if (boostType == (int)BoostType.SteroidPack)
            {
                newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
            }

            if (boostType == (int)BoostType.CrackPack)
            {
                newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
                newVehicleScript.boostPower = Mathf.Max(2f, newVehicleScript.boostPower);
            }
        }
        
        // Calling Start directly makes CameraScript run its setup again for the new target.
        camScript.enabled = true;
        camScript.target = newVehicle.transform;
        camScript.Start();


    }
    #endregion
    #region Vehicle Changing
    
    public void ShowCurrentVehicle(GameObject target = null, bool gameRunning = false)
    {
        // Reads the equipped ID from the save and passes the car's vehicle type to the achievement
        // tracker.
        currentVehicle = SaveGameHandler.instance.GetEquippedVehicle();
        Car CarToSpawn;


        CarToSpawn = Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

            AchievementTriggerManager.Instance.CurrentVehicle = CarToSpawn.GetVehicleType;
    }


    #endregion
    #region Vehicle Handling
    // Sets Current car used in online to that from backend
    public void SetOnlineVehicle(Car equippedCar)
    {
        if (equippedCar == null) return;
        SaveGameHandler.instance.SetEquippedVehicle(equippedCar.GetOldID);
        ShowCurrentVehicle(null, false);
    }

    public void BuyVehicle(string name)
    {
        Debug.Log("vehicle name: " + name);
        // The vehicle is only bought and equipped when the balance covers its price; otherwise
        // nothing is saved.
        if(CurrencyManager.Instance.CheckBalance() >= OnlineVehicleManager.Instance.GetPrice(name))
        {
            OnlineVehicleManager.Instance.BuyVehicle(name);
            currentVehicle = Instance._carData.GetCarFromName(name).GetOldID;
            currentVehicleStatic = currentVehicle;
            SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
        }
        else
        {
            int diff = OnlineVehicleManager.Instance.GetPrice(name) - (int)CurrencyManager.Instance.CheckBalance();
        }
	}
	
	public void SwitchVehicle (string name)
	{
		Debug.Log("switching vehicle: " + name);
		// Order matters: the ID is saved as equipped before ShowCurrentVehicle reads it back, and
		// the multiplayer controller is told before the local save is written.
		Car tstCar = Instance._carData.GetCarFromName(name);
		currentVehicle = tstCar.GetOldID;
        AchievementTriggerManager.Instance.CurrentVehicle = tstCar.GetVehicleType;
        currentVehicleStatic = currentVehicle;
		SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
		
		ShowCurrentVehicle(null, true);

        PhotonController.Instance.SwitchVehicle();

		SaveGameHandler.instance.SaveLocal(false);
        
	}

    public void BuyVehicleIAP(string vehicleName)
    {
        string nameWithoutSpace = string.Empty;
        // Example: "Monster Truck" becomes the product name "unlockmonstertruck".
        nameWithoutSpace = vehicleName.Replace(" ", string.Empty);

        nameWithoutSpace = nameWithoutSpace.ToLower();

        // this way the vehicle IAP name does not have to be hard coded
        CurrencyManager.Instance.BuyIAP("unlock" + nameWithoutSpace, false);
    }

   

    public void VehicleBoughtSuccess(string vehicleUnlockedName = "null")
    {
        // The string "null" is the default that means no name was given; the name then comes from
        // the last purchase in PurchaseManager.
        if (vehicleUnlockedName == "null")
        {
            vehicleUnlockedName = PurchaseManager.Instance.PurchaseName;
        }
        OnlineVehicleManager.Instance.UnlockVehicle(vehicleUnlockedName);
        currentVehicle = Instance._carData.GetCarFromName(vehicleUnlockedName).GetOldID;
        currentVehicleStatic = currentVehicle;
        SaveGameHandler.instance.SetEquippedVehicle(currentVehicle);
        ShowCurrentVehicle(null, false);
    }

    //Upgrades

    public void BuyUpgrade(string upgradeName)
    {
        // The upgrade is applied to whichever car is currently equipped, as resolved by
        // GetVehicleName.
        OnlineVehicleManager.Instance.ApplyUpgrade(GetVehicleName(), upgradeName);
    }
    
    /// <summary>
    /// Sends the equipped car and upgrade name to OnlineVehicleManager as a request, instead of
    /// applying the upgrade locally.
    /// </summary>
    public void RequestBuyCosmetic(string upgradeName)
    {
        // Ask backend to purchase credits.
        OnlineVehicleManager.Instance.RequestUpgrade(GetVehicleName(), upgradeName);
    }
    /// <summary>
    /// Uses the same request path as RequestBuyCosmetic.
    /// </summary>
    public void RequestBuyIAP(string upgradeName)
    {
        // Ask backend to purchase credits.
        OnlineVehicleManager.Instance.RequestUpgrade(GetVehicleName(), upgradeName);
    }

    //Payments
    // Delegate payments to the framework via id
    public void BuyIAP(string purchaseName)
    {
        // refresh is passed on to CurrencyManager.BuyIAP. It is false for "gold", "silver" and
        // "unlockpremium", and true for everything else.
        bool refresh = true;
        string sku = string.Empty;

        if ((purchaseName == "gold" || purchaseName == "silver"))
        {
            if (sku == "MonsterTruck")
            {
                sku = "mt";
            }

            refresh = false;
        }

        // The product name is the lowercased sku prefix followed by the purchase name.
        purchaseName = sku.ToLower() + purchaseName;

        if (purchaseName == "unlockpremium")
        {
            refresh = false;
        }
        CurrencyManager.Instance.BuyIAP(purchaseName,refresh);
    }

    public void BuyIAPWithCredits(string purchaseName)
    {
        // The premium upgrade goes to the equipped car by name and is paid through
        // OnlineVehicleManager.
        string vehicleName = GetVehicleName();

        OnlineVehicleManager.Instance.ApplyPremiumUpgrade(vehicleName, purchaseName);
    }

    public void PreviewIAP(string purchaseName)
    {
    }

    // Gets called by OnlineManager after server has replied Also Previews Colour for current vehicle!
    public void UsePremiumColour(string purchaseName)
    {
        // The paint is added to the car SaveGameHandler returns for the lowercased sku.
        string sku = string.Empty;

        if (sku == "MonsterTruck")
        {
            sku = "mt";
        }
        sku = sku.ToLower();
        // "silver" and "ChromePaint" both map to the paint "Silver", and "gold" and "GoldPaint"
        // both map to "Gold"; any other name is stored as given.
        if (purchaseName == "silver" || purchaseName == "ChromePaint")
        {
            PreviewIAP("silver");
            SaveGameHandler.instance.GetCar(sku).AddPaint("Silver",true);

        }
        else if (purchaseName == "gold" || purchaseName == "GoldPaint")
        {
            PreviewIAP("gold");
            SaveGameHandler.instance.GetCar(sku).AddPaint("Gold",true);
        }
        else
        {
            PreviewIAP(purchaseName);
            SaveGameHandler.instance.GetCar(sku).AddPaint(purchaseName, true);
        }
        // Writes the local save once the paint has been added.
        SaveGameHandler.instance.SaveLocal(true);
    }


    /// <summary>
    /// Besides returning the name, this also sets currentVehicle to the equipped car's old ID, so
    /// every caller refreshes that field.
    /// </summary>
    public string GetVehicleName()
    {
        string tmpString = string.Empty;

        Car tmp = carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
        tmpString = tmp.GetName;
        currentVehicle = tmp.GetOldID;

        return tmpString;
    }

    public string GetSPVehicleName(int number)
    {

        // Looks the car up by position in CarData rather than by ID and returns its prefab name.
        return carData.GetCarFromIterator(number).GetPrefabName(true);
    }

    public void VehicleSelectColour()
    {
        Debug.Log("bollocks");
        string currentColourAsString = OnlineVehicleManager.Instance.GetColour(GetVehicleName());

        // Moves to the next colour in CarData's order after the one stored online, then saves it
        // for the equipped car.
        currentColourAsString = carData.GetNextColourAsString(currentColourAsString);

        Debug.Log("get colour: " + currentColourAsString + " " + GetVehicleName());
        
        OnlineVehicleManager.Instance.SetColour(GetVehicleName(), currentColourAsString);
        
    }

    #endregion
    #region UI Functions
    /// <summary>
    /// Opens the store link chosen in Start and logs the click with the location "Main Menu".
    /// </summary>
    private void MoreGamesMainMenu()
    {
	    Application.OpenURL(moreGamesLink);
		Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Main Menu",-1);
    }

    private void MoreGamesGameOver()
    {
	    Application.OpenURL(moreGamesLink);
		Analytics.gua.sendEventHit("More Games", "ButtonClicked", "Game Over",-1);
    } 

    private void IASMainMenu()
    {
        // "default" means no ad link was received; the store link is opened instead and no ad
        // click is logged.
        if (adURL != "default")
        {
            Application.OpenURL(adURL);
			Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Main Menu",-1);
        }
        else
        {
            Application.OpenURL(moreGamesLink);
        }
    }

    private void IASGameOver()
    {
        if (adURL != "default")
        {
            Application.OpenURL(adURL);
			Analytics.gua.sendEventHit("Internal Advertisements", "AdClicked", adURL + " - Game Over",-1);
        }
        else
        {
            Application.OpenURL(moreGamesLink);
        }
    }

    public int GraphicsToggle()
    {
        // Cycles the level 0 → 2 → 0: 0 steps to 1, which jumps to 2; 2 steps to 3, which wraps to
        // 0. A stored 1 steps to 2.
        graphicsLevel++;

        if (graphicsLevel == 1)
        {
            graphicsLevel = 2;
        }
        if (graphicsLevel == 3)
        {
            graphicsLevel = 0;
        }

        PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);

        return graphicsLevel;
    }

    
    public int SoundToggle()
    {
        // Flips the volume between 1 and 0 and stores it as an int, matching how Start reads
        // AudioLevel back.
        AudioListener.volume = 1.0f - AudioListener.volume;
        PlayerPrefs.SetInt("AudioLevel", (int)AudioListener.volume);
	    
        return (int)AudioListener.volume;   
    }

    public void NotificationsToggle()
    {
        // Any value other than "Enabled", including a missing key, switches to "Enabled".
        if (PlayerPrefs.GetString("Notifications") == "Enabled")
        {
            PlayerPrefs.SetString("Notifications", "Disabled");
            //ONE SIGNAL
            OneSignal.SendTag("Notifications", "Disabled");
        }
        else
        {
            PlayerPrefs.SetString("Notifications", "Enabled");
            OneSignal.SendTag("Notifications", "Enabled");
        }
    }
    public void ParticlesToggle()
    {
        // A missing key reads as 1 (on), so the first toggle turns particles off.
        bool currentLevel = System.Convert.ToBoolean(PlayerPrefs.GetInt("Particles", 1));
        Debug.Log("Partonon = " + currentLevel);
		if(currentLevel)
		{
			PlayerPrefs.SetInt("Particles", 0);
			Debug.Log("particle off");
		}
		else
		{
			PlayerPrefs.SetInt("Particles", 1);
			Debug.Log("particle on");
		}
    }
   public void QuitConfirm()
    {
        Application.Quit();
    }

    public void QuitCancel()
    {
        
    }
    public void CloseRestorePopup()
    {
    }

    void ScreenshotSaved()
    {

    }

	public void Fire()
	{
		// The turret is found by object name on every call.
		GameObject turret = GameObject.Find("Turret");
		AdamTurret temp = turret.GetComponent<AdamTurret>();
		temp.Fire();
	}
    #endregion

    #region multiplayer
    public void startMultiPlayer()
    {
        // Takes the equipped car as the multiplayer vehicle and turns off challenge mode and the
        // VS camera movement.
        multiPlayer = true;
        multiPlayerVehicle = SaveGameHandler.instance.GetEquippedVehicle();
        currentVehicle = multiPlayerVehicle;
        currentVehicleStatic = multiPlayerVehicle;
        challengeMode = false;

        moveCamVS = false;
        orbitCamVS = false;
    }
    #endregion
    #region Challenge
    public void DisableMobileControls()
    {
        Debug.Log("Disabling controls");

        // Releases the same inputs as BacktoMenu, without changing the game or multiplayer state.
        if (newVehicleScript != null)
        {
            newVehicleScript.GasPedalOff();
            newVehicleScript.BrakePedalOff();
            newVehicleScript.LeftOff();
            newVehicleScript.RightOff();
            newVehicleScript.BoostOff();
        }
    }

    /// <summary>
    /// Hack for amazon version.
    /// </summary>
    public void SetPremiumVersion()
    {
        // Despite its name, this only clears the static challengeMode flag.
        challengeMode = false;
    }


    public void CreateError()
    {
        GameObject temp = new GameObject();
        temp = null;
        temp.transform.position = new Vector3(0, 0, 0);
    }
}
#endregion
