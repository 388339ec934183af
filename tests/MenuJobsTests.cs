using UnityEngine;
using Xunit;
using static Host.Program;

/// <summary>
/// Jobs 1-9 (the menus) through the host's scenes, with the host's own commands.
/// </summary>
public class MenuJobsTests : TestWorld
{
	static MenuState State { get { return MainUIControler.Instance.GetState(); } }

	static bool PopupOpen { get { return Get<NotificationPannel>(MainUIControler.Instance, "Notifications").Open; } }

	/// Job 1 (the rest of it; HostTests checks the landing labels): first-run settings and the
	/// icon of the equipped vehicle, built once though Start asks twice.
	[Fact]
	public void BootSetsDefaultSettingsAndShowsTheEquippedVehicleIcon()
	{
		Boot();

		Assert.Equal(2, PlayerPrefs.GetInt("GraphicsLevel"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("Enabled", PlayerPrefs.GetString("Notifications"));
		Transform spawn = Get<Transform>(MainUIControler.Instance, "IconSpawn");
		Assert.Equal(1, spawn.childCount);
		Vehicles equipped = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetVehicleType;
		Assert.Equal(equipped, spawn.GetChild(0).GetComponent<UIVehicleicon>().getthisVehicle);
	}

	/// Job 2: the screens show or hide the credit bar; Escape steps back Customise, Garage, Lobby, Landing.
	[Fact]
	public void ScreensOpenAndEscapeStepsBackToLanding()
	{
		Boot();
		Run("call MainUIControler.CloseNote");
		Run("call MainUIControler.GoToSinglePlayer");
		Assert.DoesNotContain("Credits:", Screen());
		Run("call MainUIControler.GoToGarage");
		Run("call MainUIControler.GoToCustomise");
		Assert.Contains("Credits:", Screen());

		MenuState[] back = { MenuState.Garage, MenuState.Lobby, MenuState.Landing };
		foreach (MenuState expected in back)
		{
			Run("key Escape");
			Assert.Equal(expected, State);
		}
		Assert.Contains("Connected", Screen());
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Escape from the other menus goes to the lobby; from landing and single player it asks to quit.
	[Theory]
	[InlineData("GoToShop", MenuState.Lobby, false)]
	[InlineData("GoToOptions", MenuState.Lobby, false)]
	[InlineData("GoToAchievement", MenuState.Lobby, false)]
	[InlineData("GoToSinglePlayer", MenuState.Single, true)]
	[InlineData("GoToLanding", MenuState.Landing, true)]
	public void EscapeStepsBackPerScreen(string screen, MenuState expected, bool asksToQuit)
	{
		Boot();
		Run("call MainUIControler.CloseNote");
		Run("call MainUIControler." + screen);
		Run("key Escape");

		Assert.Equal(expected, State);
		Assert.Equal(asksToQuit, Screen().Contains("Are you sure you want to quit?"));
	}

	/// An open popup (the first day's login bonus) takes the Escape, and the screen stays.
	[Fact]
	public void EscapeClosesAnOpenPopupFirst()
	{
		Boot();
		Run("call MainUIControler.GoToGarage");
		Assert.True(PopupOpen);

		Run("key Escape");

		Assert.False(PopupOpen);
		Assert.Equal(MenuState.Garage, State);
	}

	/// Job 3: "No" closes the question and the game goes on; "Yes" quits.
	[Fact]
	public void QuitAsksForConfirmation()
	{
		Boot();
		Run("call MainUIControler.CloseNote");
		Run("key Escape");
		Run("call NotificationPannel.Close");
		Assert.DoesNotContain("Are you sure you want to quit?", Screen());
		Assert.DoesNotContain("[Application] Quit", Log);

		Run("key Escape");
		Run("call NotificationPannel.ActivateQuitEvent");

		Assert.Contains("[Application] Quit", Log);
		Assert.False(PopupOpen);
	}

	/// Job 4: each toggle flips its label and its saved setting.
	[Fact]
	public void OptionsTogglesFlipLabelsAndSettings()
	{
		Boot();
		Run("call MainUIControler.GoToOptions");
		string before = Screen();
		foreach (string toggle in new string[] { "SoundToggle", "NoteToggle", "ParticlesToggle" })
			Run("call OptionsMenu." + toggle);

		Assert.Contains("Sound Effects: | On", before);
		Assert.Contains("Push Notifications: | On", before);
		Assert.Contains("Particles: | On", before);
		string after = Screen();
		Assert.Contains("Sound Effects: | Off", after);
		Assert.Contains("Push Notifications: | Off", after);
		Assert.Contains("Particles: | Off", after);
		Assert.Equal(0, PlayerPrefs.GetInt("AudioLevel"));
		Assert.Equal("Disabled", PlayerPrefs.GetString("Notifications"));
		Assert.Equal(0, PlayerPrefs.GetInt("Particles"));
		Assert.Contains("OneSignal: tag Notifications = Disabled", Log);
	}

	/// The graphics level, read from the save at boot, cycles 0, 2, 0 and never shows 1.
	[Theory]
	[InlineData(0, "High", "Low")]
	[InlineData(2, "Low", "High")]
	public void GraphicsCyclesBetweenLowAndHigh(int saved, string first, string second)
	{
		PlayerPrefs.SetInt("GraphicsLevel", saved);
		Boot();
		Run("call MainUIControler.GoToOptions");

		Run("call OptionsMenu.ChangeGraphcs");
		Assert.Contains("Graphics Quality: " + first, Screen());
		Run("call OptionsMenu.ChangeGraphcs");
		Assert.Contains("Graphics Quality: " + second, Screen());
		Assert.Equal(saved, PlayerPrefs.GetInt("GraphicsLevel"));
	}

	/// Job 5: a new name is saved, shown with the level, and the SAVED badge goes after 3 s.
	[Fact]
	public void ChangedNameIsSavedAndShown()
	{
		Boot();
		Run("call MainUIControler.GoToOptions");
		Run("type NameLabel Ace");
		Run("call OptionsMenu.SaveName");
		Assert.Contains("[00FF00]SAVED[-]", Screen());

		Run("wait 3.1");
		Run("call MainUIControler.GoToLanding");

		Assert.DoesNotContain("SAVED", Screen());
		Assert.Contains("Ace [LV0]", Screen());
		Assert.Equal("Ace", SaveGameHandler.instance.GetPlayerName());
	}

	/// A name holding a banned word, in any case, is saved masked and marked invalid; an unchanged
	/// name (even an empty one) is marked saved.
	[Theory]
	[InlineData("BigShitter", "Big****ter", "[FF0000]INVALD | NAME[-]")]
	[InlineData("WHORE house", "***** house", "[FF0000]INVALD | NAME[-]")]
	[InlineData("", "", "[00FF00]SAVED[-]")]
	public void NameFilterMasksBannedWordsAndShowsTheBadge(string typed, string saved, string badge)
	{
		Boot();
		Run("call MainUIControler.GoToOptions");
		Run("type NameLabel \"" + typed + "\"");
		Run("call OptionsMenu.SaveName");

		Assert.Contains(badge, Screen());
		Assert.Equal(saved, SaveGameHandler.instance.GetPlayerName());
		Assert.Equal(saved, PhotonNetwork.playerName);
		Assert.Equal(saved, Get<UIInput>(Object.FindObjectOfType<OptionsMenu>(), "NameLabel").value);
	}

	/// Job 6: the FAQ page replaces the options and its button reads BACK; a second tap goes back.
	[Fact]
	public void FaqTogglesWithTheOptionsPage()
	{
		Boot();
		Run("call MainUIControler.GoToOptions");
		Run("call OptionsMenu.ToggleFaq");
		string faq = Screen();
		Run("call OptionsMenu.ToggleFaq");
		string options = Screen();

		Assert.Contains("FAQ: earn credits", faq);
		Assert.Contains("BACK", faq);
		Assert.DoesNotContain("Graphics Quality", faq);
		Assert.DoesNotContain("FAQ: earn credits", options);
		Assert.Contains("FAQ/HELP", options);
		Assert.Contains("Graphics Quality", options);
	}

	/// Job 7: the first start asks for a name (a banned word is masked) and later starts do not.
	[Fact]
	public void FirstStartAsksForTheNameOnce()
	{
		Boot();
		Assert.Contains("Enter your name", Screen());
		Run("call MainUIControler.CloseNote");
		Run("type PlayerName \"twat king\"");
		Run("call FirstTimeMenu.GotoMenu");
		Assert.DoesNotContain("Enter your name", Screen());
		Assert.Contains("**** king [LV0]", Screen());

		Boot();

		Assert.DoesNotContain("Enter your name", Screen());
		Assert.Contains("**** king [LV0]", Screen());
		Assert.Equal("**** king", PhotonNetwork.playerName);
	}

	/// Quick play from the name panel while offline: the name is kept, an error shows and the game reconnects.
	[Fact]
	public void FirstQuickPlayOfflineShowsTheErrorAndReconnects()
	{
		Boot();
		Run("call MainUIControler.CloseNote");
		PhotonNetwork.Disconnect();
		Run("type PlayerName Zed");
		Run("call FirstTimeMenu.GotoQuick");
		string screen = Screen();
		Run("wait 1");

		Assert.Contains("Attempting to reconnect", screen);
		Assert.Equal(MenuState.Landing, State);
		Assert.Equal("Zed", SaveGameHandler.instance.GetPlayerName());
		Assert.True(PhotonNetwork.connected);
	}

	/// Job 8: the what's-new pages wrap both ways and the popup closes; nothing reads the saved
	/// "UpdatesPopup" version, so it shows again at the next start.
	[Fact]
	public void UpdatesPopupPagesWrapAndCloses()
	{
		Boot();
		Assert.Contains("What's new, page 1 of 2", Screen());
		Run("call UpdatesPopup.NextPage");
		Assert.Contains("What's new, page 2 of 2", Screen());
		Run("call UpdatesPopup.NextPage");
		Assert.Contains("What's new, page 1 of 2", Screen());
		Run("call UpdatesPopup.PrevPage");
		Assert.Contains("What's new, page 2 of 2", Screen());
		Run("call UpdatesPopup.ClosePopup");
		Assert.DoesNotContain("What's new", Screen());

		Boot();

		Assert.Contains("What's new, page 1 of 2", Screen());
		Assert.Equal("1.0", PlayerPrefs.GetString("UpdatesPopup"));
	}

	/// Job 9: the more-games button, the banner and the store button open their pages.
	[Fact]
	public void LinksOpenTheirPages()
	{
		Boot();
		Run("send ControlScript MoreGamesMainMenu");
		Run("call MGAd.Adclicked");
		Run("call WebShop.OpenAndroidLink");

		Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", Log);
		Assert.Contains("Analytics: event More Games / ButtonClicked / Main Menu", Log);
		Assert.Contains("[Application] OpenURL about:blank", Log);
		Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=", Log);
	}

	/// The house-ad button opens the ad's link (and counts the click) once one is set, else the more-games page.
	[Theory]
	[InlineData("default", "https://play.google.com/store/apps/developer?id=ExampleStudio", false)]
	[InlineData("https://ads.example/car", "https://ads.example/car", true)]
	public void HouseAdOpensItsLinkOrMoreGames(string adURL, string opened, bool counted)
	{
		Boot();
		ControlScript.Instance.adURL = adURL;
		Run("send ControlScript IASMainMenu");

		Assert.Contains("[Application] OpenURL " + opened, Log);
		Assert.Equal(counted, Log.Contains("Internal Advertisements"));
	}
}
