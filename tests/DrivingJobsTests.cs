using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 34-39 through the host's scenes: the shooting range, free roam, survival, restart and quit,
/// the driving controls and HUD, and the fall-off respawn; then the rules they rest on.
/// </summary>
public class DrivingJobsTests : TestWorld
{
	/// Boots the host and starts a single-player mode from the menu, as a player taps it.
	static VehicleParent Play(SoloGameMode mode, float rangeSeconds = 120)
	{
		Boot();
		Set(SinglePlayerManager.Instance.shootingRangeMode, "_maxTimeInSeconds", rangeSeconds);
		Do("call MainUIControler.GoToSinglePlayer", "call SinglePlayerUI.SelectMode " + mode, "call SinglePlayerUI.Play", "wait 1");
		return SinglePlayerManager.Instance.vehicle.GetComponent<VehicleParent>();
	}

	/// The shared Screen() without the tabs the timer labels pad their digits with.
	static new string Screen()
	{
		return Host.Program.Screen().Replace("\t", "");
	}

	static WheelCollider Wheel(VehicleParent car, int i)
	{
		return car.wheels[i].wheelCol;
	}

	// ---------------------------------------------------------------- the jobs

	/// Job 34: two shots from the tank (the Z key and the fire button) score, the time runs out,
	/// the results show the points and half of them are paid.
	[Fact]
	public void ShootingRangeScoresHitsAndPaysHalfThePointsAtTheEnd()
	{
		Play(SoloGameMode.ShootingRange);
		int before = Credits;
		Do("key Z", "wait 0.5", "call GameUIControlScript.FireShot", "wait 0.5");
		Assert.Contains("Score: 20", Screen());

		Do("wait 130");
		string screen = Screen();
		Assert.Equal(MenuState.SinglePlayerResults, MainUIControler.Instance.GetState());
		Assert.Contains("YOU GOT 20 POINTS. | WANT TO TRY AGAIN?", screen);
		Assert.Contains("00:00:0", screen);
		Assert.Equal(before + 10, Credits);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 35: free roam shows its name and no timer, and never ends.
	[Fact]
	public void FreeRoamShowsItsNameAndRunsWithoutATimer()
	{
		Play(SoloGameMode.FreeRoam);
		Do("wait 61");

		string screen = Screen();
		Assert.Equal(MenuState.SinglePlayerIngame, MainUIControler.Instance.GetState());
		Assert.Contains("Free Roam", screen);
		Assert.DoesNotContain("High Score", screen);
		Assert.True(SinglePlayerManager.Instance.freeRoamMode.IsActive());
	}

	/// Job 36: survival counts the seconds until the car falls off, then pays one coin for ten
	/// seconds and keeps the best run, which the restarted HUD shows.
	[Fact]
	public void SurvivalEndsWhenTheCarFallsOffAndKeepsTheBestRun()
	{
		Play(SoloGameMode.SurvivalMode);
		int before = Credits;
		Do("wait 22.5", "call \"PhotonSedan(Clone)\" UnityEngine.Rigidbody.MovePosition 0,-60,0", "wait 0.5");

		Assert.Contains("YOU SURVIVED 23 SECONDS |  COINS EARNED: 2. | WANT TO TRY AGAIN?", Screen());
		Assert.Equal(before + 2, Credits);
		Assert.Equal(23, SaveGameHandler.instance.GetScore("SurvivalBest"));

		Do("call GameUIControlScript.Restart", "wait 1");
		Assert.Equal(MenuState.SinglePlayerIngame, MainUIControler.Instance.GetState());
		Assert.Contains("High Score: 23", Screen());
	}

	/// Job 37: after the results, Restart goes back into a fresh round; Menu pauses; Quit stops
	/// the mode and goes back to the single-player menu.
	[Fact]
	public void RestartBeginsAFreshRoundAndQuitGoesBackToTheMenu()
	{
		Play(SoloGameMode.ShootingRange, 10);
		Do("key Z", "wait 15");
		Assert.Equal(MenuState.SinglePlayerResults, MainUIControler.Instance.GetState());

		Do("call GameUIControlScript.Restart", "wait 1");
		string screen = Screen();
		Assert.Equal(MenuState.SinglePlayerIngame, MainUIControler.Instance.GetState());
		Assert.DoesNotContain("YOU GOT", screen);
		Assert.Contains("Score: 0", screen);
		Assert.Contains("00:08", screen);

		Do("call GameUIControlScript.MenuPresed");
		Assert.Contains("Resume\n  Restart\n  Quit", Screen().Replace("\r", ""));
		Do("call GameUIControlScript.ClickedQuit", "wait 1");
		Assert.Equal(MenuState.Single, MainUIControler.Instance.GetState());
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(SinglePlayerManager.Instance.shootingRangeMode.IsActive());
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 38: the touch buttons drive the car's wheels, boost shows on the speedometer, the horn
	/// sounds and the camera button changes the view.
	[Fact]
	public void TouchControlsDriveSteerBoostHonkAndChangeTheCamera()
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		Transform cam = GameObject.Find("Main Camera").transform;
		Vector3 view = cam.position - car.transform.position;

		Do("call GameUIControlScript.AccelratorDown", "call GameUIControlScript.LeftDown", "wait 0.5");
		Assert.True(Wheel(car, 2).motorTorque > 0);
		Assert.True(Wheel(car, 0).steerAngle < 0);

		Do("call GameUIControlScript.BoostOn", "wait 1");
		Assert.Contains("\n  22\n", Screen().Replace("\r", ""));

		Do("call GameUIControlScript.HornOn");
		Assert.True(car.TheHorn.HornSound.enabled);
		Do("call GameUIControlScript.CameraPressed", "wait 0.1");
		Assert.NotEqual(view, cam.position - car.transform.position);

		// Suspension type 1 tilts the wheel with its travel: hanging at full droop, (0.3 + 0.3) * 40 - 20.
		CarWheelScript tire = car.transform.Find("Tire0").GetComponent<CarWheelScript>();
		tire.suspensionType = 1;
		Do("wait 0.1");
		Assert.Equal(4f, tire.wheelCol.GetComponent<CarWheelColScript>().camber, 2);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 39: a car that falls below the map's limit is put back at the start, stopped and
	/// marked as crashed; just above the limit it is left alone, and bowling never respawns.
	[Theory]
	[InlineData(SoloGameMode.FreeRoam, -51f, true)]
	[InlineData(SoloGameMode.FreeRoam, -49f, false)]
	[InlineData(SoloGameMode.Bowling, -51f, false)]
	public void AFallBelowTheLimitPutsTheCarBackAtTheStart(SoloGameMode mode, float y, bool respawned)
	{
		VehicleParent car = Play(mode);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 5);
		Do("call \"" + car.name + "\" UnityEngine.Rigidbody.MovePosition 30," + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",200");

		Assert.Equal(respawned, car.transform.position == new Vector3(0, 1, 0));
		Assert.Equal(respawned, car.crashing);
		Assert.Equal(respawned, car.GetComponent<Rigidbody>().velocity == Vector3.zero);
	}

	// ---------------------------------------------------------------- driving rules

	/// The accelerator is let go on release however long it was held (held past the 0.4 s
	/// double-tap window it used to stay on); a second tap inside the window boosts.
	[Theory]
	[InlineData(0.2f)]
	[InlineData(1f)]
	public void ReleasingTheAcceleratorLetsGoOfTheGas(float held)
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		Do("call GameUIControlScript.AccelratorDown", "wait " + held.ToString(System.Globalization.CultureInfo.InvariantCulture), "call GameUIControlScript.AccelratorUp", "wait 0.1");

		Assert.Equal(0f, car.accelInput);
		Assert.Equal(0f, Wheel(car, 2).motorTorque);
	}

	[Fact]
	public void ADoubleTapOnTheAcceleratorBoosts()
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		Do("call GameUIControlScript.AccelratorDown", "call GameUIControlScript.AccelratorUp", "call GameUIControlScript.AccelratorDown", "wait 0.1");
		Assert.True(car.boosting);
	}

	/// Gas drives only the driven (rear) wheels; left and right turn only the steered (front) ones.
	[Theory]
	[InlineData("AccelratorDown", 1, 0)]
	[InlineData("LeftDown", 0, -1)]
	[InlineData("RightDown", 0, 1)]
	public void GasAndSteeringReachTheWheels(string button, int drive, int steer)
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		Do("call GameUIControlScript." + button, "wait 0.5");

		Assert.Equal(drive, System.Math.Sign(Wheel(car, 2).motorTorque));
		Assert.Equal(0f, Wheel(car, 0).motorTorque);
		Assert.Equal(steer, System.Math.Sign(Wheel(car, 0).steerAngle));
		Assert.Equal(0f, Wheel(car, 2).steerAngle);
	}

	/// Boost burns a fifth of the tank a second and pushes the car; released, it refills at a
	/// twentieth a second; an empty tank gives no push, however long boost is held.
	[Fact]
	public void BoostDrainsWhileHeldAndRefillsAfter()
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		Rigidbody body = car.GetComponent<Rigidbody>();
		Do("call GameUIControlScript.BoostOn", "wait 1");
		Assert.Equal(0.8f, car.boost, 2);
		Assert.Equal(10f, body.velocity.z, 0);

		Do("call GameUIControlScript.BoostOff", "wait 2");
		Assert.Equal(0.9f, car.boost, 2);

		car.boost = 0;
		Vector3 speed = body.velocity;
		Do("call GameUIControlScript.BoostOn", "wait 2");
		Assert.False(car.boosting);
		Assert.Equal(speed, body.velocity);
	}

	/// With auto shift, braking at rest selects reverse (the brake then drives backwards); braking
	/// while moving, or with the gas held, only brakes.
	[Theory]
	[InlineData(0f, false, true)]
	[InlineData(10f, false, false)]
	[InlineData(0f, true, false)]
	public void AutoShiftPicksReverseWhenBrakingAtRest(float speed, bool gas, bool reverse)
	{
		VehicleParent car = Play(SoloGameMode.FreeRoam);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		if (gas)
			Do("call GameUIControlScript.AccelratorDown");
		Do("call GameUIControlScript.BrakeDown", "wait 0.1");

		Assert.Equal(reverse, car.gear == -1);
		if (reverse)
			Assert.True(Wheel(car, 2).motorTorque < 0);
		else
			Assert.True(Wheel(car, 0).brakeTorque > 0);
	}

	/// The Z key fires only in a running range; elsewhere there is no gun: the range stays off and
	/// nothing throws.
	[Fact]
	public void TheFireKeyDoesNothingOutsideTheRange()
	{
		Play(SoloGameMode.FreeRoam);
		Do("key Z", "wait 0.1");
		Assert.False(SinglePlayerManager.Instance.shootingRangeMode.IsActive());
		Assert.DoesNotContain("Exception:", Log);
	}

	// ---------------------------------------------------------------- the modes' rules

	/// The gun hits the nearest standing target in its aim and range; a fallen one, or one off
	/// the aim or out of range, is not hit. A moving target is worth double; a hit adds a third
	/// of its value in whole seconds.
	[Theory]
	[InlineData(0f, 60f, false, 10, 3)]
	[InlineData(0f, 60f, true, 20, 6)]
	[InlineData(30f, 60f, false, 0, 0)]
	[InlineData(0f, 200f, false, 0, 0)]
	public void TheGunHitsTargetsInItsAimAndRange(float x, float z, bool moving, int points, int seconds)
	{
		Play(SoloGameMode.ShootingRange);
		ShootingRangeMode range = SinglePlayerManager.Instance.shootingRangeMode;
		ShootingTarget[] targets = Get<ShootingTarget[]>(range, "_shootingTargets");
		foreach (ShootingTarget t in targets)
			t.transform.position = new Vector3(0, 0, 1000);
		ShootingTarget target = targets[0];
		target.transform.position = new Vector3(x, 0, z);
		Set(target, "_movementSpeed", moving ? 0.01f : 0f);
		Do("wait 0.1");
		float time = Get<float>(range, "_timeRemaining");

		Do("key Z");
		Assert.Equal(points, Get<int>(range, "_score"));
		Assert.Equal(time + seconds, Get<float>(range, "_timeRemaining"), 1);
		Do("key Z");
		Assert.Equal(points, Get<int>(range, "_score"));
	}

	/// A value below three adds no time; the pay is half the points, rounded down.
	[Theory]
	[InlineData(2, 0, 1)]
	[InlineData(45, 15, 22)]
	public void RangeTimeBonusAndPayUseWholeNumbers(int value, int seconds, int pay)
	{
		Play(SoloGameMode.ShootingRange);
		ShootingRangeMode range = SinglePlayerManager.Instance.shootingRangeMode;
		float time = Get<float>(range, "_timeRemaining");
		int before = Credits;

		range.TargetHit(value, range.transform, "test");
		Assert.Equal(time + seconds, Get<float>(range, "_timeRemaining"), 1);
		range.ModeFinish();
		Assert.Equal(before + pay, Credits);
	}

	/// Driving through the reset box raises the targets again only after more than seven hits.
	[Theory]
	[InlineData(7, false)]
	[InlineData(8, true)]
	public void TheResetBoxRaisesTheTargetsAfterEightHits(int hits, bool raised)
	{
		Play(SoloGameMode.ShootingRange);
		for (int i = 0; i < hits; i++)
			Do("key Z", "wait 0.1");
		ShootingRangeMode range = SinglePlayerManager.Instance.shootingRangeMode;
		Assert.Equal(hits, range.targetsHit);

		Do("touch \"PhotonTank(Clone)\" ResetBox", "wait 0.5");
		Assert.Equal(raised ? 0 : hits, range.targetsHit);
		Do("key Z");
		Assert.Equal(raised ? "Target hit at 30m" : "Target hit at " + (30 + 10 * hits) + "m", LastHit());
	}

	string LastHit()
	{
		string log = Log;
		int at = log.LastIndexOf("Target hit at ");
		return log.Substring(at, log.IndexOf('\n', at) - at).TrimEnd('\r');
	}

	/// Restarting the range puts the time and the score back and raises every target.
	[Fact]
	public void ResettingTheRangeRaisesTheTargetsAndRestartsTheClock()
	{
		Play(SoloGameMode.ShootingRange);
		Do("key Z", "wait 0.5", "key Z", "wait 10");
		ShootingTarget[] hits = System.Array.FindAll(Get<ShootingTarget[]>(SinglePlayerManager.Instance.shootingRangeMode, "_shootingTargets"), t => !Get<bool>(t, "_activated"));
		Do("call SinglePlayerManager.Reset", "wait 0.5");

		ShootingRangeMode range = SinglePlayerManager.Instance.shootingRangeMode;
		Assert.Equal(0, Get<int>(range, "_score"));
		Assert.Equal(0, range.targetsHit);
		Assert.Equal(119.5f, Get<float>(range, "_timeRemaining"), 1);
		Do("key Z");
		Assert.Equal("Target hit at 30m", LastHit());

		// A target hit before the restart, standing again, drops when the car comes within 20.
		ShootingTarget hit = System.Array.Find(hits, t => Get<bool>(t, "_activated"));
		Assert.Equal(0f, Get<Vector3>(hit, "_rotation").x);
		Vector3 near = hit.transform.position + new Vector3(0, 0, -10);
		Do("call \"PhotonTank(Clone)\" UnityEngine.Rigidbody.MovePosition " + near.x + "," + near.y + "," + near.z, "wait 0.5");
		Assert.Equal(-90f, Get<Vector3>(hit, "_rotation").x);
	}

	/// Survival pays a coin for every ten whole seconds and keeps only a better run as the best.
	[Theory]
	[InlineData(9.9f, 0, 30)]
	[InlineData(47.5f, 4, 47)]
	public void SurvivalPaysATenthOfTheSecondsAndKeepsTheBest(float seconds, int pay, int best)
	{
		Play(SoloGameMode.SurvivalMode);
		SaveGameHandler.instance.SetScore("SurvivalBest", 30, true);
		int before = Credits;
		Set(SinglePlayerManager.Instance.survivalMode, "_timeSurvived", seconds);
		Do("call \"PhotonSedan(Clone)\" UnityEngine.Rigidbody.MovePosition 0,-60,0", "wait 0.1");

		Assert.False(SinglePlayerManager.Instance.survivalMode.IsActive());
		Assert.Equal(before + pay, Credits);
		Assert.Equal(best, SaveGameHandler.instance.GetScore("SurvivalBest"));
	}
}
