/*
 * Runs the multiplayer session on Photon. It creates or joins rooms that are matched on a "mode"
 * room property. Inside a room, the master client picks a mode and a map, counts down, starts the
 * mode on every client through RPCs, and then shows and clears a results screen. Update is the
 * single clock: it runs the join timeout, the delayed name-and-colour sync, the next-mode
 * countdown, the results delay and the results timer, each a float field decremented by
 * Time.deltaTime. The master decides and broadcasts, while other clients react in RPC handlers
 * that swap gameMode between the mode components and copy timers.
 */
using UnityEngine;

/// <summary>
/// Handles joining a random room with the specified max players, or else will create one.
/// </summary>
public class RandomMatchmaker : Photon.MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys itself and leaves this
    /// unchanged.
    /// </summary>
    public static RandomMatchmaker Instance = null;

    /// <summary>
    /// Fetched from this GameObject in Start; every RPC sent here goes through it, so Start must
    /// have run before any RPC is sent.
    /// </summary>
    PhotonView ScenePhotonView;

    private Car _currentCar;

    //Desired room parameters:
    RoomOptions roomOptions;
    /// <summary>
    /// Copied into roomOptions once in Start, and cast to byte for the JoinRandomRoom filter, so
    /// changing it after Start only affects random-join matching.
    /// </summary>
    public int maxPlayers = 6;
    /// <summary>
    /// ModeType.Random means NewGameMode picks a fresh mode each round through GetRandomMode;
    /// OnJoinedRoom overwrites this with the joined room's "mode" property.
    /// </summary>
    public ModeType CurrentServerType = ModeType.EnduranceRaceMode;
    /// <summary>
    /// lastMode and lastModeCounter are updated in EndCurrentGame with the last finished mode and
    /// how many rounds of it ran in a row; GetRandomMode reads both.
    /// </summary>
    ModeType lastMode = ModeType.FreeRoam;
    /// <summary>
    /// Exclusive upper bound for the random index in GetRandomMode, giving 0 to 4, which matches
    /// the cases in ModeFromIndex; any higher index would fall to the CoinMode default.
    /// </summary>
    int numGameModes = 5;
    int lastModeCounter;

    public bool DebugInfo;
    public GameObject DebugHostIndicator;

    float goTimer;

    float lobbyRefreshReset = 10;
    public float lobbyRefreshTimer;

    /// <summary>
    /// When set, Update waits nameUpdateTimer seconds, then sends this player's colour and, on the
    /// master, the mode state, and clears the flag.
    /// </summary>
    public bool updateNames;
    public float nameUpdateTimer;
    TextMesh playerName;

    PhotonView pv;
    GameObject[] gos;

    public GameObject PhotonControl;
    PhotonController pControl;
    float playerUpdateTimer;

    //Game Modes
    public BaseMode gameMode;

    public FlagMode flagMode;
    public EnduranceRaceMode enduranceRaceMode;
    public CoinMode coinMode;
    public InfectionMode infectionMode;
    public RaceMode raceMode;
    public ShootingMode shootingMode;

    //Map
    public MapHolder mapList;
    public MapController gameMap;

    /// <summary>
    /// ModeType.Random means nothing is queued; the Update branch that starts the next mode only
    /// fires for a non-Random value.
    /// </summary>
    ModeType nextGameMode;
    /// <summary>
    /// Seconds left before the queued mode starts; the master sets it to 10 and late joiners
    /// receive the remaining value; zero or below means no countdown.
    /// </summary>
    float nextGameModeTimer;

    MapSelection nextMap;

    //Race
    float resultsDelay;

    /// <summary>
    /// resultsDelay, set to 2 in EndCurrentGame, holds back the results screen; resultsTimer, set
    /// from resultsTimeLimit, then counts the seconds the screen stays up.
    /// </summary>
    float resultsTimer;

    int resultsTimeLimit = 20;
    bool resultsScreen;
    public GameObject flagObject;
    public GameObject targetArrowObject;

    /// <summary>
    /// Static, so it can be read without the instance. Set true when a round ends, when a countdown
    /// is queued or when the host is alone; set false when a round starts with others or the
    /// results close.
    /// </summary>
    public static bool repairTires = false;

    /// <summary>
    /// Counts the renamed retries in OnPhotonCreateRoomFailed, capped at 5; OnJoinedRoom resets it.
    /// </summary>
    int createRoomFail;

    string nextcolour = string.Empty;

    /// <summary>
    /// Set to 25 when joining or closing results and to 3 when a round ends; non-master clients
    /// count it down once the results timer has run out.
    /// </summary>
    float hostTimeout;
    /// <summary>
    /// -1 means idle. Each create or join sets it to 0 so Update starts counting, and every success
    /// or failure callback sets it back to -1.
    /// </summary>
    float loadingTimeout = -1;

    //About Lobby UI
    GameObject camButton;
    GameObject menuButton;
    float camButtonOriginalY;
    float menuButtonOriginalY;

    Vector2 adSize;

    // Bonus Plane Drop
    public bool BonusDrop = false;
    public GameObject BonusPlane;
    public GameObject BonusDropCrate;
    float BonusDropTimer;
    float BonusDropTimeLimit = 40;
    /// <summary>
    /// Credits for the current drop: set by SetSpawnPlane on the master and by SpawnPlane on
    /// others. Zero means this client holds no uncollected drop, and CheckCrateMissed relies on
    /// that.
    /// </summary>
    int BonusDropReward;
    /// <summary>
    /// Reward tiers chosen in SetSpawnPlane with 50, 30 and 20 percent odds.
    /// </summary>
    int BonusDropUncommon = 10;
    int BonusDropRare = 20;
    int BonusDropLegendary = 50;

    // Debug for forcing wierd behaviour
    bool debugMap = false;
    MapSelection debugForceMap;

    /// <summary>
    /// Names the room property shown in the lobby, which JoinRandomRoom needs in order to filter on
    /// it; it must match the key written in SetRoomOptions.
    /// </summary>
    string[] _roomPropertiesInLobby =
    {
        "mode"
    };

    /// <summary>
    /// Keeps a single instance across scene loads: a second copy is deactivated and destroyed at
    /// once, so only the first copy's Start and callbacks run.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            this.gameObject.SetActive(false);
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            Instance = this;
        }

    }

    // Use this for initialization
    void Start()
    {
        // Makes sure a saved player name always exists by falling back to "Guest".
        if (SaveGameHandler.instance.GetPlayerName() == string.Empty)
            SaveGameHandler.instance.SetPlayerName("Guest");
        ScenePhotonView = this.GetComponent<PhotonView>();
        ///This makes it so that whenever a new player joins a room they automatically sync the current scene from the host.
        PhotonNetwork.automaticallySyncScene = true;

        // Built once here and reused: SetRoomOptions later fills in its custom properties on this
        // same object.
        roomOptions = new RoomOptions() { maxPlayers = maxPlayers };
        lobbyRefreshTimer = 0;
    }

    void OnJoinedLobby()
    {
        Debug.Log("<b>Automatically Joined Lobby</b>");

        //Generate any hashtables for sending to other players to update their game
        CustomPropertiesHelper.instance.GenerateHashtable();
    }

    void OnConnectedToMaster()
    {
        Debug.Log("<b>Connected to master instead.</b>");
    }

    // PHOTON SERVER //////////////////////
    //
    //This function is called when an attempt to join a room randomly fails
    void OnPhotonRandomJoinFailed()
    {
        // Fallback for JoinRandomGame: roomOptions already holds the "mode" property set there, so
        // the new room carries the mode that was searched for. The loading timeout keeps running
        // from the join attempt.
        Debug.Log("Couldn't join random room, creating one instead");

        MainUIControler.Instance.SetLoading(true, "Creating\nSession");

        PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game", roomOptions, TypedLobby.Default);
    }

    /// <summary>
    /// ModeType.Random has no mode component, so the UI gets the parameterless overload instead.
    /// </summary>
    public void ChangeServerMode(ModeType NewServerType)
    {
        CurrentServerType = NewServerType;

        if (CurrentServerType != ModeType.Random)
            MainUIControler.Instance.UpdateGameMode(GetMode(CurrentServerType));
        else
            MainUIControler.Instance.UpdateGameMode();
    }

    /// <summary>
    /// With N enum names, values below N-2 step up by one, and from N-2 or above it jumps to
    /// Random. The player count log does not affect the result.
    /// </summary>
    public void NextModeType()
    {
        // The last server mode is the one before FreeRoam, as PreviousModeType wraps to it.
        if (CurrentServerType < (ModeType)(System.Enum.GetNames(typeof(ModeType)).Length - 2))
            CurrentServerType++;
        else
            CurrentServerType = ModeType.Random;

        Debug.Log("number of players: " + PhotonNetwork.countOfPlayers);
    }

    /// <summary>
    /// Steps down by one; from 0 it wraps to value N-2, so value N-1 is never reached by stepping
    /// in either direction.
    /// </summary>
    public void PreviousModeType()
    {
        if (CurrentServerType > 0)
            CurrentServerType--;
        else
            CurrentServerType = (ModeType)(System.Enum.GetNames(typeof(ModeType)).Length - 2);
    }

    //On Button Click
    public void NewGame()
    {
        // Starts the timeout and writes the current mode into the room properties before creating;
        // a failure comes back through OnPhotonCreateRoomFailed.
        MainUIControler.Instance.SetLoading(true, "Creating\nSession");
        loadingTimeout = 0;
        SetRoomOptions();
        PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game", roomOptions, TypedLobby.Default);
    }

    public void JoinExisting(string gameName)
    {
        MainUIControler.Instance.SetLoading(true, "Joining\nSession");

        loadingTimeout = 0;
        // The room already has its own properties, so nothing is set here; a failure comes back
        // through OnPhotonJoinRoomFailed.
        PhotonNetwork.JoinRoom(gameName);
    }

    public void JoinRandomGame()
    {
        MainUIControler.Instance.SetLoading(true, "Joining\nSession");

        loadingTimeout = 0;

        SetRoomOptions();

        // Matches only rooms whose "mode" equals CurrentServerType and whose player limit equals
        // maxPlayers; no match leads to OnPhotonRandomJoinFailed, which creates a room.
        PhotonNetwork.JoinRandomRoom(roomOptions.customRoomProperties, (byte)maxPlayers);
    }

    public void OnLeftRoom()
    {
        // Falls back to coinMode as the idle mode and clears any queued mode and countdown;
        // gameMode must already be assigned, since it is used without a null check.
        gameMode.ModeActive = false;
        gameMode = coinMode;
        nextGameMode = ModeType.Random;
        nextGameModeTimer = -1;
    }

    void SetRoomOptions()
    {
        // A new table on each call, so the stored mode is whatever CurrentServerType is at that
        // moment.
        var props = new ExitGames.Client.Photon.Hashtable();
        props.Add("mode", (int)CurrentServerType);

        roomOptions.customRoomProperties = props;
        roomOptions.customRoomPropertiesForLobby = _roomPropertiesInLobby;
    }

    // PHOTON SERVER //////////////////////
    // 
    // This function is called when an attempt to create a room fails, for example because the room name is already taken.

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // For this one error code it retries up to five times with a random 0 to 9999 suffix on
        // the name. Example: the sixth failure in a row finds createRoomFail at 5 and takes the
        // error branch.
        if ((short)codeAndMsg[0] == 32766 && createRoomFail < 5)
        {
            SetRoomOptions();

            PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game" + Random.Range(0, 10000), roomOptions, TypedLobby.Default);
            createRoomFail++;
        }
        else
        {
            Debug.Log("Code&Msg: " + codeAndMsg.Length);
            Debug.Log("Failed to create room. Error code: " + codeAndMsg[0]);
            Debug.Log("Failed to create room. " + (string)codeAndMsg[1]);
            Debug.Log("Error object: " + codeAndMsg[0].GetType());

            // Stops the timeout so the error dialog isn't followed by a second "timed out" error.
            loadingTimeout = -1;

            MainUIControler.Instance.OpenError("Error: " + codeAndMsg[0], "Failed to create room. " + (string)codeAndMsg[1]);

            return;
        }
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("Failed to join room. Error code: " + codeAndMsg[0]);
        Debug.Log("Failed to join room. " + (string)codeAndMsg[1]);

        loadingTimeout = -1;
        MainUIControler.Instance.OpenError("Error: " + codeAndMsg[0], "Failed to join room. " + (string)codeAndMsg[1]);
    }

    void Update()
    {
        // Join timeout: once the accumulated time passes 5 seconds, the timeout error shows once
        // and the field returns to idle.
        if (loadingTimeout >= 0)
        {
            if (loadingTimeout > 5)
            {
                loadingTimeout = -1;

                MainUIControler.Instance.OpenError("Error: 408", "Connection timed out.");
            }
            else
            {
                loadingTimeout += Time.deltaTime;
            }
        }

        // Every timer below advances only while in a room.
        if (PhotonNetwork.inRoom)
        {
            if (updateNames)
            {
                if (nameUpdateTimer > 0)
                {
                    nameUpdateTimer -= Time.deltaTime;
                }
                else
                {
                    updateNames = false;

                    // When alone there is no one to sync with, but the flag is still cleared.
                    if (PhotonNetwork.playerList.Length != 1)
                    {
                        // Send player color
                        Car currentCar = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
                        // Sent with this player's ID so that receivers can find the matching car
                        // in CheckColour.
                        string nextcolour = SaveGameHandler.instance.GetCar(currentCar.GetSaveName).currentColour;

                        object[] ColourParameters = new object[2] { PhotonNetwork.player.ID, nextcolour };
                        ScenePhotonView.RPC("CheckColour", PhotonTargets.Others, ColourParameters);

                        // The master brings others in line. In a running round it resends the
                        // mode, map and timer. When idle with two or more players and no results
                        // showing, it picks a mode and map and starts a 10 second countdown. If a
                        // countdown is already running, it sends the Late variants.
                        if (PhotonNetwork.isMasterClient)
                        {
                            if (gameMode.ModeActive == true)
                            {
                                ScenePhotonView.RPC("SetGameMode", PhotonTargets.Others, (byte)gameMode.ThisMode, (byte)gameMap.thisMap);
                                SendTime();
                            }
                            else if (nextGameModeTimer <= 0 && PhotonNetwork.playerList.Length >= 2 && resultsScreen == false)
                            {
                                NewGameMode();

                                Debug.Log("Starting " + nextGameMode + " In " + nextMap);
                                ScenePhotonView.RPC("SetNextGameMode", PhotonTargets.All, (byte)nextGameMode, (byte)nextMap);
                                SendTime();
                                nextGameModeTimer = 10;
                            }
                            else if (PhotonNetwork.playerList.Length >= 2 && resultsScreen == false)
                            {
                                ScenePhotonView.RPC("SetNextGameModeLate", PhotonTargets.Others, (byte)nextGameMode, (byte)nextMap);
                                ScenePhotonView.RPC("SetNextGameModeTimerLate", PhotonTargets.Others, nextGameModeTimer);
                            }
                        }
                    }
                }
            }

            // Each client runs its own copy of the countdown, seeded by SetNextGameMode or
            // SetNextGameModeTimerLate.
            if (nextGameModeTimer > 0)
            {
                nextGameModeTimer -= Time.deltaTime;
                MainUIControler.Instance.UpdateMultiModeUI(gameMode, nextGameModeTimer);
            }
            else if (PhotonNetwork.isMasterClient && nextGameMode != ModeType.Random && gameMode.ModeActive == false && resultsScreen == false && PhotonNetwork.playerList.Length > 1)
            {
                Debug.Log("gameMode switching to nextGameMode: " + nextGameMode + " On map " + nextMap);
                // This condition stays true each frame until the master's own SetGameMode handler
                // sets ModeActive.
                ScenePhotonView.RPC("SetGameMode", PhotonTargets.All, (byte)nextGameMode, (byte)nextMap);
            }

            // Once the decrement crosses below zero, the next frame takes the negative branch a
            // single time, shows results and clamps to 0. Example: 0.01 - 0.016 = -0.006.
            if (resultsDelay > 0)
            {
                resultsDelay -= Time.deltaTime;
            }
            else if (resultsDelay < 0)
            {
                resultsDelay = 0;
                gameMode.ShowResults();
                ControlScript.Instance.DisableMobileControls();

                AchievementTriggerManager.Instance.PlayerCount = PhotonNetwork.playerList.Length;
                AchievementTriggerManager.Instance.GameModeEnded();

                AnalyticsTracker.Instance.GameModeEnded();

                // Only non-master players without the premium version get an interstitial at the
                // results screen.
                if (PhotonNetwork.isMasterClient == false && ControlScript.Instance.premiumVersion == false && ControlScript.Instance.unlockedPremiumVersion == false)
                {
                    Debug.LogError("Show Interstitial");
                    PhotonController.Instance.ShowingAdvert = true;
                    AdmobAd.Instance().ShowInterstitialAd();
                }
            }

            // Starts only after resultsDelay has been clamped to exactly 0, so results stay up for
            // 20 seconds after they appear.
            if (resultsTimer > 0 && resultsDelay == 0)
            {
                resultsTimer -= Time.deltaTime;
                MainUIControler.Instance.UpdateTimer(resultsTimer);
            }
            else if (resultsTimer <= 0 && resultsScreen == true)
            {
                // The master closes results for everyone; other clients only tick hostTimeout
                // here.
                if (PhotonNetwork.isMasterClient)
                {
                    ScenePhotonView.RPC("RemoveResults", PhotonTargets.All);
                }
                else if (hostTimeout > 0)
                {
                    hostTimeout -= Time.deltaTime;
                }
            }
        }
    }

    //Called when the user joins a room
    void OnJoinedRoom()
    {
        Debug.Log("Joined Room: " + PhotonNetwork.room.name);

        MainUIControler.Instance.SetLoading(false, string.Empty);

        if (!ControlScript.Instance.multiPlayer)
            ControlScript.Instance.startMultiPlayer();

        if (!PhotonControl.activeSelf)
        {
            PhotonControl.SetActive(true);
        }
        // Requires an int under "mode" in the room properties. SetRoomOptions writes it for rooms
        // made here, so a joiner adopts the room's mode.
        CurrentServerType = (ModeType)(int)PhotonNetwork.room.customProperties["mode"];

        updateNames = true;

        // Delays the first name-and-colour sync by 2 seconds after joining.
        nameUpdateTimer = 2;

        infectionMode.ResetZombie();

        createRoomFail = 0;

        hostTimeout = 25;

        loadingTimeout = -1;

        Analytics.gua.sendEventHit("Started Game", SaveGameHandler.instance.GetCar().name, CustomPropertiesHelper.instance.pattern + " - "
                                                                                                                    + CustomPropertiesHelper.instance.paintType.ToString(), -1);

        // Score resets and the UI shows free roam until the master announces a mode.
        PhotonNetwork.player.SetScore(0);
		MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam);

        Debug.Log("<i>Set Waiting for players</i>");

        if (PhotonNetwork.isMasterClient) //host
        {
            Debug.Log("We are Master");
            // A master alone in the room stays in free roam and clears the achievement round
            // flags.
            if (PhotonNetwork.playerList.Length < 2) //If your the only player
            {
                Debug.Log("Going to Free Roam");
                gameMode.ModeActive = false;

				AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam;
				AchievementTriggerManager.Instance.ResetTrackers();
				AchievementTriggerManager.Instance.GameWon = false;
				AchievementTriggerManager.Instance.SurvivorWin = false;
				AchievementTriggerManager.Instance.PodiumFinish = false;
			}

            repairTires = true;

            // Only the master picks the map here.
            mapList.SwichMap(); //Handles changing map

            if (DebugInfo)
            DebugHostIndicator.SetActive(true);
        }

        // Preloads the interstitial that Update shows at the results screen.
        if (!ControlScript.Instance.premiumVersion && ControlScript.Instance.unlockedPremiumVersion == false)
        {
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {

        // Only the master reacts. If the room drops below two players outside results, the round
        // ends and the state returns to idle free roam, with coinMode, no queued mode and bonus
        // objects removed. In infection mode with players left, the mode is notified.
        if (PhotonNetwork.isMasterClient) //host
        {
            Debug.Log("We are Master");


            flagObject = GameObject.FindGameObjectWithTag("Flag");


            if (DebugInfo)
                DebugHostIndicator.SetActive(true);

            if (PhotonNetwork.playerList.Length < 2 && resultsScreen == false)
            {
                MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam);
                Debug.Log("<i>Set Waiting for players</i>");

                gameMode.Finished(false);

                Debug.Log("Going to Free Roam");


                AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam; //Reset to Free Roam on achievement trigger manager
                AchievementTriggerManager.Instance.GameWon = false; //Reset Victory variable
                AchievementTriggerManager.Instance.PodiumFinish = false; //Reset Leaderboard Podium variable
                AchievementTriggerManager.Instance.SurvivorWin = false; //Reset Survivor Variable
                AchievementTriggerManager.Instance.ResetTrackers(); //Reset All to false

                PhotonNetwork.player.SetScore(0);

                gameMode = coinMode;
                nextGameMode = ModeType.Random;

                // Re-enables physics on the local car by clearing isKinematic.
                PhotonController.Instance.playerCar.rigidbody.isKinematic = false;

                infectionMode.RemoveZombieEffects();

                nextGameMode = ModeType.Random;
                nextGameModeTimer = -1;

                repairTires = true;
                SendTime();

                if (BonusPlane != null)
                {
                    PhotonNetwork.Destroy(BonusPlane);
                }

                if (BonusDropCrate != null)
                    PhotonNetwork.Destroy(BonusDropCrate);
            }
            else if (resultsScreen == false && gameMode.ThisMode == ModeType.InfectionMode)
            {
                gameMode.PlayerDisconnected();
            }
        }

        // Runs on every client, with false selecting the "left" form of the message.
        MainUIControler.Instance.PlayPlayerJoined(player.name, false, 4);
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        // Every client schedules a name sync 2 seconds out; the master also syncs the newcomer
        // right away, using the same three-way choice as the deferred branch in Update.
        updateNames = true;
        nameUpdateTimer = 2;

        gameMode.Connected();

        MainUIControler.Instance.PlayPlayerJoined(player.name, true, 4);

        if (PhotonNetwork.isMasterClient)
        {
            if (gameMode.ModeActive == true)
            {
                ScenePhotonView.RPC("SetGameMode", PhotonTargets.Others, (byte)gameMode.ThisMode, (byte)gameMap.thisMap);
                SendTime();
            }
            else if (nextGameModeTimer <= 0 && PhotonNetwork.playerList.Length >= 2 && resultsScreen == false)
            {
                NewGameMode();

                Debug.Log("Starting " + nextGameMode + " In " + nextMap);
                ScenePhotonView.RPC("SetNextGameMode", PhotonTargets.All, (byte)nextGameMode, (byte)nextMap);
                SendTime();
                nextGameModeTimer = 10;
            }
            else if (PhotonNetwork.playerList.Length >= 2 && resultsScreen == false)
            {
                ScenePhotonView.RPC("SetNextGameModeLate", PhotonTargets.Others, (byte)nextGameMode, (byte)nextMap);
                ScenePhotonView.RPC("SetNextGameModeTimerLate", PhotonTargets.Others, nextGameModeTimer);
            }
        }
    }

    /// <summary>
    /// The last setup argument is true only for a master alone in the room, which also clears
    /// JoinedGame. updateNames is set without resetting nameUpdateTimer, so the sync fires after
    /// whatever time is left.
    /// </summary>
    public void SetMap(MapController newmap)
    {
        gameMap = newmap;

        if (PhotonNetwork.isMasterClient)
        {
            if (PhotonNetwork.playerList.Length > 1)
            {
                gameMode.MultiplayerSetup(newmap, true, photonView, false);
            }
            else
            {
                gameMode.JoinedGame = false;
                gameMode.MultiplayerSetup(newmap, true, photonView, true);
            }
        }
        else
        {
            gameMode.MultiplayerSetup(newmap, true, photonView, false);
        }

        updateNames = true;
    }

    /// <summary>
    /// Example: after two Coin rounds in a row, lastModeCounter is 2, so any roll of 0 (CoinMode)
    /// is rerolled until a different mode comes up.
    /// </summary>
    ModeType GetRandomMode()
    {
        ModeType randomMode = ModeFromIndex(UnityEngine.Random.Range(0, numGameModes));

        //Avoid playing the same mode a third time in a row
        if (lastModeCounter == 2)
        {
            while (lastMode == randomMode)
                randomMode = ModeFromIndex(UnityEngine.Random.Range(0, numGameModes));
        }

        return randomMode;
    }

    ModeType ModeFromIndex(int index)
    {
        switch (index)
        {
            case 0:
                return ModeType.CoinMode;

            case 1:
                return ModeType.InfectionMode;

            case 2:
                return ModeType.FlagMode;

            case 3:
                return ModeType.EnduranceRaceMode;

            case 4:
                return ModeType.DeathmatchMode;

            default:
                return ModeType.CoinMode;
        }
    }

    /// <summary>
    /// Master only: takes the server mode, or a random one for Random, picks a map, overridden when
    /// debugMap is set, and switches to it locally before the caller broadcasts.
    /// </summary>
    void NewGameMode()
    {

        nextGameMode = CurrentServerType;

        if (nextGameMode == ModeType.Random)
            nextGameMode = GetRandomMode();

        nextMap = mapList.GetRandomMap();

        if (debugMap)
            nextMap = debugForceMap;

        ChangeMap(nextMap);

        Debug.Log("Next game mode chosen is: " + nextGameMode);


        // Range(1, 3) returns 1 or 2, so a bonus drop is flagged half the time; this method never
        // clears the flag.
        int rand = UnityEngine.Random.Range(1, 3);
        if (rand == 2)
            BonusDrop = true;
    }

    /// <summary>
    /// Finds the sender's car among "EnemyCar" objects by owner ID, paints it and relabels its name
    /// tag with the "playerLevel" property.
    /// </summary>
    [RPC]
    void CheckColour(int playerID, string playerColour)
    {
        gos = GameObject.FindGameObjectsWithTag("EnemyCar");

        foreach (GameObject go in gos)
        {
            if (go != null)
            {
                pv = go.GetComponent<PhotonView>();

                if (pv != null)
                {
                    // Scene-owned objects have no owner and are skipped.
                    if (pv.owner == null)
                    {
                        continue;
                    }

                    if (pv.owner.ID == playerID)
                    {
                        ColourManager.Instance.ApplyColour(go, true, playerColour);
						if(go.transform.Find("Info") != null)
						{
							playerName = go.transform.Find("Info/Text").GetComponent<TextMesh>();

							pv = go.GetComponent<PhotonView>();
							playerName.text = pv.owner.name + " [Lv" + pv.owner.customProperties["playerLevel"] + "]";
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the results screen and returns every client to free roam; if fewer than two players
    /// remain, the mode itself is also reset to the idle coinMode.
    /// </summary>
    [RPC]
    void RemoveResults()
    {
        MainUIControler.Instance.FadeControls(1);
        MainUIControler.Instance.CloseResults();

        resultsTimer = 0;
        hostTimeout = 25;
        resultsScreen = false;

        AchievementTriggerManager.Instance.ResultsScreen = false; //Stop achievement panel interactions
        AchievementPopupManager.Instance.PlayPopup(); // Play any waiting acheivement popups

        Debug.Log("Going to Free Roam");

        AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam; //Reset to Free Roam on achievement trigger manager
        AchievementTriggerManager.Instance.GameWon = false; //Reset Victory variable
        AchievementTriggerManager.Instance.PodiumFinish = false; //Reset Leaderboard Podium variable
        AchievementTriggerManager.Instance.SurvivorWin = false; //Reset Survivor Variable
        AchievementTriggerManager.Instance.ResetTrackers(); //Reset All to false

        updateNames = true;
        repairTires = false;

        if (PhotonNetwork.playerList.Length < 2)
        {
            gameMode.ModeActive = false;
            gameMode = coinMode;
            nextGameMode = ModeType.Random;

            AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam; //Reset to Free Roam on achievement trigger manager
            AchievementTriggerManager.Instance.ResetTrackers(); //Reset All to false
            AchievementTriggerManager.Instance.GameWon = false; //Reset Victory variable
            AchievementTriggerManager.Instance.SurvivorWin = false; //Reset Survivor variable
            AchievementTriggerManager.Instance.PodiumFinish = false; //Reset Leaderboard Podium variable

            MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam);
        }
    }

    [RPC]
    void SetBonusPlane(bool value)
    {
        BonusDrop = value;
    }

    public void SpawnBonusCrate(Vector3 dropZone, Quaternion rotation)
    {

        float YPosition = gameMap.CargoYPosition;

		// Created as a scene object rather than one owned by a player.
		BonusDropCrate = PhotonNetwork.InstantiateSceneObject("Crate", dropZone, rotation, 0, null);
    }

    /// <summary>
    /// Destroys the crate, then tells every client; any client still holding a reward did not
    /// collect it.
    /// </summary>
    public void RemoveBonusCrate()
    {
        if (BonusDropCrate != null)
            PhotonNetwork.Destroy(BonusDropCrate);

        ScenePhotonView.RPC("CheckCrateMissed", PhotonTargets.All, null);
    }

    [RPC]
    void CheckCrateMissed()
    {
        if (BonusDropReward > 0)
        {
            BonusDropReward = 0;
            MainUIControler.Instance.SendUIMessage("You missed the drop!", 4);
        }
    }

    public void CollectedBonusCrate(Transform droppos)
    {

        // Falls back to 10 credits when no reward tier was received.
        if (BonusDropReward == 0)
            BonusDropReward = 10;

        CurrencyManager.Instance.Deposit(BonusDropReward);
        PlayerLevel.Instance.GiveEXP(BonusDropReward);

        MainUIControler.Instance.SendUIMessage("You won " + BonusDropReward + " credits!", 4);

        MainUIControler.Instance.playScorePopUp(droppos, BonusDropReward);

        SaveGameHandler.instance.IncrementScore("BonusDropsCollected", 1, true, true);

        AchievementTriggerManager.Instance.CollectedBonusCrate();

        // Cleared before the RPC, so this client won't get a "missed" message from a later
        // CheckCrateMissed.
        BonusDropReward = 0;

        ScenePhotonView.RPC("ReduceDropTimer", PhotonTargets.All, null);
    }

    [RPC]
    void ReduceDropTimer()
    {
        BonusDropCrate = GameObject.FindGameObjectWithTag("BonusCrate");

        if (BonusDropCrate != null)
            BonusDropCrate.GetComponent<BonusCrate>().ReduceTimer();
    }

    public void SetSpawnPlane(Vector3 newDropZone, float newFlightY)
    {
        // Integer Range(1, 101) gives 1 to 100. Example: 65 is above 50 and no more than 80, so
        // the reward is the rare tier of 20.
        float chance = UnityEngine.Random.Range(1, 101);

        if (chance <= 50)
        {
            BonusDropReward = BonusDropUncommon;
        }
        else if (chance <= 80)
        {
            BonusDropReward = BonusDropRare;
        }
        else
        {
            BonusDropReward = BonusDropLegendary;
        }

        ScenePhotonView.RPC("SpawnPlane", PhotonTargets.All, newDropZone, newFlightY, BonusDropReward);

    }

    [RPC]
    void SpawnPlane(Vector3 newDropZone, float newFlightY, int newBonusDropReward)
    {
        // The master already set its reward in SetSpawnPlane, so only other clients act: they find
        // the plane by tag, and any exception from PhotonInit is discarded while the reward is
        // still stored.
        if (PhotonNetwork.isMasterClient == false)
        {
            BonusPlane = GameObject.FindGameObjectWithTag("CargoPlane");

            if (BonusPlane)
            {
                try
                {
                    BonusPlane.GetComponent<CargoPlane>().PhotonInit(newDropZone, newFlightY);
                }
                catch (System.Exception)
                {
                }

                BonusDropReward = newBonusDropReward;
            }
        }
    }

    ///RPC call to set player back to freeroam.
    [RPC]
    void EndCurrentGame(bool zombiesWinSync = false)
    {
        // Ends the round locally and opens the results flow: a 2 second delay, then a 20 second
        // results timer; non-masters get a hostTimeout of 3.
        MainUIControler.Instance.EndMultiPlayer();
	
        gameMode.Finished(zombiesWinSync);

        resultsTimer = resultsTimeLimit;

        hostTimeout = 3;

        resultsScreen = true;
        AchievementTriggerManager.Instance.ResultsScreen = true;  //Start watching additional events for achievement triggers

        resultsDelay = 2;

        // Tracks repeats for GetRandomMode. Example: Flag then Flag gives lastMode Flag with a
        // counter of 2; a later Coin resets the counter to 1.
        if (lastMode != gameMode.ThisMode)
        {
            lastMode = gameMode.ThisMode;
            lastModeCounter = 1;
        }
        else
        {
            lastModeCounter++;
        }

        repairTires = true;

        if (BonusPlane != null)
        {
            PhotonNetwork.Destroy(BonusPlane);
        }

        if (BonusDropCrate != null)
            PhotonNetwork.Destroy(BonusDropCrate);

        SaveGameHandler.instance.SaveLocal(true);
    }

    [RPC]
    void UpdateSpawningCoins(int currentSpawningCoins)
    {
        // Casts only after checking the mode, so other modes ignore the coin count.
        if (gameMode.ThisMode == ModeType.CoinMode)
        {
            CoinMode coinMode = (CoinMode)gameMode;
            coinMode.spawningCoins = currentSpawningCoins;
        }
    }

    [RPC]
    void SetGameMode(byte newModeByte, byte MapByte)
    {
        DB.Log(DB.Sonny, "Mode has changed");

        ModeType newMode = (ModeType)newModeByte;
        MapSelection newMap = (MapSelection)MapByte;

        // For the same mode it only begins it if inactive; otherwise it switches the component,
        // sets up the UI and map, and begins.
        if (gameMode.ThisMode == newMode) //If the mode is the same
        {
            if (gameMode.ModeActive == false)
            {
                gameMode.BeginMode();
            }
        }
        else
        {
            ChangeMode(newMode);
            if (gameMode.ModeActive == false)
            {
                MainUIControler.Instance.SetUpMultiGameMode(gameMode, false);
                gameMode.JoinedGame = true;
                gameMode.MultiplayerSetup(gameMap, true, photonView, false);
                gameMode.BeginMode();
            }
        }

        AchievementTriggerManager.Instance.ResetTrackers();

        // Only with other players present: tyre repair turns off, car usage is counted and a name
        // sync is scheduled.
        if (PhotonNetwork.playerList.Length != 1)
        {
            repairTires = false;

            string currentCarSaveName = ControlScript.Instance.carData.GetCarFromID(ControlScript.currentVehicleStatic).GetSaveName;

            SaveGameHandler.instance.IncreaseCarUsage(currentCarSaveName);

            updateNames = true;
            nameUpdateTimer = 2;
        }

        SendTime();

        // Set last; this ends the master's per-frame start branch in Update.
        gameMode.ModeActive = true;

        DB.Log(DB.Sonny, "Game mode has been set");
    }

    [RPC]
    void SetMap(byte newMap)
    {
    }

    [RPC]
    void SetNextGameMode(byte nextModeByte, byte newMapByte)
    {
        //Set the mode as set for the base (master client) but reset the game instead of waiting for it to end if its running.

        DB.Log(DB.Sonny, "Setting Next Game Mode");

        MapSelection newMap = (MapSelection)newMapByte;

        ModeType newMode = (ModeType)nextModeByte;


        nextGameMode = newMode;

        // Every client switches to the queued mode and clears results locally through
        // RemoveResults, without waiting for the running round to end.
        ChangeMode(nextGameMode);
        gameMode.JoinedGame = false;

        RemoveResults();

        PhotonNetwork.player.SetScore(0);

        MainUIControler.Instance.SetUpMultiGameMode(gameMode);

        gameMode.MultiplayerSetup(gameMap, true, photonView, false);

        repairTires = true;
    }

    [RPC]
    void SetNextGameModeLate(byte nextModeByte, byte newMapByte)
    {
        DB.Log(DB.Sonny, "LATE Setting Next Game Mode");

        ModeType newMode = (ModeType)nextModeByte;
        MapSelection newMap = (MapSelection)newMapByte;

        // A late joiner only switches when it is still in a joined game with a different mode.
        if (gameMode.JoinedGame && gameMode.ThisMode != newMode)
        {
            nextGameMode = newMode;
            ChangeMode(newMode);
        }

        gameMode.JoinedGame = false;

        MainUIControler.Instance.SetUpMultiGameMode(gameMode);

        gameMode.MultiplayerSetup(gameMap, true, photonView, false);
    }



    /// <summary>
    /// Carries the running timer across the switch. Example: the old mode at 45 seconds is set to
    /// -1 and the new mode starts at 45. A value of -1 means no timer.
    /// </summary>
    void ChangeMode(ModeType newMode)
    {
        nextGameMode = newMode;

        gameMode.ModeActive = false;

        float currentModeTimer = -1;

        if (gameMode.modeTimer > -1)
        {
            currentModeTimer = gameMode.modeTimer;
            gameMode.modeTimer = -1;
        }

        if (newMode != gameMode.ThisMode)
        {
            gameMode = GetMode(newMode);
        }

        if (currentModeTimer > -1)
            gameMode.modeTimer = currentModeTimer;
    }

    /// <summary>
    /// DeathmatchMode maps to shootingMode; raceMode is never returned, and unknown values log and
    /// give coinMode.
    /// </summary>
    BaseMode GetMode(ModeType Mode)
    {
        switch (Mode)
        {
            case ModeType.CoinMode:
                return coinMode;

            case ModeType.FlagMode:
                return flagMode;

            case ModeType.InfectionMode:
                return infectionMode;

            case ModeType.EnduranceRaceMode:
                return enduranceRaceMode;

            case ModeType.DeathmatchMode:
                return shootingMode;

            default:
                Debug.Log("mode error");
                return coinMode;
        }
    }

    /// <summary>
    /// With no current map it switches directly. With a different map it disables world position
    /// tracking, detaches the player's vehicle transform and switches, re-running setup only if the
    /// mode is unchanged. With the same map and mode, setup runs with false.
    /// </summary>
    void ChangeMap(MapSelection newMap)
    {
        GameObject playerCamParent = ControlScript.Instance.newVehicle;
        nextMap = newMap;

        if (gameMap)
        {
            if (gameMap.thisMap != nextMap)
            {
                PositionTracker.Instance.WorldPositionToggle(false);

                if (playerCamParent != null)
                    playerCamParent.transform.parent = null;

                if (gameMode.ThisMode == nextGameMode)
                {
                    mapList.SwichMap(nextMap);

                    gameMode.MultiplayerSetup(gameMap, true, ScenePhotonView, false);

                }
                else
                {
                    Debug.Log("wrongmode");
                    mapList.SwichMap(nextMap);
                }
            }
            else
            {
                if (gameMode.ThisMode == nextGameMode)
                    gameMode.MultiplayerSetup(gameMap, false, ScenePhotonView, false);
            }
        }
        else
        {
            mapList.SwichMap(nextMap);
        }
    }

    [RPC]
    void SetNextGameModeTimerLate(float timer)
    {
        // Gives a late joiner the master's remaining countdown and resets score, infection state
        // and tyre repair.
        nextGameModeTimer = timer;

        PhotonNetwork.player.SetScore(0);

        infectionMode.ResetZombie(true);

        repairTires = true;
    }

    [RPC]
    void SyncModeTimer(float timer)
    {
        gameMode.modeTimer = timer;
    }

    /// <summary>
    /// Master only. CancelInvoke stops duplicate chains, since SendTime is called from many places.
    /// Example: a timer of 60 syncs about every 5 seconds, and the chain stops once the value sent
    /// is 20 or less.
    /// </summary>
    public void SendTime()
    {
        if (PhotonNetwork.isMasterClient)
        {
            ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.Others, gameMode.modeTimer);

            CancelInvoke("SendTime");

            if (gameMode.modeTimer > 20)
                Invoke("SendTime", 5);
        }
    }

    public void UpdateZombies(string taggedName = null, int taggedByPlayerID = 0)
    {
        if (taggedName != null)
        {
            string infectedPlayerMessage = taggedName
                        + "\nwas tagged!";


            // The -1 check comes second, so it overrides the "You were tagged!" text.
            if (taggedByPlayerID == PhotonNetwork.player.ID)
            {
                infectedPlayerMessage = "You were tagged!";
            }

            if (taggedByPlayerID == -1)
            {
                infectedPlayerMessage = taggedName
                        + "\ntagged for suicide!";
            }

            MainUIControler.Instance.SendUIMessage(infectedPlayerMessage, 3f);
        }
    }

    //Runs when race has finished
    [RPC]
    public void RaceFinished(PhotonPlayer winner)
    {
    }

    public bool GameInProgress()
    {
        // True only for a running timer with at least two players and no results screen.
        if (gameMode.modeTimer > 0 && PhotonNetwork.playerList.Length > 1 && resultsScreen == false)
            return true;

        return false;
    }

    public void PlayerSuicide()
    {
        gameMode.PlayerSuicide(ControlScript.Instance.newVehicle);
    }

    public void LeftGame()
    {
        // Resets state 0.1 seconds later through a name-based Invoke, which must match the
        // ResetVAls method name.
        Invoke("ResetVAls", 0.1f);
    }

    void ResetVAls()
    {
        resultsScreen = false;
        hostTimeout = 25;
        updateNames = false;
        gameMode.ModeActive = false;
    }
}
