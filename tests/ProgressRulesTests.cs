/*
 * Checks the player's progress rules through the save handler: which premium skins a car owns, how
 * experience raises the level, and how the login streak pays the daily bonus. Each test builds a
 * fresh save handler and then only the scene objects its rule touches, using the base class's
 * wiring helpers.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's progress: premium skins, experience levels and the daily login bonus.
/// </summary>
public class ProgressRulesTests : TestWorld
{
	[Theory]
	[InlineData("Monster Truck", "Gold Flames", true)]
	[InlineData("monstertruck", "goldflames", true)]
	[InlineData("Monster Truck", "Tiger", false)]
	[InlineData("Monster Truck", "Zebra", false)]
	[InlineData("Sedan", "Gold Flames", false)]
	[InlineData("Bus", "Gold Flames", false)]
	public void APremiumSkinIsOwnedOnlyWhereThatCarBoughtIt(string car, string pattern, bool owned)
	{
		SaveGameHandler handler = NewHandler();
		// Only MonsterTruck has a bought skin, and Tiger is listed without being bought. The
		// expected results show that names match regardless of case or spaces, and that a listed
		// skin is not owned unless bought.
		handler.SetCar(new CarInfo { name = "MonsterTruck", paintBought = new[] {
			new Owned { name = "Gold Flames", bought = true }, new Owned { name = "Tiger" } } });
		handler.SetCar(new CarInfo { name = "Sedan" });

		Assert.Equal(owned, handler.OwnPremiumSkins(car, pattern));
	}

	/// <summary>
	/// Each level needs 25 + 5 × level XP. For 20 + 62 = 82, level 1 takes 25 and level 2 takes 30,
	/// leaving 27. Level 100 is the cap.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 24, 0, 24)]
	[InlineData(0, 0, 25, 1, 0)]
	[InlineData(0, 20, 62, 2, 27)]
	[InlineData(99, 0, 100000, 100, 0)]
	public void ExperienceRaisesTheLevelAndTheMenuShowsIt(int level, int xp, int gain, int newLevel, int newXP)
	{
		SaveGameHandler handler = NewHandler();
		handler.SetPlayerName("Ace");
		handler.SetPlayerLevel(level, xp);
		CustomPropertiesHelper props = new GameObject("CustomProperties").AddComponent<CustomPropertiesHelper>();
		props.playerLevel = level;
		MainUIControler ui = new GameObject("UI").AddComponent<MainUIControler>();
		ui.enabled = false;
		Wire(ui, "XpSliders");
		UILabel label = new GameObject("NameAndLevel").AddComponent<UILabel>();
		Set(ui, "PlayerNameAndLevelLables", new[] { label });

		PlayerLevel.Instance.GiveEXP(gain);

		Assert.Equal(newLevel, handler.GetPlayerLevel());
		Assert.Equal(newXP, handler.GetPlayerXP());
		Assert.Equal(newLevel, props.playerLevel);
		Assert.Equal("Ace [LV" + newLevel + "]", label.text);
		// At the cap the slider is full; otherwise it shows the XP over the next level's need, for
		// example 27 / 35.
		Assert.Equal(newLevel == 100 ? 1f : newXP / (25f + newLevel * 5), Get<UISlider>(ui, "XpSliders").value, 4);
	}

	/// <summary>
	/// A login one day after the last raises the streak and pays 10 credits per streak day. After
	/// day 5, after a gap or with no saved date, the streak restarts at 1. A second login on the
	/// same day pays nothing.
	/// </summary>
	[Theory]
	[InlineData(null, 0, 1, 10)]
	[InlineData(-1, 2, 3, 30)]
	[InlineData(-1, 4, 5, 50)]
	[InlineData(-1, 5, 1, 10)]
	[InlineData(-2, 3, 1, 10)]
	[InlineData(0, 3, 3, 0)]
	public void TheDailyBonusFollowsTheLoginStreak(int? lastLoginDaysAgo, int streak, int newStreak, int credits)
	{
		SaveGameHandler handler = NewHandler();
		SaveGame save = SaveOf(handler);
		if (lastLoginDaysAgo.HasValue)
			save._lastLoginDate = DateTime.Now.AddDays(lastLoginDaysAgo.Value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		save._loginCombo = streak;
		new GameObject("Currency").AddComponent<CurrencyManager>();
		MainUIControler ui = new GameObject("UI").AddComponent<MainUIControler>();
		ui.enabled = false;
		Wire(ui, "Notifications");
		NotificationPannel panel = Get<NotificationPannel>(ui, "Notifications");
		Wire(panel, "Dimmer", "NoteCam", "NotificationObject");
		Notification popup = Get<Notification>(panel, "NotificationObject");
		Wire(popup);
		// The popup starts hidden, so its active state shows whether the bonus opened it.
		popup.gameObject.SetActive(false);

		Engine.Run(0.1f);

		Assert.Equal(newStreak, save._loginCombo);
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), save._lastLoginDate);
		Assert.Equal(credits, (int)CurrencyManager.Instance.CheckBalance());
		Assert.Equal(credits > 0, popup.gameObject.activeSelf);
		if (credits > 0)
			Assert.Contains("Reward: " + credits + " cr", Get<UILabel>(popup, "MainBody").text);
		Assert.DoesNotContain("Exception:", Log);
	}
}
