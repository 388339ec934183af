using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 29-33 through the host's scenes: picking and starting a single-player mode, the coin hunt,
/// the flag run, pinball and bowling; then the rules they rest on (scoring, timer, reward, reset).
/// A clean save starts with the 10 credits of the daily bonus.
/// </summary>
public class SoloModesTests : TestWorld
{
	const string Car = "PhotonSedan(Clone)", Ball = "\"Car Small(Clone)\"", Gate = "Bowling/BowlingGate(Clone)/BowlingGate(Clone)";

	/// Boots the host and starts a mode from the single-player menu, as a player taps it.
	static void Play(SoloGameMode mode)
	{
		Boot();
		Do("call MainUIControler.GoToSinglePlayer", "call SinglePlayerUI.SelectMode " + mode, "call SinglePlayerUI.Play", "wait 1");
	}

	static MenuState State { get { return MainUIControler.Instance.GetState(); } }

	static float Clock { get { return (float)typeof(SoloBowlingMode).GetField("_timeRemaining", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); } }

	/// The balance as the device keeps it.
	static string Saved { get { return File.ReadAllText(Path.Combine(Engine.DataFolder, "playerprefs.txt")); } }

	/// The physics engine's part in bowling: the pins end up lying, so a ray down their own axis no
	/// longer meets the lane.
	static void Knock(int pins)
	{
		for (int i = 0; i < pins; i++)
			Do("call Pin" + i + " UnityEngine.Transform.Rotate 180 0 0");
	}

	// ---------------------------------------------------------------- the jobs

	/// Job 29: the menu shows each mode's texts (a mode with no entry falls back to free roam's) and
	/// Play loads the city with the car at the start and the mode's HUD.
	[Fact]
	public void PickingAModeShowsItsTextsAndPlayStartsItInTheCity()
	{
		Boot();
		Do("call MainUIControler.GoToSinglePlayer", "call SinglePlayerUI.SelectMode TestMode");
		Assert.Contains("No mode avaliable", Log);
		Assert.Contains("Drive around the city as you like.", Screen());

		Do("call SinglePlayerUI.SelectMode Bowling");
		Assert.Contains("Knock down the pins; each pin adds time.", Screen());
		Do("call SinglePlayerUI.Play", "wait 1");

		Assert.Equal(Host.Scenes.City, Application.loadedLevel);
		Assert.Equal(MenuState.SinglePlayerIngame, State);
		Assert.Equal(SoloGameMode.Bowling, SinglePlayerManager.Instance.currentGameMode);
		Assert.Equal(new Vector3(0, 1, 0), SinglePlayerManager.Instance.vehicle.transform.position);
		Assert.Contains("Score: 0", Screen());
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 30: the car's front collider picks up gold, silver and bronze coins (its body does not);
	/// after 60 s the results show the coins and half of them are credited and kept.
	[Fact]
	public void CoinHuntCountsTheCoinsAndPaysHalfAtTheEnd()
	{
		Play(SoloGameMode.CoinMode);
		Do("wait 0.5", "touch frontcol SoloGoldCoin(Clone)", "touch frontcol SoloSilverCoin(Clone)",
			"touch frontcol SoloBronzeCoin(Clone)", "touch PhotonCollider SoloGoldCoin(Clone)");
		Assert.Contains("Coins: 6", Screen());

		Do("wait 60");
		Assert.Equal(MenuState.SinglePlayerResults, State);
		Assert.Contains("YOU GOT 6 COINS.", Screen());
		Assert.Equal(13, Credits);
		Assert.Contains("Unibill.currency.Credits\t13", Saved);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 31: driving through the flag counts it and adds 20 s (a flag point alone is no flag); the
	/// HUD shows flags and time, and the end pays a credit a flag.
	[Fact]
	public void FlagRunCountsFlagsAddsTimeAndPaysAFlagACredit()
	{
		Play(SoloGameMode.FlagMode);
		Do("touch frontcol SoloFlag(Clone)", "touch frontcol SoloFlag(Clone)", "touch frontcol FlagPoint0");
		string hud = Screen();
		Assert.Contains("Flags: 2", hud);
		Assert.Contains("02\t\t:08", hud);

		Do("wait 129");
		Assert.Equal(MenuState.SinglePlayerResults, State);
		Assert.Contains("YOU GOT 2 FLAGS.", Screen());
		Assert.Equal(12, Credits);
		Assert.Contains("Unibill.currency.Credits\t12", Saved);
	}

	/// Job 32: bumpers score (one bumper twice within its cooldown counts once), each drain uses a
	/// try, the fourth ends the game with a credit per 100 points, and a later drain pays nothing.
	[Fact]
	public void PinballScoresBumpersUntilTheLastBallDrains()
	{
		Play(SoloGameMode.PinballMode);
		Assert.Contains("Tries left: 3", Screen());
		Do("hit " + Ball + " Bumper", "hit " + Ball + " Bumper", "hit " + Ball + " Bumper#2", "hit " + Ball + " Bumper#3",
			"hit " + Ball + " Bumper#4", "touch " + Ball + " Resetter");
		Assert.Contains("Tries left: 2", Screen());
		Assert.Contains("Score: 100", Screen());

		Do("touch " + Ball + " Resetter", "touch " + Ball + " Resetter", "touch " + Ball + " Resetter");
		Assert.Equal(MenuState.SinglePlayerResults, State);
		Assert.Contains("YOU GOT 100 POINTS.", Screen());
		Assert.Equal(11, Credits);
		Do("touch " + Ball + " Resetter");
		Assert.Equal(11, Credits);
		Assert.Contains("Unibill.currency.Credits\t11", Saved);
	}

	/// Job 33: the car reaches the rack and all ten pins fall: a strike, ten points and ten seconds;
	/// the end pays a credit per ten points.
	[Fact]
	public void BowlingStrikeScoresTenAndPaysACredit()
	{
		Play(SoloGameMode.Bowling);
		Do("call GameUIControlScript.AccelratorDown", "touch " + Car + " PinZone", "hit " + Car + " Pin0");
		Knock(10);
		Do("wait 4");
		string hud = Screen();
		Assert.Contains("STRIKE!", hud);
		Assert.Contains("Score: 10", hud);

		// The car passes the first two gates: their sections go back to the pools and new ones
		// are laid, so the track holds each active piece once.
		Do("send " + Gate + " OnTriggerExit", "wait 1.5", "send " + Gate + "#2 OnTriggerExit", "wait 1.5");
		List<GameObject> track = Get<List<GameObject>>(Object.FindObjectOfType<BowlingController>(), "_activeObjects");
		Assert.All(track, piece => Assert.True(piece.activeSelf));
		Assert.Equal(track.Count, new HashSet<GameObject>(track).Count);

		Do("wait 96");
		Assert.Equal(MenuState.SinglePlayerResults, State);
		Assert.Contains("YOU SCORED 10 |  COINS EARNED: 1.", Screen());
		Assert.Equal(11, Credits);
		Assert.Contains("Unibill.currency.Credits\t11", Saved);
		Assert.DoesNotContain("Exception:", Log);
	}

	// ---------------------------------------------------------------- the rules

	/// Every solo mode tells the touch controls it is single player: Menu opens the pause menu, not
	/// the online score menu.
	[Theory]
	[InlineData(SoloGameMode.CoinMode)]
	[InlineData(SoloGameMode.FlagMode)]
	[InlineData(SoloGameMode.PinballMode)]
	[InlineData(SoloGameMode.Bowling)]
	public void MenuOpensThePauseMenuInEveryMode(SoloGameMode mode)
	{
		Play(mode);
		Do("call GameUIControlScript.MenuPresed");
		InGameUI hud = Get<InGameUI>(MainUIControler.Instance, "GameUI");
		Assert.True(Get<UIWidget>(hud, "PauseMenuWidget").gameObject.activeSelf);
		Assert.False(Get<UIWidget>(hud, "ScoreMenuWidget").gameObject.activeSelf);
	}

	/// The timed modes end when their clock runs out, and not before.
	[Theory]
	[InlineData(SoloGameMode.CoinMode, 60)]
	[InlineData(SoloGameMode.FlagMode, 90)]
	[InlineData(SoloGameMode.Bowling, 90)]
	public void TimedModesEndWhenTheClockRunsOut(SoloGameMode mode, float seconds)
	{
		Play(mode);
		Do("wait " + (seconds - 1.5f));
		Assert.Equal(MenuState.SinglePlayerIngame, State);
		Do("wait 1");
		Assert.Equal(MenuState.SinglePlayerResults, State);
	}

	/// Rewards are whole credits, the fraction dropped: half a coin, one a flag, one per 100 pinball
	/// points, one per ten bowling points.
	[Theory]
	[InlineData(SoloGameMode.CoinMode, 7, 3)]
	[InlineData(SoloGameMode.FlagMode, 3, 3)]
	[InlineData(SoloGameMode.PinballMode, 2480, 24)]
	[InlineData(SoloGameMode.Bowling, 47, 4)]
	public void RewardsDropTheFraction(SoloGameMode mode, int score, int credits)
	{
		Play(mode);
		SinglePlayerManager spm = SinglePlayerManager.Instance;
		if (mode == SoloGameMode.CoinMode) spm.coinMode.coinScore = score;
		if (mode == SoloGameMode.FlagMode) Set(spm.flagMode, "_flagsCollected", score);
		if (mode == SoloGameMode.PinballMode) spm.pinballMode.bumperScore = score;
		if (mode == SoloGameMode.Bowling) SoloBowlingMode.IncrementScore(score);
		spm.gameMode.ModeFinish();
		Assert.Equal(10 + credits, Credits);
		Assert.Contains(" " + score + " ", Screen());
	}

	/// Restart (try again) puts the score back to 0 and the clock back to full; pinball restarts with
	/// one try fewer than a fresh game, as the restart itself uses one.
	[Theory]
	[InlineData(SoloGameMode.CoinMode, "touch frontcol SoloGoldCoin(Clone)", "Coins: 0", "00\t\t:59")]
	[InlineData(SoloGameMode.FlagMode, "touch frontcol SoloFlag(Clone)", "Flags: 0", "01\t\t:29")]
	[InlineData(SoloGameMode.PinballMode, "hit " + Ball + " Bumper", "Score: 0", "Tries left: 2")]
	[InlineData(SoloGameMode.Bowling, "call Pin0 UnityEngine.Transform.Rotate 180 0 0", "Score: 0", "01\t\t:29")]
	public void RestartZeroesTheScoreAndRefillsTheClock(SoloGameMode mode, string score, string zero, string clock)
	{
		Play(mode);
		Do(score, "wait 4");
		Assert.DoesNotContain(zero, Screen());
		Do("call GameUIControlScript.Restart");
		string hud = Screen();
		Assert.Contains(zero, hud);
		Assert.Contains(clock, hud);
	}

	/// A bumper's hits climb 25, 50, 75, 100, 150 and stay at 150; a drain counts only the player's
	/// car.
	[Fact]
	public void BumperPointsClimbAndOnlyTheCarDrains()
	{
		Play(SoloGameMode.PinballMode);
		int[] totals = { 25, 75, 150, 250, 400, 550 };
		foreach (int total in totals)
		{
			Do("hit " + Ball + " Bumper", "wait 0.5");
			Assert.Equal(total, SinglePlayerManager.Instance.pinballMode.bumperScore);
		}
		Do("touch PhotonCollider Resetter");
		Assert.Equal(3, SinglePlayerManager.Instance.pinballMode.turnsLeft);
	}

	/// Fallen pins are counted 3.5 s after the first falls: n pins add n points and n seconds, and
	/// only a strike fills the boost; pins that fall after the count do not score again.
	[Theory]
	[InlineData(3, "3 PINS", 0f)]
	[InlineData(10, "STRIKE!", 1f)]
	public void FallenPinsAddPointsTimeAndAStrikeBoost(int pins, string message, float boost)
	{
		Play(SoloGameMode.Bowling);
		VehicleParent car = SinglePlayerManager.Instance.vehicle.GetComponent<VehicleParent>();
		car.boost = 0;
		car.boostFillRate = 0;
		Knock(pins);
		Do("wait 3");
		Assert.Contains("Score: 0", Screen());
		float clock = Clock;
		Do("wait 1");
		Assert.Contains(message, Screen());
		Assert.Contains("Score: " + pins, Screen());
		Assert.Equal(boost, car.boost);
		Assert.Equal(clock - 1 + pins, Clock, 1);

		Do("call Pin9 UnityEngine.Transform.Rotate 180 0 0", "wait 4");
		Assert.Equal(pins, SoloBowlingMode.GetScore);
	}

	/// Falling 100 below the lowest piece of the track ends the bowling run.
	[Fact]
	public void FallingOffTheBowlingTrackEndsTheRun()
	{
		Play(SoloGameMode.Bowling);
		SinglePlayerManager.Instance.vehicle.transform.position = new Vector3(0, -101, 0);
		Do("wait 0.1");
		Assert.Equal(MenuState.SinglePlayerResults, State);
		Assert.Contains("YOU SCORED 0", Screen());
	}

	/// Each flag taken moves the flag to another point and the arrow to it.
	[Fact]
	public void ATakenFlagMovesToAnotherPoint()
	{
		Play(SoloGameMode.FlagMode);
		Transform flag = GameObject.Find("SoloFlag(Clone)").transform;
		for (int i = 0; i < 3; i++)
		{
			Vector3 before = flag.position;
			Do("touch frontcol SoloFlag(Clone)");
			Assert.NotEqual(before, flag.position);
		}
	}
}
