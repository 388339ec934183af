using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host.Program;

/// <summary>
/// Jobs 23-28 (achievements, level, Google Play, ads, push notes, daily bonus) through the host's
/// scenes, and the rules they rest on.
/// </summary>
public class ProgressJobsTests : TestWorld
{
	static string Shown { get { return Screen().Replace("\r", ""); } }

	/// Job 23: driving into the ocean's zone in an online room pays the reward once, plays the popup
	/// and the achievements menu lists it unlocked.
	[Fact]
	public void TheOceanZoneUnlocksItsAchievementOnce()
	{
		Boot();
		Run("call NotificationPannel.Close");
		Run("call MainUIControler.GoToLobby");
		Run("call LobbyControler.QuickPlay");
		Run("wait 2");
		int credits = Credits;

		Run("touch frontcol Ocean");
		Run("wait 1");
		Assert.Contains("  Help! I'm drowning!\n  Fall into the ocean in any map.\n  10 | cr\n", Shown);
		Run("touch frontcol Ocean");
		Assert.Equal(credits + 10, Credits);
		Assert.True(SaveGameHandler.instance.GetAchievement("Help! I'm drowning!").unlocked);

		Run("wait 12");
		Assert.Null(Object.FindObjectOfType<AchievementPopupAnimation>());
		Run("call GameUIControlScript.ClickedQuit");
		Run("call MainUIControler.GoToAchievement");
		Assert.Contains("Help! I'm drowning! | Fall into the ocean in any map. | Unlocked", Shown);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 24: experience (the F6 key gives 1000) raises the level on the menu; it is kept.
	[Fact]
	public void ExperienceRaisesTheLevelOnTheMenuAndIsKept()
	{
		Boot();
		Run("key F6");
		Assert.Contains("Guest [LV16]", Shown);
		Run("key F6");
		Assert.Contains("Guest [LV24]", Shown);

		Boot();
		Assert.Contains("Guest [LV24]", Shown);
		Assert.Equal(20, SaveGameHandler.instance.GetPlayerXP());
		Assert.Equal(24, SaveGameHandler.instance.GetAchievement("Level 30").progress);
		Assert.Equal(10 + 10 + 20, Credits);   // daily bonus, "Level 10" and "Level 20"
	}

	/// Job 25: signing in shows the player; achievements and scores reach the service from then on:
	/// a coin match won against Bob puts the win count on its leaderboard.
	[Fact]
	public void SigningInShowsThePlayerAndItsLeaderboard()
	{
		Boot();
		Run("call GooglePlayManager.ShowLeaderboard YOUR_COIN_WINS_LEADERBOARD_ID");
		Assert.DoesNotContain("PlayGames: leaderboard", Log);

		Run("call GooglePlayManager.LoginGooglePlay");
		Run("wait 0.1");
		Assert.Contains("Logged in as Local Player", Shown);
		Assert.Contains("Local Player [LV0]", Shown);
		Run("key F6");
		Do("call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.QuickPlay", "wait 3", "join Bob");
		RandomMatchmaker.Instance.gameMode.modeTimer = 20;
		Do("wait 15.5", "touch PhotonSedan(Clone)/Colliders/frontcol GoldCoin(Clone)", "wait 17", "call GameUIControlScript.ClickedQuit",
			"call GooglePlayManager.ShowLeaderboard YOUR_COIN_WINS_LEADERBOARD_ID");

		Assert.Contains("Social: achievement GOOGLE_PLAY_ACHIEVEMENT_ID_01 progress 100", Log);
		Assert.Contains("PlayGames: leaderboard YOUR_COIN_WINS_LEADERBOARD_ID: Local Player 1", Log);
	}

	/// Job 26: the landing has a banner; leaving a game in the free build shows an interstitial.
	[Fact]
	public void LeavingASoloGameShowsAnInterstitial()
	{
		Boot();
		Assert.NotNull(Object.FindObjectOfType<MGAd>().GetComponent<UITexture>().mainTexture);
		Run("call MGAd.Adclicked");
		Assert.Contains("[Application] OpenURL", Log);

		Run("call MainUIControler.GoToSinglePlayer");
		Run("call SinglePlayerUI.SelectMode FreeRoam");
		Run("call SinglePlayerUI.Play");
		Run("wait 1");
		Run("call GameUIControlScript.ClickedQuit");
		Assert.Contains("AdMob: showing an interstitial", Log);
		Assert.Equal(MenuState.Single, MainUIControler.Instance.GetState());
	}

	/// Job 27: a push note shows its text; a "Credits" amount in its data is paid and shown, one
	/// that is not a number is not.
	[Theory]
	[InlineData("push \"Race tonight!\"", "", 0)]
	[InlineData("push \"A gift for you\" 50", "  50\n", 50)]
	[InlineData("push \"A gift for you\" lots", "", 0)]
	public void APushNoteShowsItsTextAndPaysItsCredits(string push, string amount, int paid)
	{
		Boot();
		Run("call NotificationPannel.Close");
		int credits = Credits;

		Run(push);

		string text = push.Split('"')[1];
		Assert.Contains("  Notification\n  " + text + "\n" + amount + "  Close\n", Shown);
		Assert.Equal(credits + paid, Credits);
	}

	/// Job 28: the first start of a day pays the bonus with its popup; another start that day does not.
	[Fact]
	public void OnlyTheFirstStartOfADayPaysTheBonus()
	{
		Boot();
		Assert.Contains("  Daily Login Bonus\n  Day 1 Reward: 10 cr\n  Come back tomorrow for 20 credits!\n", Shown);
		Assert.Equal(10, Credits);

		Boot();
		Assert.DoesNotContain("Daily Login Bonus", Shown);
		Assert.Equal(10, Credits);
	}

	/// Statistic achievements take their saved score as progress, kept in the save; reaching the
	/// target unlocks with the reward and clamps the progress; a score reaches every tier at once
	/// (5 coin wins also unlock "Pocket Money").
	[Theory]
	[InlineData("CoinWins", 5, "Bank Job Newbie", false, 5, 20)]
	[InlineData("CoinBest", 60, "Scrooge", true, 50, 20)]
	[InlineData("InfectionZombieTags", 200, "Zombie School Graduate", true, 200, 45)]
	[InlineData("EnduranceBest", 19, "I Can Race All Night", false, 19, 10)]
	public void StatisticAchievementsFollowTheirSavedScore(string key, int score, string name, bool unlocked, int progress, int credits)
	{
		Boot();
		SaveGameHandler.instance.SetScore(key, score);
		AchievementManager.Instance.CheckAllProgress();
		SaveGameHandler.instance.SaveLocal();

		Boot();
		Achievements saved = SaveGameHandler.instance.GetAchievement(name);
		Assert.Equal(unlocked, saved.unlocked);
		Assert.Equal(progress, saved.progress);
		Assert.Equal(credits, Credits);
	}

	/// A trigger achievement pays once; a name no achievement has is logged and pays nothing.
	[Theory]
	[InlineData("Found A Wrench", 10)]
	[InlineData("Look Ma’, No Hands!", 0)]
	public void TriggersUnlockTheirAchievementOnlyOnce(string name, int reward)
	{
		Boot();
		int credits = Credits;

		AchievementTriggerManager.Instance.HitTrigger(name);
		AchievementTriggerManager.Instance.HitTrigger(name);

		Assert.Equal(credits + reward, Credits);
		Assert.Equal(reward == 0, Log.Contains("Error: Can't find achievement: " + name));
	}

	/// Achievements unlocked together play one popup after the other, then the popup and its camera go.
	[Fact]
	public void PopupsPlayInTurnThenClose()
	{
		Boot();
		Run("call NotificationPannel.Close");
		AchievementTriggerManager.Instance.HitTrigger("Tree Hugger");
		AchievementTriggerManager.Instance.HitTrigger("Wile.E Wall");
		List<string> titles = new List<string>();

		for (int i = 0; i < 1500 && Object.FindObjectOfType<AchievementPopupAnimation>(); i++)
		{
			string title = Get<UILabel>(Object.FindObjectOfType<AchievementPopupAnimation>(), "Title").text;
			if (titles.Count == 0 || titles[titles.Count - 1] != title)
				titles.Add(title);
			Engine.Step();
		}

		Assert.Equal(new[] { "Tree Hugger", "Wile.E Wall" }, titles);
		Assert.Null(Object.FindObjectOfType<AchievementPopupAnimation>());
		Assert.False(Get<Camera>(Object.FindObjectOfType<NotificationPannel>(), "NoteCam").gameObject.activeSelf);
	}

	/// Scores with a leaderboard post the stored total (a best only when beaten); others, or a
	/// player not signed in, post nothing.
	[Theory]
	[InlineData(true, "CoinWins", new[] { 1, 1, 1 }, false, "YOUR_COIN_WINS_LEADERBOARD_ID: Local Player 3")]
	[InlineData(true, "EnduranceBest", new[] { 7, 4 }, true, "YOUR_ENDURANCE_LEADERBOARD_ID: Local Player 7")]
	[InlineData(true, "InfectionZombieTags", new[] { 5 }, false, "YOUR_ZOMBIE_WINS_LEADERBOARD_ID: no scores")]
	[InlineData(false, "InfectionZombieWins", new[] { 5 }, false, "YOUR_ZOMBIE_WINS_LEADERBOARD_ID: no scores")]
	public void LeaderboardsGetTheStoredScore(bool signedIn, string key, int[] values, bool best, string board)
	{
		Boot();
		if (signedIn)
		{
			Run("call GooglePlayManager.LoginGooglePlay");
			Run("wait 0.1");
		}

		foreach (int value in values)
		{
			if (best)
				SaveGameHandler.instance.SetScore(key, value, true, true);
			else
				SaveGameHandler.instance.IncrementScore(key, value, true, true);
		}
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(board.Split(':')[0]);

		Assert.Contains("PlayGames: leaderboard " + board, Log);
	}

	/// The interstitial shows on leaving a game only in the free build, and only when asked for.
	[Theory]
	[InlineData(false, true, true)]
	[InlineData(true, true, false)]
	[InlineData(false, false, false)]
	public void OnlyTheFreeBuildShowsAnInterstitial(bool unlockedPremium, bool showAd, bool shown)
	{
		Boot();
		ControlScript.Instance.unlockedPremiumVersion = unlockedPremium;

		ControlScript.Instance.BacktoMenu(showAd);
		Engine.Step();

		Assert.Equal(shown, Log.Contains("AdMob: showing an interstitial"));
		Assert.False(PhotonController.Instance.ShowingAdvert);
	}
}
