using UnityEngine;

/// <summary>
/// Gathers what happens in a match for the achievements: triggers hit on the map or in the shop
/// unlock straight away, and the trackers set during a match are checked when it ends.
/// </summary>
public class AchievementTriggerManager : MonoBehaviour
{
	public static AchievementTriggerManager Instance;

	// What the player is using; these last beyond a match.
	public ModeType CurrentMode = ModeType.FreeRoam;
	public MapSelection CurrentMap;
	public Vehicles CurrentVehicle;
	/// <summary>
	/// The paint last put on in the customise menu; set means the car wears a new paint job.
	/// </summary>
	public string CurrentColour;

	// The outcome of the match, set by ResultsManager and cleared by RandomMatchmaker.
	public bool GameWon;
	public bool PodiumFinish;
	public bool SurvivorWin;
	public int PlayerCount;
	/// <summary>
	/// While the results screen shows, achievement popups wait (free version).
	/// </summary>
	public bool ResultsScreen;

	// Trackers of one match, cleared by ResetTrackers.
	public int goldCoinsCollected;
	public int silverCoinsCollected;
	public int bronzeCoinsCollected;
	public int ZombieTags;
	public bool ClutchFlagFinish;
	public bool GoLaps;
	/// <summary>
	/// Set by the bus speed readout: the bus went over 50, and later fell below 50.
	/// </summary>
	public bool BusTimerActive;
	public bool BusTimerFailed;

	void Awake()
	{
		if (Instance && Instance != this)
		{
			enabled = false;
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this);
		Instance = this;
	}

	/// <summary>
	/// Checks the achievement with that AchievementManager key.
	/// </summary>
	public void HitTrigger(string achievementName)
	{
		if (AchievementManager.Instance)
			AchievementManager.Instance.CheckAchievement(achievementName);
	}

	public void CollectedBonusCrate()
	{
		HitTrigger("Special Delivery");
		HitTrigger("Priority Mail");
	}

	/// <summary>
	/// Runs after the results are in: the statistic achievements (wins, bests, tags, level), then the
	/// ones this match's trackers earned.
	/// </summary>
	public void GameModeEnded()
	{
		if (AchievementManager.Instance)
			AchievementManager.Instance.CheckAllProgress();

		if (GameWon)
		{
			if (CurrentMap == MapSelection.CityMap)
				HitTrigger("Welcome To Stunt Car Arena");
			if (!string.IsNullOrEmpty(CurrentColour))
				HitTrigger("Groovy Baby");

			PaintType paint = SaveGameHandler.instance.GetCar().PaintType;
			if (paint == PaintType.gold || paint == PaintType.silver)
				HitTrigger("Pretty Fly For A Stunt Guy");
		}

		if (SurvivorWin)
			HitTrigger("Zombie Tamer");

		if (CurrentMode == ModeType.InfectionMode && CustomPropertiesHelper.instance.state == PlayerState.HostZombie && ZombieTags >= 7)
			HitTrigger("Are You Guys Even Trying?");

		// Top 3 with bronze coins only, against at least 4 others.
		if (CurrentMode == ModeType.CoinMode && PodiumFinish && PlayerCount >= 5
			&& bronzeCoinsCollected > 0 && silverCoinsCollected == 0 && goldCoinsCollected == 0)
			HitTrigger("Penny Pincher");

		if (ClutchFlagFinish)
			HitTrigger("Clutch Finish");

		if (GoLaps)
			HitTrigger("I Can Race All Night");
	}

	/// <summary>
	/// Clears the trackers of one match; the match outcome is cleared by the callers themselves.
	/// </summary>
	public void ResetTrackers()
	{
		goldCoinsCollected = 0;
		silverCoinsCollected = 0;
		bronzeCoinsCollected = 0;
		ZombieTags = 0;
		ClutchFlagFinish = false;
		GoLaps = false;
		BusTimerActive = false;
		BusTimerFailed = false;
	}
}
