using System.Reflection;
using UnityEngine;
using Xunit;
using static Host.Program;

/// <summary>
/// Jobs 44-49, 51 and 52 (the five online modes, the cargo drop, the results, the score menu)
/// through the host's scenes, against the Photon stand-in's in-process server, where the test
/// plays Bob's client with the host's commands; then the ranking, reward and mode rotation rules they rest on.
/// </summary>
public class MatchJobsTests : TestWorld
{
	const string Front = "PhotonSedan(Clone)/Colliders/frontcol";

	/// Boots the menu, picks the mode in the lobby and quick-plays into a room of this player's own
	/// on the city map; Bob joins with his car and the 10 s countdown starts. The match lasts seconds.
	static void StartMatch(string mode, float seconds, bool bonusDrop = false)
	{
		Boot();
		Do("call MainUIControler.GoToLobby", "call LobbyControler.Open" + mode, "call LobbyControler.QuickPlay", "wait 3", "join Bob");
		RandomMatchmaker.Instance.gameMode.modeTimer = seconds;
		RandomMatchmaker.Instance.BonusDrop = bonusDrop;
	}

	/// An infection match with Bob a survivor, started with the host zombie drawn from the given
	/// seed; the start and the spawn blink are over.
	static void StartInfection(int seed)
	{
		StartMatch("Infection", 60);
		Run("prop Bob state Survivor");
		Engine.Run(9.9f);
		Random.seed = seed;
		Engine.Run(5.6f);
	}

	static int Saved(string key) { return SaveGameHandler.instance.GetScore(key); }

	static int XP { get { return SaveGameHandler.instance.GetPlayerXP(); } }

	/// Job 44: coins score 3/2/1, the board ranks the players, and the winner gets 15 credits plus
	/// half the lead; the win and the best score are saved.
	[Fact]
	public void CoinMatchScoresCoinsAndPaysTheWinnerTheLeadBonus()
	{
		StartMatch("Coin", 20);
		Do("wait 15.5", "touch " + Front + " GoldCoin(Clone)", "call SilverCoin(Clone) CoinPickup.Reset", "touch " + Front + " SilverCoin(Clone)", "prop Bob score 1");
		Engine.Run(5);   // the board is redrawn with the next wave
		Assert.Contains("5 : Coins", Screen());
		Assert.Contains("5 - Guest | 1 - Bob", Screen());

		Engine.Run(12);
		string screen = Screen();
		Assert.Contains("[screen] MultiplayerResults", screen);
		Assert.Contains("You got 15 credits for achieving 1st Place", screen);
		Assert.Contains("And an additional 2 credits for your score", screen);
		Assert.Equal(1, Saved("CoinWins"));
		Assert.Equal(5, Saved("CoinBest"));
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 44: a round below the saved best keeps the best.
	[Fact]
	public void CoinMatchKeepsTheBestScore()
	{
		StartMatch("Coin", 15);
		SaveGameHandler.instance.SetScore("CoinBest", 5);
		Do("wait 15.5", "touch " + Front + " BronzeCoin(Clone)", "wait 12");
		Assert.Equal(5, Saved("CoinBest"));
	}

	/// Job 45: driving into the flag scores a point and moves it to another flag point; the win and
	/// the best score are saved.
	[Fact]
	public void FlagMatchCapturesMoveTheFlagAndTheWinIsSaved()
	{
		StartMatch("Flag", 20);
		Engine.Run(10.5f);
		Transform flag = Object.FindObjectOfType<FlagScript>().transform;
		Vector3 first = flag.position;
		Do("touch " + Front + " PhotonFlag(Clone)", "wait 0.1");
		Assert.NotEqual(first, flag.position);
		Do("touch " + Front + " PhotonFlag(Clone)", "wait 0.1");
		Assert.Contains("2 : Flags", Screen());

		Engine.Run(22);
		Assert.Contains("You got 15 credits for achieving 1st Place", Screen());
		Assert.Equal(1, Saved("FlagWins"));
		Assert.Equal(2, Saved("FlagBest"));
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 46: this player is drawn host zombie; its tag on Bob, confirmed by Bob's client, scores a
	/// point and leaves no survivor, so the zombies win at once and the host zombie is paid 5 + 5 +
	/// 3 for the tag.
	[Fact]
	public void InfectionMatchTagEndsItAndPaysTheHostZombie()
	{
		StartInfection(2);   // the draw of the host zombie picks this player
		Assert.Equal(PlayerState.HostZombie, CustomPropertiesHelper.instance.state);
		Assert.Contains("Survivors: 1", Screen());
		Assert.Contains("Guest-HostZombie | Bob-Survivor", Screen());

		Run("touch ZombieEffect BobCar/PhotonCollider");
		Assert.Contains("RPC ReceiveZombieHitTest", Log);
		Do("prop Bob state Zombie", "rpc Bob PhotonSedan(Clone) GiveZombieScores 1");
		Assert.Contains("Bob | was tagged!", Screen());

		Engine.Run(2.5f);
		string screen = Screen();
		Assert.Contains("Zombies | Win", screen);
		Assert.Contains("You were the host zombie", screen);
		Assert.Equal(13, XP);
		Assert.Equal(1, Saved("InfectionZombieWins"));
		Assert.Equal(1, Saved("InfectionZombieTags"));

		// In the next match's countdown this player is a survivor again, so a fall off the map
		// makes a suicide zombie.
		Do("wait 21", "call \"PhotonSedan(Clone)\" UnityEngine.Rigidbody.MovePosition 0,-60,0", "wait 0.1");
		Assert.Equal(PlayerState.SuicideZombie, CustomPropertiesHelper.instance.state);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 46, the survivor's side: Bob is drawn host zombie; his report of a tag on this car counts
	/// only with both positions within 20 units of where this client sees the cars, and then turns
	/// this player, credits Bob and, no survivor being left, ends the round with the zombies' base pay.
	[Fact]
	public void InfectionMatchTagOnThisPlayerCountsOnlyNearTheCars()
	{
		StartInfection(1);   // the draw of the host zombie picks Bob
		Run("prop Bob state HostZombie");
		string tag = "rpc Bob BobCar ReceiveZombieHitTest playerHit=1002,zombiePosition=40,1,0,survivorPosition=";
		Do(tag + "60,1,0", "wait 1");
		Assert.Equal(PlayerState.Survivor, CustomPropertiesHelper.instance.state);
		Assert.Contains("Zombies: 1", Screen());
		Assert.Contains("Guest-Survivor | Bob-HostZombie", Screen());

		Run(tag + "40,1,0");
		Assert.Contains("RPC GiveZombieScores(2) to Bob", Log);
		Assert.Contains("You were tagged!", Screen());
		Engine.Run(3);
		string screen = Screen();
		Assert.Contains("Zombies | Win", screen);
		Assert.Contains("You were caught and became a zombie", screen);
		Assert.Equal(5, XP);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 47: the checkpoints in order make the laps (one out of order does not count, and a
	/// checkpoint rests 2 s after a pass); the winner's
	/// win and best are saved.
	[Fact]
	public void EnduranceRaceCountsCheckpointsInOrderAndSavesTheWin()
	{
		StartMatch("Endurance", 20);
		Do("wait 10.5", "touch " + Front + " CheckPoint0", "touch " + Front + " CheckPoint2", "touch " + Front + " CheckPoint1",
			"wait 2", "touch " + Front + " CheckPoint2", "wait 0.1");
		Assert.Contains("2 : Laps", Screen());

		Engine.Run(20);
		Assert.Contains("You got 15 credits for achieving 1st Place", Screen());
		Assert.Equal(1, Saved("EnduranceWins"));
		Assert.Equal(2, Saved("EnduranceBest"));
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 48: the fire button throws the shuriken; a hit that Bob's client confirms scores a point,
	/// and Bob's hit on this car spins it and is confirmed back to him.
	[Fact]
	public void DeathmatchHitsScoreAndSpinTheHitCar()
	{
		StartMatch("Deathmatch", 20);
		Do("wait 16", "call GameUIControlScript.FireShot", "touch PhotonShurikenTest(Clone) BobCar/PhotonCollider");
		Assert.Contains("RPC PlayerHit", Log);
		Do("rpc Bob PhotonShurikenTest(Clone) AddScore", "wait 0.5");
		Assert.Contains("1 : Hits", Screen());

		// This player drives up to Bob's car; Bob equips his shuriken (it rides ahead of his car),
		// throws it and his client reports the hit on this car.
		GameObject car = PhotonController.Instance.playerCar;
		Vector3 near = GameObject.Find("BobCar").transform.position + new Vector3(0, 0, 10);
		Do("call \"PhotonSedan(Clone)\" UnityEngine.Rigidbody.MovePosition " + near.x + "," + near.y + "," + near.z,
			"spawn Bob PhotonShurikenTest BobCar", "rpc Bob BobPhotonShurikenTest EquippedByOther", "rpc Bob BobPhotonShurikenTest FiredByOther",
			"rpc Bob BobPhotonShurikenTest PlayerHit viewID=" + car.GetPhotonView().viewID);
		Assert.False(car.GetComponent<VehicleParent>().enabled);
		Assert.Contains("RPC AddScore() to Bob", Log);

		Engine.Run(16);
		Assert.Contains("You got 15 credits for achieving 1st Place", Screen());
		Assert.Equal(1, Saved("DeathmatchWins"));
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 48's car in play: Return spins this player's car alone; M stops it and pushes it
	/// sideways from where it stands, 1000 a second.
	[Fact]
	public void ReturnSpinsThisCarAloneAndMPushesItSideways()
	{
		StartMatch("Deathmatch", 60);
		GameObject car = PhotonController.Instance.playerCar;
		WheelCollider bobs = GameObject.Find("BobCar").GetComponentInChildren<WheelCollider>();
		float grip = bobs.sidewaysFriction.extremumSlip;
		Do("wait 1", "key Return");
		Assert.False(car.GetComponent<VehicleParent>().enabled);
		Assert.Equal(grip, bobs.sidewaysFriction.extremumSlip);

		Do("wait 1");
		Vector3 at = car.transform.position, right = car.transform.right;
		Do("key M");
		Assert.Equal(at + right * 20, car.transform.position);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 49: the cargo plane comes with under 100 s left and drops a crate; the one who drives
	/// into it wins its credits (and as much XP), the master's player who does not is told so when
	/// the crate goes.
	[Theory]
	[InlineData(true, "You won")]
	[InlineData(false, "You missed the drop!")]
	public void CargoDropPaysTheCollectorAndTellsTheOthers(bool collect, string message)
	{
		StartMatch("Coin", 80, true);
		Engine.Run(10.5f);
		Assert.Contains("Bonus Drop Incoming", Screen());
		Engine.Run(16);
		Assert.NotNull(GameObject.FindWithTag("BonusCrate"));
		if (collect)
			Run("touch " + Front + " Crate(Clone)");
		else
			Engine.Run(40);
		Assert.Contains(message, Screen());
		Assert.Equal(collect ? 1 : 0, Saved("BonusDropsCollected"));
		Assert.True(collect ? XP >= 10 : XP == 0);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 51: Bob wins, this player is second: 10 credits and 10 XP, no win saved; the results
	/// count down 20 s and the next match's countdown begins.
	[Fact]
	public void ResultsPaySecondPlaceAndLeadToTheNextCountdown()
	{
		StartMatch("Coin", 15);
		Do("wait 15.5", "touch " + Front + " BronzeCoin(Clone)", "prop Bob score 4");
		int credits = Credits;
		Engine.Run(12);
		string screen = Screen();
		Assert.Contains("You got 10 credits for achieving 2nd Place", screen);
		Assert.Contains("Next game starts in: 19", screen);
		Assert.Equal(credits + 10, Credits);
		Assert.Equal(10, XP);
		Assert.Equal(0, Saved("CoinWins"));

		Engine.Run(21);
		screen = Screen();
		Assert.Contains("[screen] MultiplayerIngame", screen);
		Assert.Contains("Next Mode Coins", screen);
		Assert.Contains("Starting in...", screen);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 52: the menu button (or Escape) opens the score menu: "waiting" in the countdown, the
	/// ranking with this player's row marked in the round; closing hides it.
	[Fact]
	public void ScoreMenuShowsTheRankingInTheRound()
	{
		StartMatch("Coin", 30);
		Do("key Escape");
		Assert.Contains("Waiting for round to start", Screen());
		Do("call InGameUI.CloseScoreMenu");
		Assert.DoesNotContain("Waiting for round to start", Screen());

		Do("prop Bob score 2", "wait 10", "call GameUIControlScript.MenuPresed");
		string screen = Screen();
		Assert.Contains("1 |  | [8CF667]2[-]", screen);
		Assert.Contains("Bob |  | [8CF667]Guest[-]", screen);
		Do("call InGameUI.CloseScoreMenu");
		Assert.DoesNotContain("[8CF667]Guest[-]", Screen());
		Assert.DoesNotContain("Exception:", Log);
	}

	// ---------------------------------------------------------------- rules

	/// In a room of this player's own on the city map, with the other players' scores given.
	static void RoomWithScores(int mine, int[] others)
	{
		PhotonServer.Reset();
		Host.Scenes.Start();
		Do("wait 0.5", "call RandomMatchmaker.JoinRandomGame", "wait 3");
		for (int i = 0; i < others.Length; i++)
			Do("join P" + i, "prop P" + i + " score " + others[i]);
		PhotonNetwork.player.SetScore(mine);
		Engine.Step();
	}

	/// The place goes by score (ties share it), paying 15/10/5/1 credits and as much XP; coin and
	/// flag winners add their lead (halved for coins); the winner's win is saved per mode, also
	/// when the others left before the results.
	[Theory]
	[InlineData(ModeType.CoinMode, 30, new[] { 20, 10 }, "1st", 20, "CoinWins")]
	[InlineData(ModeType.FlagMode, 4, new[] { 3 }, "1st", 16, "FlagWins")]
	[InlineData(ModeType.EnduranceRaceMode, 3, new[] { 2 }, "1st", 15, "EnduranceWins")]
	[InlineData(ModeType.DeathmatchMode, 2, new[] { 1 }, "1st", 15, "DeathmatchWins")]
	[InlineData(ModeType.CoinMode, 6, new int[0], "1st", 18, "CoinWins")]
	[InlineData(ModeType.CoinMode, 8, new[] { 10, 8 }, "2nd", 10, null)]
	[InlineData(ModeType.CoinMode, 5, new[] { 10, 8 }, "3rd", 5, null)]
	[InlineData(ModeType.CoinMode, 1, new[] { 10, 8, 5 }, "4th", 1, null)]
	public void PlacesAndRewards(ModeType mode, int mine, int[] others, string place, int reward, string winKey)
	{
		RoomWithScores(mine, others);
		int credits = Credits;
		RandomMatchmaker rm = RandomMatchmaker.Instance;
		BaseMode gameMode = mode == ModeType.CoinMode ? rm.coinMode : mode == ModeType.FlagMode ? rm.flagMode
			: mode == ModeType.EnduranceRaceMode ? (BaseMode)rm.enduranceRaceMode : rm.shootingMode;

		ResultsManager.Instance.NewResultsScreen(gameMode);

		Assert.Contains(place + " Place", Screen());
		Assert.Equal(credits + reward, Credits);
		Assert.Equal(reward, XP);
		foreach (string key in new[] { "CoinWins", "FlagWins", "EnduranceWins", "DeathmatchWins" })
			Assert.Equal(key == winKey ? 1 : 0, Saved(key));
	}

	/// A tie for first is first place also for the player listed second (ties keep join order):
	/// here this player joined Alpha's room after its host.
	[Fact]
	public void ATieForFirstPaysFirstPlace()
	{
		Boot();
		Do("host Alpha CoinMode", "call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.OpenCoin",
			"call ServerButton(Clone) ServerButtonScript.Clicked", "wait 1", "prop \"Alpha host\" score 3");
		PhotonNetwork.player.SetScore(3);
		Engine.Step();
		int credits = Credits;

		ResultsManager.Instance.NewResultsScreen(RandomMatchmaker.Instance.coinMode);
		Assert.Equal(credits + 15, Credits);
		Assert.Equal(1, Saved("CoinWins"));
	}

	/// Infection pays by role: a winning survivor 15; zombies 5, the host zombie 5 more, 3 a tag;
	/// survivors get nothing when the zombies win; the winning side's win is saved.
	[Theory]
	[InlineData(true, PlayerState.HostZombie, 2, "Zombies | Win", 16, "InfectionZombieWins")]
	[InlineData(true, PlayerState.Zombie, 1, "Zombies | Win", 8, "InfectionZombieWins")]
	[InlineData(true, PlayerState.Survivor, 0, "Zombies | Win", 0, null)]
	[InlineData(false, PlayerState.Survivor, 0, "Survivors | Escaped", 15, "InfectionSurvivorWins")]
	[InlineData(false, PlayerState.HostZombie, 1, "Survivors | Escaped", 8, null)]
	[InlineData(false, PlayerState.SuicideZombie, 0, "Survivors | Escaped", 5, null)]
	public void InfectionRewardsPerRole(bool zombiesWin, PlayerState state, int tags, string outcome, int reward, string winKey)
	{
		RoomWithScores(0, new[] { 0 });
		CustomPropertiesHelper.instance.state = state;
		Engine.Step();
		int credits = Credits;

		ResultsManager.Instance.NewResultsScreen(RandomMatchmaker.Instance.infectionMode, zombiesWin, state == PlayerState.HostZombie, state != PlayerState.Survivor, tags);

		Assert.Contains(outcome, Screen());
		Assert.Equal(credits + reward, Credits);
		Assert.Equal(reward, XP);
		foreach (string key in new[] { "InfectionZombieWins", "InfectionSurvivorWins" })
			Assert.Equal(key == winKey ? 1 : 0, Saved(key));
	}

	/// The lobby's mode arrows step through the five modes and Random, both ways round.
	[Theory]
	[InlineData(ModeType.Random, ModeType.CoinMode, ModeType.DeathmatchMode)]
	[InlineData(ModeType.CoinMode, ModeType.FlagMode, ModeType.Random)]
	[InlineData(ModeType.InfectionMode, ModeType.EnduranceRaceMode, ModeType.FlagMode)]
	[InlineData(ModeType.DeathmatchMode, ModeType.Random, ModeType.EnduranceRaceMode)]
	public void ModeArrowsCycle(ModeType from, ModeType next, ModeType previous)
	{
		RandomMatchmaker rm = new GameObject("RandomMatchmaker").AddComponent<RandomMatchmaker>();
		rm.CurrentServerType = from;
		rm.NextModeType();
		Assert.Equal(next, rm.CurrentServerType);
		rm.CurrentServerType = from;
		rm.PreviousModeType();
		Assert.Equal(previous, rm.CurrentServerType);
	}

	/// In Random, a mode played twice in a row is not drawn a third time.
	[Fact]
	public void RandomRotationAvoidsAThirdMatchOfTheSameMode()
	{
		RandomMatchmaker rm = new GameObject("RandomMatchmaker").AddComponent<RandomMatchmaker>();
		Set(rm, "lastMode", ModeType.InfectionMode);
		Set(rm, "lastModeCounter", 2);
		MethodInfo draw = typeof(RandomMatchmaker).GetMethod("GetRandomMode", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int i = 0; i < 50; i++)
			Assert.NotEqual(ModeType.InfectionMode, (ModeType)draw.Invoke(rm, null));
	}
}
