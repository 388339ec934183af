/*
 * Acts as the single persistent menu hub. Each GoTo method closes every other panel, sets whether
 * the side bar and the credit bar are visible, records the new MenuState, sends an analytics
 * screen hit and opens one panel. The stored State then drives the per-frame work in Update, the
 * Escape key's back navigation, Refresh and UpdateTimer. Most other methods forward calls to the
 * notification panel, the in-game UI, the results screen, the lobby or the garage, so callers
 * reach those through Instance instead of holding their own references. Awake must run before any
 * caller uses Instance, and Start sets the first screen to Landing.
 */
using System;
using Unibill;
using UnityEngine;


public class MainUIControler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake. Later copies destroy themselves, so this keeps
    /// pointing at the surviving controller across scene loads.
    /// </summary>
    public static MainUIControler Instance;

    /// <summary>
    /// Handed to GarageIconScript.buttonColours in Start, so icons can only read these colours
    /// after this object has started.
    /// </summary>
    [SerializeField]
    private Color[] buttonColours;


    [SerializeField]
    private LobbyControler Lobby;

    [SerializeField]
    private SinglePlayerUI Single;

    [SerializeField]
    private GarageControler Garage;

    [SerializeField]
    private ShopControler Shop;

    [SerializeField]
    private OptionsMenu Options;

    [SerializeField]
    private AchievementMenu Achievement;

    [SerializeField]
    private NotificationPannel Notifications;

    [SerializeField]
    private InGameUI GameUI;

    [SerializeField]
    private ResultsScreen Results;

    [SerializeField]
    private UIWidget SideBar;

    [SerializeField]
    private UIWidget LevelAndCreddits;

    [SerializeField]
    private GameObject GetMoreButtons;

    /// <summary>
    /// Holds the current screen. Update reads it each frame to pick which sub-UI to tick and where
    /// Escape leads. It is serialized, but Start overwrites it through GoToLanding.
    /// </summary>
    [SerializeField]
    private MenuState State;

    [SerializeField]
    private UILabel[] CredditLabels;

    [SerializeField]
    private UILabel[] PlayerNameAndLevelLables;


    [SerializeField]
    private UISlider XpSliders;

    [SerializeField]
    private UIViewport Viewport;

    /// <summary>
    /// Index 0 is the default bottom-right corner and index 1 the default top-left corner used by
    /// Clear3dCamera, so the array needs at least two entries.
    /// </summary>
    [SerializeField]
    private Transform[] Base3DCamVeiws;

    [SerializeField]
    private Transform IconSpawn;

    /// <summary>
    /// The equipped-vehicle icon currently shown at IconSpawn; OpenIcon destroys it and replaces
    /// it.
    /// </summary>
    [SerializeField]
    private UIVehicleicon VIcon;

    void Awake()
    {
        // A second controller, such as one in a later loaded scene, is deactivated and destroyed
        // at once so only the first survives. The return skips registering it as Instance.
        if (Instance)
        {
            gameObject.SetActive(false);
            DestroyImmediate(gameObject);
            return;
        }

        // Keeps the controller alive across scene loads, so the menu state and its panel
        // references persist into gameplay scenes.
        DontDestroyOnLoad(this);
        Instance = this;

    }


    void Start()
    {
        // Closes notifications and clears the loading overlay before the landing screen opens, so
        // nothing left open in the scene's saved layout covers it.
        Notifications.Close();

        SetLoading(false);

        GoToLanding();

        GarageIconScript.buttonColours = buttonColours;
        // Rebuilds the vehicle icon 0.3 seconds later. Invoke finds OpenIcon by its name as a
        // string, so renaming that method would silently stop this call.
        Invoke("OpenIcon",0.3f);
    }

    public MenuState GetState()
    {
        return State;
    }
    /// <summary>
    /// Every GoTo method follows the same order: set the credit bar, show the side bar, close the
    /// other panels, set State, log the screen, then open its own panel. This one also rebuilds the
    /// equipped vehicle icon.
    /// </summary>
    public void GoToLanding()
    {
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);
        Garage.CloseAll();
        Shop.Close();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Landing;

        SendAnaliticsScreenHit("Landing");

        Lobby.OpenLandingPanel();

        OpenIcon();
    
    }

    /// <summary>
    /// As in GoToLanding, Lobby is not closed here, because the target panel belongs to the lobby
    /// controller, which switches between its own panels.
    /// </summary>
    public void GoToLobby()
    {
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);
        Garage.CloseAll();
        Shop.Close();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Lobby;


        SendAnaliticsScreenHit("Lobby");

        Lobby.OpenSeverPanel();
    }

    public void GoToSinglePlayer()
    {
        // Single player, options, achievements and in-game screens hide the level and credits bar;
        // landing, lobby, garage, customise and shop show it.
        OpenCreditPannel(false);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Garage.CloseAll();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Single;

        SendAnaliticsScreenHit("Single");

        Single.Open();
    }

    public void GoToGarage()
    {
        OpenCreditPannel(true);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Garage;

        SendAnaliticsScreenHit("Garage");

        // Garage and Customise are both views of the garage controller, so neither method closes
        // it; each only picks which view to open.
        Garage.OpenGarage();
      
    }

    public void GoToCustomise()
    {
        OpenCreditPannel(true);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();
      

        State = MenuState.Customise;

        SendAnaliticsScreenHit("Customise");

        Garage.OpenCustomise();
       
    }

    public void GoToShop()
    {
        OpenCreditPannel(true);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();
      

        State = MenuState.Shop;

        SendAnaliticsScreenHit("Shop");

        Shop.Open();
    }
    

    public void GoToOptions()
    {
        OpenCreditPannel(false);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();
      

        State = MenuState.Options;

        SendAnaliticsScreenHit("Options");

        Options.Open();
    }

    public void GoToAchievement()
    {
        OpenCreditPannel(false);
        SideBar.gameObject.SetActive(true);
        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        GameUI.Close();
        Results.Close();
      

        State = MenuState.Achievement;

        SendAnaliticsScreenHit("AchievementMenu");

        Achievement.Open();
    }

    /// <summary>
    /// Hides both the side bar and the credit bar and opens the in-game UI. The multi flag only
    /// selects the State, which Update then uses to tick GameUI.UIControl each frame and to map
    /// Escape to the pause menu or the score menu.
    /// </summary>
    public void GoToIngame(bool multi, SoloGameMode currentGameMode = SoloGameMode.TestMode)
    {
        OpenCreditPannel(false);

        SideBar.gameObject.SetActive(false);
        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        Results.Close();
        GameUI.Open();

      

        if (multi)
        {
            State = MenuState.MultiplayerIngame;
        }
        else
        {
            State = MenuState.SinglePlayerIngame;
        }
    }

    public void OpenFirstLogin(bool isFirst)
    {
        FirstTimeMenu.instance.Open(isFirst);
        
    }
     

    public void SetVersionNumber(string VersionNumber,string region)
    {
        Lobby.SetVersion(VersionNumber, region, true);
    }

    /// <summary>
    /// Builds the text once and writes it to every label. For example, 250 becomes "Credits: 250".
    /// </summary>
    public void SetCredditsDisplay(int Creddits)
    {
        string newText = "Credits: " + Creddits;

        foreach (UILabel label in CredditLabels)
        {
            label.text = newText;
        }

    }

    
    /// <summary>
    /// Builds the text once for all labels. For example, the name "Racer" at level 4 shows "Racer
    /// [LV4]".
    /// </summary>
    public void SetLevelDisplay(string PlayerName,int level)
    {
        string newText = PlayerName + " [LV" + level + "]";
        foreach (UILabel label in PlayerNameAndLevelLables)
        {
            label.text = newText;
        }
    }

    /// <summary>
    /// Xp goes straight into the slider value, which NGUI sliders read as a fraction from 0 to 1.
    /// </summary>
    public void SetLevelDisplay(string PlayerName, int level, float Xp)
    {
        SetLevelDisplay(PlayerName, level);

        XpSliders.value = Xp;
    }

    /// <summary>
    /// Clears to the defaults first, then replaces both viewport corners and moves the viewport to
    /// CamPos's position; the rotation is left as it is.
    /// </summary>
    public void Set3DCameraView(Transform BottomRight, Transform TopLeft , Transform CamPos)
    {
        Clear3dCamera();

        Viewport.bottomRight = BottomRight;
        Viewport.topLeft = TopLeft;

        Viewport.transform.position = CamPos.position;

    }

    /// <summary>
    /// Restores the two base corners from Base3DCamVeiws and moves the viewport back to the world
    /// origin.
    /// </summary>
    public void Clear3dCamera()
    {
        Viewport.bottomRight = Base3DCamVeiws[0];
        Viewport.topLeft = Base3DCamVeiws[1];

        Viewport.transform.position = Vector3.zero;
    }

    public void GiveVehicle(VehicleParent currentcar)
    {
        GameUI.UIControl.GiveCar(currentcar);
    }

    /// <summary>
    /// Shows the connecting state and labels the version with the best region stored in Photon's
    /// preferences.
    /// </summary>
    public void ConectingToServer(string ServerVersion)
    {
        Lobby.ConectingToServer();
        Lobby.SetVersion(ServerVersion, PhotonHandler.BestRegionCodeInPreferences.ToString(), true);
    }

    public void ConectedToServer()
    {
        Lobby.ConectedToServer();
        Lobby.SetVersion(PhotonNetwork.gameVersion, PhotonHandler.BestRegionCodeInPreferences.ToString(), true);
    }

    /// <summary>
    /// Shows "Not Connected" with an empty region and passes false to SetVersion, unlike the two
    /// connected paths, which pass true.
    /// </summary>
    public void ConectionFailed()
    {
        Lobby.SetVersion("Not Connected", "", false);
        Lobby.LandingFailed();
    }

    public void UpdateGameMode(BaseMode baseMode)
    {
        Lobby.UpdateMode(baseMode);
    }
    public void UpdateGameMode()
    {
        Lobby.UpdateMode();
    }


    #region UpdateLoop

    /// <summary>
    /// Runs every frame on the persistent hub. It ticks only the screens that need per-frame work,
    /// refreshes the credits and level labels from the currency and save managers, then handles
    /// Escape.
    /// </summary>
    void Update()
    {
        switch (State)
        {
            case MenuState.Landing:
                Lobby.LandingUpdate();
                break;
            case MenuState.SinglePlayerIngame:
                GameUI.UIControl.RunUpdate();
                break;
            case MenuState.MultiplayerIngame:
                GameUI.UIControl.RunUpdate();
                break;
            default:
                break;
        }

        // The balance is cast to int before display, so any fraction is dropped. Both manager
        // instances are dereferenced every frame, so they must exist while this object is active.
        SetCredditsDisplay((int)CurrencyManager.Instance.CheckBalance());
        SetLevelDisplay(SaveGameHandler.instance.GetPlayerName(), SaveGameHandler.instance.GetPlayerLevel());

        // Escape first closes an open notification. Only when none is open does it act as back:
        // sub menus go to the lobby, Customise returns to Garage, Lobby returns to Landing, and in
        // game it opens the pause or score menu. Any other state, such as Landing, Single or the
        // results screens, asks to quit the application.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Notifications.Open)
            {
                Notifications.Close();
            }
            else
            {
                switch (State)
                {
                    case MenuState.Achievement:
                        GoToLobby();
                        break;
                    case MenuState.Customise:
                        GoToGarage();
                        break;
                    case MenuState.Garage:
                        GoToLobby();
                        break;
                    case MenuState.Shop:
                        GoToLobby();
                        break;
                    case MenuState.Options:
                        GoToLobby();
                        break;
                    case MenuState.Lobby:
                        GoToLanding();
                        break;
                    case MenuState.SinglePlayerIngame:
                        GameUI.OpenPauseMenu();
                        break;
                    case MenuState.MultiplayerIngame:
                        GameUI.OpenScoreMenu();
                        break;
                    default:
                        OpenQuit(Application.Quit);
                        break;
                }
            }
        }
       

    }

    #endregion

    #region NotificationPannel

    /// <summary>
    /// These wrappers pass their arguments unchanged to the notification panel, so shop and
    /// gameplay code only needs Instance to reach it.
    /// </summary>
    public void OpenBuyVehicle(Car Vehicle , UIVehicleicon IcontoPass, Action<Car> BuyWithCoinsEvent = null , bool IapAllowed = true)
    {
        Notifications.OpenBuyVehicle(Vehicle, IcontoPass, BuyWithCoinsEvent, IapAllowed);
    }
    public void OpenBuyPattern(PatternData Data, Action<PatternData> BuyWithCoinsEvent)
    {
        Notifications.OpenBuyPattern(Data,  BuyWithCoinsEvent);
    }

	public void OpenPurchaseErrorCoin(int difrence, string PurchaseName)
	{
		Notifications.OpenPurchaseErrorCoin(difrence, PurchaseName);
	}

    public void OpenPurchaseSuccess( string PurchaseName , string MainText)
    {
        Notifications.OpenPurchaseSuccess(PurchaseName, MainText);
    }

    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        Notifications.OpenPaintPurchase(type, BuyPaint, currentcar);
    
    }

    public void ShowPushNote(string Message, bool isCoin = false, string amount = "")
    {
        Notifications.ShowPushNote(Message, isCoin, amount);
    }

    public void OpenIAPFailed(PurchaseFailedEvent itemBoughtevent)
    {
        Notifications.OpenIAPFailed(itemBoughtevent);
    }
    public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        Notifications.OpenRestoredPurchase(restored, restoredlist);
    }

    public void OpenIapPaint(PurchasableItem item)
    {
        Notifications.OpenIapPaint(item);
    }

    public void QueueNewAchievement(Achievement achievement)
    {
        Notifications.QueueNewAchievement(achievement);
    }
    public void OpenError(string Title, string MsgBody )
    {
        Notifications.OpenError(Title, MsgBody);
    }

    /// <summary>
    /// Re-sends the current screen's analytics hit before closing, so the dismissal is logged as a
    /// return to that screen. State.ToString gives the enum name, for example "Garage".
    /// </summary>
    public void CloseNote()
    {
        SendAnaliticsScreenHit(State.ToString());

        Notifications.Close();
    }


    #endregion

    #region SinglePlayerIngame

    /// <summary>
    /// Sets State directly instead of going through GoToIngame, so every panel except results stays
    /// as it was. timeLimit defaults to 60 and HighScore to -1.
    /// </summary>
    public void SetUpSoloGameMode(SoloGameMode gameMode , string ModeName, float timeLimit = 60, int HighScore = -1)
    {
        Results.Close();
        State = MenuState.SinglePlayerIngame;

        GameUI.SetUpSinglePlayerMode(gameMode, ModeName,  timeLimit, HighScore);
    }

    public void UpdateSoloModeUI(SoloGameMode soloGameMode, string ScoreType, float time, int Score)
    {
        GameUI.UpdateSoloModeUI(soloGameMode,  ScoreType,  time, Score);
    }

    /// <summary>
    /// In SinglePlayerResults, Update ticks nothing, and Escape falls through to the quit prompt.
    /// </summary>
    public void FinishSoloMode(SoloGameMode soloGameMode, string ModeName, string finaltext , bool showScoreButton )
    {
        State = MenuState.SinglePlayerResults;

        SendAnaliticsScreenHit("Single Player Results " + ModeName);

        Results.FinishSoloMode(soloGameMode, ModeName, finaltext , showScoreButton);

       
    }

    public void TimeAwarded(float time)
    {

        GameUI.TimeAwarded(time);

    }
    #endregion

    #region MultiPlayerGame

    public void SetSoloGameUI(SoloGameMode currentGameMode)
    {
        GoToIngame(false, currentGameMode);

        // Every solo mode starts here, so the controls learn it is single player (pause menu,
        // quit and restart through SinglePlayerManager), as SetUpMulti does for multiplayer.
        GameUI.UIControl.Activate(true);
    }

    /// <summary>
    /// Unlike SetMultiGameUI, this leaves State unchanged. It closes results and notifications,
    /// hides the credit bar and always passes 10 as GameUI's third argument.
    /// </summary>
    public void SetUpMultiGameMode(BaseMode gameMode, bool inCountDown = true)
    {
        Results.Close();
        Notifications.Close();

        OpenCreditPannel(false);

        GameUI.SetUpMultiGameMode(gameMode, inCountDown, 10f);
        
    }
    /// <summary>
    /// Going back to MultiplayerIngame lets Update resume ticking GameUI each frame.
    /// </summary>
    public void CloseResults()
    {
        State = MenuState.MultiplayerIngame;
        Results.Close();
    }

    public void UpdateMultiModeUI(BaseMode gameMode, float time = 60)
    {
        GameUI.UpdateMultiModeUI(gameMode , time);

    }
    public void StartMultiModeUI()
    {
        GameUI.StartMultiModeUI();
    }

    /// <summary>
    /// Shows the credit bar but hides the get-more buttons. The MultiplayerResults state lets
    /// Refresh and UpdateTimer forward to the results screen.
    /// </summary>
    public void OpenMultiPlayerResultsScreen(BaseMode gameMode, int postiion, int coins, int Bonus, PlayerState playerState = PlayerState.None)
    {
        


        OpenCreditPannel(true,false);
        State = MenuState.MultiplayerResults;


        Results.OpenMultiPlayerResultsScreen(gameMode, postiion,  coins, Bonus, playerState);
    }



    public void SetMultiGameUI(ModeType Mode = ModeType.FreeRoam)
    {
        GoToIngame(true, SoloGameMode.TestMode);

        GameUI.SetUpMulti();
    }


    public void EndMultiPlayer()
    {
        FadeControls(0);
        GameUI.ShowGameOver();
    }

    

    public void playScorePopUp(Transform positon,int score, Color col)
    {
        GameUI.playScorePopUp(positon, score, col);
        
    }

    /// <summary>
    /// This overload and the string one below default the popup colour to green.
    /// </summary>
    public void playScorePopUp(Transform positon, int score)
    {
        GameUI.playScorePopUp(positon, score, Color.green);

    }

    public void playScorePopUp(Transform positon, string score)
    {
        GameUI.playScorePopUp(positon, score, Color.green);

    }

    public void SendUIMessage(string Message , float displaytime )
    {
        GameUI.SendUIMessage(Message, displaytime);
    }

    public void PlayPlayerJoined(string playerName , bool joined , int time)
    {
        GameUI.PlayPlayerJoined(playerName, joined, time);
    }

    public void FadeControls(float alphaValue)
    {
    }

    #endregion

    /// <summary>
    /// showMore defaults to true, so only the multiplayer results screen hides the get-more
    /// buttons; every other caller shows them even while the credit bar is hidden.
    /// </summary>
    private void OpenCreditPannel(bool Open , bool showMore = true)
    {
        LevelAndCreddits.gameObject.SetActive(Open);
        GetMoreButtons.SetActive(showMore);
    }

    #region Garage

    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }


    /// <summary>
    /// Destroys the previous icon before spawning the equipped vehicle's icon under IconSpawn, so
    /// repeated calls leave one icon there.
    /// </summary>
    public void OpenIcon()
    {
        if (VIcon != null)
            Destroy(VIcon.gameObject);

        VIcon = Garage.getIcon((SaveGameHandler.instance.GetEquippedVehicle()), IconSpawn, false);
    }

    /// <summary>
    /// Unlike OpenIcon, this passes no parent transform and true as the flag, and it keeps no
    /// reference, so the caller owns the returned icon.
    /// </summary>
    public UIVehicleicon getIcon(Vehicles request)
    {
        return Garage.getIcon(request, null, true);
    }

    /// <summary>
    /// Only Garage, Customise, Shop and MultiplayerResults have refresh work; every other state
    /// ignores the call. Both garage views also rebuild the equipped icon, since the equipped
    /// vehicle may have changed.
    /// </summary>
    public void Refresh()
    {
        switch (State)
        {
            case MenuState.Garage:
                
				this.Garage.StartRefresh();
                this.OpenIcon();

                break;
            case MenuState.Customise:
                

				this.Garage.RefreshCustom();
                this.OpenIcon();
                break;
            case MenuState.Shop:
                

				this.Shop.Refresh();
                break;
            case MenuState.MultiplayerResults:
                

				this.Results.Refresh();
                break;
        }
    }

    #endregion

    public void SetLoading(bool isLoading , string msg = "")
    {
        Notifications.SetLoading(isLoading, msg);
    }

    public void OpenDailyLogin(int amount, int days , int nextAmount)
    {
        Notifications.OpenDailyLogin(amount, days,  nextAmount);
    }

    /// <summary>
    /// The timer only reaches the results screen while State is MultiplayerResults; in any other
    /// state the value is dropped.
    /// </summary>
    public void UpdateTimer(float resultsTimer)
    {
        switch (State)
        {
            case MenuState.MultiplayerResults:
                this.Results.UpdateTimer(resultsTimer);
                break;

        }
    }


    public void UpdateFps( int fps)
    {
        GameUI.UpdateFps(fps);
    }


    #region inGameMulti 

    public void UpdateAirTimer(float Time , bool Crashed, int Combo, AirPhase CurrentPhase)
    {
        GameUI.UpdateAirTimer(Time, Crashed, Combo, CurrentPhase);
    }

    #endregion

    /// <summary>
    /// Update's Escape fallback calls this with Application.Quit as the action to run.
    /// </summary>
    public void OpenQuit(Action QuitEvent)
    {
        Notifications.OpenQuit(QuitEvent);
    }
    

    public void UpdateKickTimmer(int countdownTimer)
    {
        GameUI.UpdateKickTimmer(countdownTimer);
    }

    /// <summary>
    /// Every GoTo method and CloseNote log through here, so Analytics.gua must be set up before the
    /// first navigation, which is in Start.
    /// </summary>
    public void SendAnaliticsScreenHit(string menu)
    {
        Analytics.gua.sendAppScreenHit(menu);

    }

    /// <summary>
    /// eventLabel defaults to null and eventValue to -1, and both are passed on exactly as given.
    /// </summary>
    public void SendAnaliticsHit(string eventCatagory, string eventActions, string eventLabel = null, int eventValue = -1)
    {
         Analytics.gua.sendEventHit(eventCatagory, eventActions, eventLabel, eventValue);
    }
}
