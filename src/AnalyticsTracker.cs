/// <summary>
/// The game's own analytics events, sent as Google Analytics event hits.
/// </summary>
public class AnalyticsTracker
{
	public static readonly AnalyticsTracker Instance = new AnalyticsTracker();

	public void UnlockedAchievement(string achievementName)
	{
		Analytics.gua.sendEventHit("Achievements", "Unlocked", achievementName, -1);
	}

	/// <summary>
	/// Pairs with the "Started Game" hit: the mode that ended, the car played and the local
	/// player's score.
	/// </summary>
	public void GameModeEnded()
	{
		Analytics.gua.sendEventHit("Ended Game", RandomMatchmaker.Instance.gameMode.ThisMode.ToString(),
			SaveGameHandler.instance.GetCar().name, PhotonNetwork.player.GetScore());
	}
}
