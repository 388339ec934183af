// The engine's part: the two scenes of the game built in code. Level 1 is the menu, which also holds the
// managers that live for the whole session; level 2 is the city map that every mode plays on. Only the
// values that jobs read are written here; Inspector.Fill wires the rest.
using System;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
	public static class Scenes
	{
		public const int Menu = 1, City = 2;

		/// Registers the levels and the prefabs (what the build settings and the Resources folder hold).
		public static void Register()
		{
			// Level numbers are the Menu and City constants, so the same value given to
			// Application.LoadLevel picks the builder registered here: 1 runs BuildMenu, 2 runs
			// Map.Build.
			Engine.RegisterLevel(Menu, "Menu", BuildMenu);
			Engine.RegisterLevel(City, "CityMap", Map.Build);
			// The builders read Prefabs fields such as TireMark and ServerButton, so
			// Prefabs.Register has to run before a level is built; Start keeps that by calling
			// Register before LoadLevel.
			Prefabs.Register();
		}

		/// Registers everything and loads level 1, as the player starts the game; the load happens at the
		/// end of the first frame, and the scripts start in the next ones.
		public static void Start()
		{
			Register();
			Application.LoadLevel(Menu);
			Engine.Run(0.1f);
		}

		/// <summary>
		/// Makes n sibling components named by appending the index, so Many&lt;UILabel&gt;(t,
		/// "ModeButton", 7) yields ModeButton0 to ModeButton6 in array order. An n of 0 returns an
		/// empty array, and a negative n makes the array allocation throw.
		/// </summary>
		public static T[] Many<T>(Transform parent, string name, int n) where T : Component
		{
			T[] r = new T[n];
			for (int i = 0; i < n; i++) r[i] = Add<T>(parent, name + i);
			return r;
		}

		// ---------------------------------------------------------------- level 1: the menu

		public static void BuildMenu()
		{
			// Builds the four session roots one after another, each with its own name; every
			// builder here wires its own root, so no step reads another's wiring.
			BuildManagers();
			BuildGameManagers();
			BuildSinglePlayer();
			BuildUI();
		}

		/// Matchmaking and the online modes, kept across loads by Managers.
		static void BuildManagers()
		{
			GameObject root = new GameObject("Managers");
			Managers managers = root.AddComponent<Managers>();
			GameObject rmObject = Child(root.transform, "RandomMatchmaker", false);
			rmObject.AddComponent<PhotonView>();
			RandomMatchmaker rm = rmObject.AddComponent<RandomMatchmaker>();
			// Set names the field by string, so renaming a field in the target class has to be
			// matched in these strings as well.
			Set(managers, "match", rm);
			rm.PhotonControl = Child(rmObject.transform, "PhotonControl");
			rm.PhotonControl.AddComponent<PhotonController>();
			rm.mapList = Add<MapHolder>(rmObject.transform, "MapHolder");

			// VehicleInfectionScript finds the modes by this name.
			GameObject modes = Child(rmObject.transform, "ModeManagers");
			// The trailing strings become the mode's Best array through params: Coins gets two
			// names, Infection three.
			rm.coinMode = Mode<CoinMode>(modes, ModeType.CoinMode, "Coins", "Collect the falling coins: gold 3, silver 2, bronze 1.", "Coins", 180, "CoinWins", "CoinBest");
			rm.flagMode = Mode<FlagMode>(modes, ModeType.FlagMode, "Capture The Flag", "Grab the flag and keep it moving to score.", "Flags", 180, "FlagWins", "FlagBest");
			rm.infectionMode = Mode<InfectionMode>(modes, ModeType.InfectionMode, "Infection", "One zombie tags the survivors; survive until the time runs out.", "Role", 180, "InfectionZombieWins", "InfectionSurvivorWins", "InfectionZombieTags");
			rm.enduranceRaceMode = Mode<EnduranceRaceMode>(modes, ModeType.EnduranceRaceMode, "Endurance Race", "Drive through the checkpoints; most laps wins.", "Laps", 180, "EnduranceWins", "EnduranceBest");
			rm.raceMode = Mode<RaceMode>(modes, ModeType.EnduranceRaceMode, "Race", "First past the line wins.", "Time", 180, "EnduranceWins", "EnduranceBest");
			rm.shootingMode = Mode<ShootingMode>(modes, ModeType.DeathmatchMode, "Deathmatch", "Throw shurikens at the other cars: a hit scores a point.", "Hits", 180, "DeathmatchWins", "DeathmatchBest");
			rm.gameMode = rm.coinMode;   // the resting mode, as OnLeftRoom sets it back
			Fill(root);
		}

		/// <summary>
		/// Every value a job reads is written straight onto the new component. The description
		/// fills both ModeDiscription and ModeTip, so the two always start out equal.
		/// </summary>
		static T Mode<T>(GameObject on, ModeType type, string name, string description, string scoreType, int time, params string[] best) where T : BaseMode
		{
			T mode = on.AddComponent<T>();
			mode.ThisMode = type;
			mode.ModeName = name;
			mode.ModeDiscription = description;
			mode.ModeTip = description;
			mode.ScoreType = scoreType;
			mode.TimeLimit = time;
			Set(mode, "Best", best);
			return mode;
		}

		/// The managers without a keeper of their own, kept across loads by AddInstance; the main camera too.
		static void BuildGameManagers()
		{
			GameObject root = new GameObject("GameManagers");
			root.AddComponent<AddInstance>();
			Transform t = root.transform;

			GameObject control = Child(t, "ControlScript");
			ControlScript cs = control.AddComponent<ControlScript>();   // its CarData comes with it
			// The GetComponent call only finds a CarData because adding ControlScript brought one
			// along; Catalogue.Fill stocks that instance, which is shared with the ControlScript.
			Catalogue.Fill(control.GetComponent<CarData>());
			cs.premiumVersion = false;

			GameObject cam = Child(t, "Main Camera");
			// Unity's Camera.main looks cameras up by the MainCamera tag, so this tag is what lets
			// other scripts find this camera.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();
			cam.AddComponent<AudioSource>();
			cam.AddComponent<CameraScript>().enabled = false;
			cs.mainCam = cam.transform;
			GameObject arrow = Child(cam.transform, "TargetArrow");
			arrow.AddComponent<TargetArrow>().cameraObject = cam;
			Add<MeshRenderer>(arrow.transform, "Arrow");
			// Prefab references like this one are read while the menu is being built, which is why
			// Register runs before LoadLevel.
			cs.tireMarkObject = Prefabs.TireMark;

			Add<SaveGameHandler>(t, "SaveGameHandler");
			Add<CurrencyManager>(t, "CurrencyManager");
			Add<AchievementManager>(t, "AchievementManager");
			Add<AchievementTriggerManager>(t, "AchievementTriggerManager");
			// Takes the same AchievementPopup prefab that the Notifications panel later receives
			// as AchievementPrefab; here its GameObject is passed, there the component.
			Add<AchievementPopupManager>(t, "AchievementPopupManager").PopupAnimation = Prefabs.AchievementPopup.gameObject;
			Add<ColourManager>(t, "ColourManager");
			Add<CustomPropertiesHelper>(t, "CustomPropertiesHelper");
			PurchaseManager purchase = Add<PurchaseManager>(t, "PurchaseManager");
			Set(purchase, "YouTubePremotionLink", "https://www.youtube.com/");
			Set(purchase, "FaceBookPremotionLink", "https://www.facebook.com/");
			Add<ResultsManager>(t, "ResultsManager");
			Add<PhotonConnection>(t, "PhotonConnection");
			Add<PositionTracker>(t, "PositionTracker");
			Add<AdmobAdListener>(t, "AdmobAdListener");
			Add<MoreGamersListener>(t, "MoreGamersListener");
			SoundManager sound = Add<SoundManager>(t, "SoundManager");
			// Each entry's name matches its clip's name, so looking a sound up by either string
			// gives the same result.
			sound.sounds = new SoundManager.SoundAsset[]
			{
				new SoundManager.SoundAsset { name = "CoinSound", sound = new AudioClip { name = "CoinSound", length = 0.5f } },
				new SoundManager.SoundAsset { name = "PinballPing", sound = new AudioClip { name = "PinballPing", length = 0.3f } },
				new SoundManager.SoundAsset { name = "FlagBeep", sound = new AudioClip { name = "FlagBeep", length = 0.3f } },
			};
			// Runs after the explicit values have been written, so those fields already hold their
			// values when Fill wires the rest of GameManagers.
			Fill(root);
		}

		/// SinglePlayerManager with its seven modes on the one object the pieces find by name.
		static void BuildSinglePlayer()
		{
			GameObject root = new GameObject("SinglePlayerManager");
			SinglePlayerManager spm = root.AddComponent<SinglePlayerManager>();
			// All seven solo modes sit as components on the single SinglePlayerManager object,
			// each also kept in its own typed field of spm.
			spm.coinMode = Solo<SoloCoinMode>(root, "Coins", "Collect the coins scattered over the city before the time runs out.");
			spm.survivalMode = Solo<SurvivalMode>(root, "Survival", "Stay on your wheels as long as you can.");
			spm.pinballMode = Solo<PinballMode>(root, "Pinball", "Hit the bumpers for points; three balls.");
			spm.flagMode = Solo<SoloFlagMode>(root, "Flag Run", "Drive through as many flags as you can.");
			spm.freeRoamMode = Solo<SoloFreeRoam>(root, "Free Roam", "Drive around the city as you like.");
			spm.bowlingMode = Solo<SoloBowlingMode>(root, "Bowling", "Knock down the pins; each pin adds time.");
			spm.shootingRangeMode = Solo<ShootingRangeMode>(root, "Shooting Range", "Shoot the targets with the tank.");
			// Each coin type gets its own prefab, built with the matching CoinType, so bronze,
			// silver and gold pickups are separate templates.
			Set(spm.coinMode, "bronzeCoin", Prefabs.SoloCoin("SoloBronzeCoin", CoinType.Bronze));
			Set(spm.coinMode, "silverCoin", Prefabs.SoloCoin("SoloSilverCoin", CoinType.Silver));
			Set(spm.coinMode, "goldCoin", Prefabs.SoloCoin("SoloGoldCoin", CoinType.Gold));
			Set(spm.flagMode, "_flagPrefab", Prefabs.SoloFlag);
			Set(spm.shootingRangeMode, "_targetPrefab", Prefabs.ShootingTargets);
			spm.singlePlayerScoreBoard = Child(root.transform, "ScoreBoard", false).AddComponent<SinglePlayerScoreBoard>();   // never shown
			// getMode falls back to preset 3, the free roam one.
			spm.modePresets = new SinglePlayerManager.ModePreset[]
			{
				Preset(SoloGameMode.CoinMode, Vehicles.Sedan, true),
				Preset(SoloGameMode.SurvivalMode, Vehicles.Sedan, true),
				Preset(SoloGameMode.PinballMode, Vehicles.Sedan, false),
				Preset(SoloGameMode.FreeRoam, Vehicles.Sedan, true),
				Preset(SoloGameMode.FlagMode, Vehicles.Sedan, true),
				Preset(SoloGameMode.Bowling, Vehicles.Sedan, true),
				Preset(SoloGameMode.ShootingRange, Vehicles.Tank, false),
			};
			Fill(root);
		}

		/// <summary>
		/// The constraint is only MonoBehaviour, with no shared mode base, so ModeName and
		/// Description are written by name through Set rather than as typed fields the way Mode
		/// does it.
		/// </summary>
		static T Solo<T>(GameObject on, string name, string description) where T : MonoBehaviour
		{
			T mode = on.AddComponent<T>();
			Set(mode, "ModeName", name);
			Set(mode, "Description", description);
			return mode;
		}

		/// <summary>
		/// Every preset is tied to CityMap, the one map level registered. The array index is the
		/// preset number, so index 3 is the free-roam preset, the fallback the comment above names.
		/// </summary>
		static SinglePlayerManager.ModePreset Preset(SoloGameMode mode, Vehicles vehicle, bool usePlayer)
		{
			return new SinglePlayerManager.ModePreset { usesMap = MapSelection.CityMap, mode = mode, UsedVehicle = vehicle, usePlayer = usePlayer };
		}

		/// The menus: MainUIControler and every panel it owns, kept across loads by MainUIControler.
		static void BuildUI()
		{
			GameObject root = new GameObject("UI Root");
			MainUIControler ui = root.AddComponent<MainUIControler>();
			Transform t = root.transform;
			Set(ui, "buttonColours", new Color[] { Color.gray, Color.white, Color.green });   // unowned, owned, equipped

			LobbyControler lobby = Add<LobbyControler>(t, "Lobby");
			SinglePlayerUI single = Add<SinglePlayerUI>(t, "SinglePlayer");
			GarageControler garage = Add<GarageControler>(t, "Garage");
			ShopControler shop = Add<ShopControler>(t, "Shop");
			OptionsMenu options = Add<OptionsMenu>(t, "Options");
			AchievementMenu achievements = Add<AchievementMenu>(t, "Achievements");
			InGameUI game = Add<InGameUI>(t, "InGameUI");
			ResultsScreen results = Add<ResultsScreen>(t, "Results");
			NotificationPannel notes = Add<NotificationPannel>(t, "Notifications");
			// Each panel is handed to MainUIControler under its field name before Fill(root), so
			// Fill finds these fields already set.
			Set(ui, "Lobby", lobby); Set(ui, "Single", single); Set(ui, "Garage", garage); Set(ui, "Shop", shop);
			Set(ui, "Options", options); Set(ui, "Achievement", achievements); Set(ui, "GameUI", game);
			Set(ui, "Results", results); Set(ui, "Notifications", notes);
			// ResultsScreen keeps its own reference to the InGameUI instead of going through
			// MainUIControler.
			Set(results, "GameUI", game);
			GameObject uiCamera = Child(t, "Camera");
			uiCamera.AddComponent<Camera>().orthographic = true;
			uiCamera.AddComponent<UICamera>();

			// templates the panels clone
			Set(lobby, "ServerButtonPrfab", Prefabs.ServerButton);
			Set(garage, "IconPrefab", Prefabs.GarageIcon);
			Set(garage, "icons", Prefabs.VehicleIcons);
			Set(shop, "RowPrefab", Prefabs.ShopRow);
			Set(achievements, "RowPrefab", Prefabs.AchievementRow);
			Set(notes, "AchievementPrefab", Prefabs.AchievementPopup);

			NotificationPannel_Parts(notes);
			OptionsParts(options);
			// For each part this makes a label named part + "Lable" and a fade-out tween named
			// part + "Tween". For example "Bonus" sets BonusLable and a BonusTween running alpha
			// from 1 to 0.
			foreach (string part in new string[] { "CountDown", "Bonus", "AirTime", "Joined", "TimeBonus" }) Faded(game, part + "Lable", part + "Tween");
			Fill(root);
			// The Under, At and Get calls from here on read children and fields that Fill(root)
			// created, such as RoomGrid, so they have to come after it.
			Under(ui, "LevelAndCreddits", "XpSliders");
			Under(lobby, "LandingPanel", "LandingConectedButtons", "LandingConectedIcon", "LandingFailedIcon", "LandingConectingLabel");
			Under(lobby, "ServerPanel", "RoomGrid", "ModeGrid", "ModeIcon", "ModeName", "ModeDiscrption", "ModeStats", "ListButton", "View");
			// Fill made a separate RoomButtonParent object. DestroyImmediate removes it in this
			// same call, and the field then points at the RoomGrid's object, so room buttons go
			// straight into the grid.
			UnityEngine.Object.DestroyImmediate(Get<GameObject>(lobby, "RoomButtonParent"));
			Set(lobby, "RoomButtonParent", Get<UIGrid>(lobby, "RoomGrid").gameObject);
			Under(garage, "GaragePanel", "Grid", "View");
			Under(game, "ScoreMenuWidget", "ScoreMenuTitleLable", "ScoreMenuPosLable", "ScoreMenuPLayersLable", "ScoreMenuSocreLable");
			Transform pause = At(game, "PauseMenuWidget");   // its buttons: InGameUI.CloseScoreMenu, GameUIControlScript.Restart, InGameUI.OpenQuit
			// Each pause button gets a label whose text is its own name, such as "Resume".
			foreach (string button in new string[] { "Resume", "Restart", "Quit" }) Label(pause, button, button);
			Notification popup = Get<Notification>(notes, "NotificationObject");
			Under(popup, "LeftButton", "LeftButtonLabel");
			Under(popup, "RightButton", "RightButtonLabel");
			Under(popup, "FullButton", "FullButtonLabel");
			Transform quit = At(notes, "QuitMenu");
			Label(quit, "Text", "Are you sure you want to quit?");
			Label(quit, "Yes", "Yes");
			Label(quit, "No", "No");

			// the credit and level bar
			Transform bar = At(ui, "LevelAndCreddits");
			// These fields take arrays, so each one gets a one-element array holding the single
			// label under the bar.
			Set(ui, "CredditLabels", new UILabel[] { Label(bar, "Credits") });
			Set(ui, "PlayerNameAndLevelLables", new UILabel[] { Label(bar, "NameAndLevel") });
			// The two corner transforms go in BottomRight then TopLeft order. The garage and the
			// customise panel add a third, CamPos, after these two.
			Set(ui, "Base3DCamVeiws", new Transform[] { Child(t, "BottomRight").transform, Child(t, "TopLeft").transform });

			// landing: connection state and version
			Transform landing = At(lobby, "LandingPanel");
			Set(lobby, "ConectionStatusLevels", new UILabel[] { Get<UILabel>(lobby, "LandingConectingLabel") });
			Set(lobby, "ServerLabels", new UILabel[] { Label(landing, "Version") });
			// GooglePlayManager is added after Fill(root) has already run, so its object needs a
			// Fill of its own, which comes on the next line.
			At(lobby, "GooglePlay").gameObject.AddComponent<GooglePlayManager>();
			Fill(At(lobby, "GooglePlay").gameObject);
			GameObject banner = Child(landing, "MoreGamesBanner");
			banner.AddComponent<UITexture>();
			banner.AddComponent<MGAd>();
			WebShop store = Child(landing, "WebShop").AddComponent<WebShop>();   // the store-page buttons
			store.AndroidLink = "https://play.google.com/store/apps/details?id=com.examplestudio.StuntSimulator";
			store.AmazonLink = "amzn://apps/android?p=com.examplestudio.StuntSimulator";

			Set(garage, "Camerapos", new Transform[] { Child(garage.transform, "CamBottomRight").transform, Child(garage.transform, "CamTopLeft").transform, Child(garage.transform, "CamPos").transform });
			// The customise panel comes from a field Fill set on the garage, which is why this
			// runs after Fill(root).
			CustomiseParts(Get<CustomiseMenuControler>(garage, "CustomisePanel"));
			// Seven labels, ModeButton0 to ModeButton6, one for each solo mode added in
			// BuildSinglePlayer.
			Set(single, "ModeButtonLabels", Many<UILabel>(single.transform, "ModeButton", 7));
			ScorePopup[] popups = Many<ScorePopup>(game.transform, "ScorePopup", 3);
			// Each score popup gets a child label named Text as its labelText before the whole
			// array is handed to InGameUI.
			foreach (ScorePopup p in popups) { p.labelText = Label(p.transform, "Text"); }
			Set(game, "ScorePopupArray", popups);

			// These two are built after Fill(root) and never call Fill, so their fields hold only
			// the values written in FirstTime and Updates.
			FirstTime(t, notes);
			Updates(t);
		}

		static void NotificationPannel_Parts(NotificationPannel notes)
		{
			UISprite dimmer = Add<UISprite>(notes.transform, "Dimmer");
			// The dimmer carries a 2D collider alongside its sprite.
			dimmer.gameObject.AddComponent<Collider2D>();
			notes.Dimmer = dimmer;
			Notification popup = Add<Notification>(notes.transform, "Popup");
			// The popup starts inactive and stays hidden until something activates it.
			popup.gameObject.SetActive(false);
			Set(popup, "CoinObject", Prefabs.Coin3D);
			Set(notes, "NotificationObject", popup);
		}

		/// The options and FAQ pages fade into each other; the name badge shows for a moment.
		static void OptionsParts(OptionsMenu options)
		{
			Transform t = options.transform;
			UIWidget page = Add<UIWidget>(t, "OptionsWidget");
			UIWidget faq = Add<UIWidget>(t, "FaqWidget");
			Label(faq.transform, "Text", "FAQ: earn credits in every mode and spend them in the garage on cars, paint and upgrades.");
			Set(options, "OptionsWidget", page);
			Set(options, "FaqWidget", faq);
			// The options page fades from 1 to 0 and the FAQ page from 0 to 1, so playing both
			// tweens together crossfades between the pages.
			Set(options, "OptionsTween", Fade(page.gameObject, 1, 0));
			Set(options, "FaqTween", Fade(faq.gameObject, 0, 1));
			foreach (string f in new string[] { "GraphicsLabel", "ParticlesLabel", "SoundLabel", "PushLabel" }) Set(options, f, Label(page.transform, f));
			UIInput name = Add<UIInput>(page.transform, "NameLabel");
			name.label = Label(name.transform, "Text");
			Set(options, "NameLabel", name);
			UILabel badge = Label(page.transform, "InvalidLable");
			Set(options, "InvalidLable", badge);
			// The Invalid tween fades the badge in from 0 to 1, and the badge itself starts
			// inactive.
			Set(options, "Invalid", Fade(badge.gameObject, 0, 1));
			badge.gameObject.SetActive(false);
		}

		/// <summary>
		/// In NGUI a tween plays while it is enabled, so disabling it here stops every fade from
		/// running at start until the owning script turns it on.
		/// </summary>
		static TweenAlpha Fade(GameObject on, float from, float to)
		{
			TweenAlpha a = on.AddComponent<TweenAlpha>();
			a.from = from;
			a.to = to;
			a.enabled = false;
			return a;
		}

		/// A label that its tween fades out.
		static void Faded(MonoBehaviour owner, string label, string tween)
		{
			UILabel l = Label(owner.transform, label);
			Set(owner, label, l);
			Set(owner, tween, Fade(l.gameObject, 1, 0));
		}

		static void CustomiseParts(CustomiseMenuControler custom)
		{
			Set(custom, "PatternPrefab", Prefabs.PatternIcon);
			// This Fill creates PaintArea and Upgrade, which the At calls below read. Those areas
			// get their own Fill after their children are added.
			Fill(custom.gameObject);
			Transform t = custom.transform;
			Set(custom, "Camerapos", new Transform[] { Child(t, "CamBottomRight").transform, Child(t, "CamTopLeft").transform, Child(t, "CamPos").transform });
			Transform paintArea = At(custom, "PaintArea");
			PaintScript[] paints = Many<PaintScript>(paintArea, "Paint", 3);
			// Paint types follow index order: Paint0 is basic, Paint1 silver, Paint2 gold.
			paints[0].type = PaintType.basic; paints[1].type = PaintType.silver; paints[2].type = PaintType.gold;
			Transform upgradeArea = At(custom, "Upgrade");
			UpgradeButtons[] upgrades = Many<UpgradeButtons>(upgradeArea, "Upgrade", 4);
			for (int i = 0; i < upgrades.Length; i++)
			{
				// The index becomes the upgrade type, so Upgrade0 to Upgrade3 hold UpgradeType
				// values 0 to 3. Each then gets five level buttons, Level0 to Level4.
				Set(upgrades[i], "Type", (UpgradeType)i);
				Set(upgrades[i], "upgradeLevel", Many<UIButton>(upgrades[i].transform, "Level", 5));
			}
			Set(custom, "Paints", paints);
			Set(custom, "Upgrades", upgrades);
			Fill(paintArea.gameObject);
			Fill(upgradeArea.gameObject);
			// Runs after Fill(paintArea), which is what creates the SetButton and EquipButton each
			// paint reads.
			foreach (PaintScript paint in paints) Under(paint, "SetButton", "EquipButton");
			Under(custom, "patternUI", "buyButton", "buyPrice", "camoName");
		}

		/// The first-login name panel (shown only on the first start).
		static void FirstTime(Transform parent, NotificationPannel notes)
		{
			GameObject g = Child(parent, "FirstTimeMenu");
			FirstTimeMenu first = g.AddComponent<FirstTimeMenu>();
			GameObject panel = Child(g.transform, "Panel", false);
			Label(panel.transform, "Title", "Enter your name");
			UIInput input = Add<UIInput>(panel.transform, "PlayerName");
			input.label = Label(input.transform, "Text");
			Set(first, "pannel", panel);
			Set(first, "PlayerName", input);
			Set(first, "Note", notes);
		}

		/// The what's-new popup: two pages.
		static void Updates(Transform parent)
		{
			GameObject g = Child(parent, "UpdatesPopup");
			UpdatesPopup updates = g.AddComponent<UpdatesPopup>();
			updates.UpdatePage = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				updates.UpdatePage[i] = Child(g.transform, "Page" + i, false);
				// Page numbers shown are one-based: i = 0 gives "page 1 of 2" and i = 1 gives
				// "page 2 of 2".
				Label(updates.UpdatePage[i].transform, "Text", "What's new, page " + (i + 1) + " of 2");
			}
			updates.PumpkinMobile = Child(g.transform, "PumpkinMobile");
			updates.PumpkinWeb = Child(g.transform, "PumpkinWeb", false);
		}
	}
}
