/// <summary>
/// The player's experience and level, kept in the save. Level 0 needs 25 XP to go up and each
/// level needs 5 more than the one before; XP past the need carries on, and levels stop at 100,
/// the "Max Level" achievement.
/// </summary>
public class PlayerLevel
{
	public static readonly PlayerLevel Instance = new PlayerLevel();

	const int maxLevel = 100;

	int ExpToNextLevel(int level)
	{
		return 25 + level * 5;
	}

	/// <summary>
	/// A level up also sends the new level to the other players and checks the level achievements.
	/// </summary>
	public void GiveEXP(int amount)
	{
		int level = SaveGameHandler.instance.GetPlayerLevel();
		int xp = SaveGameHandler.instance.GetPlayerXP() + amount;
		bool levelUp = false;

		while (level < maxLevel && xp >= ExpToNextLevel(level))
		{
			xp -= ExpToNextLevel(level);
			level++;
			levelUp = true;
		}
		if (level >= maxLevel)
			xp = 0;

		SaveGameHandler.instance.SetPlayerLevel(level, xp);

		if (levelUp)
		{
			if (CustomPropertiesHelper.instance)
				CustomPropertiesHelper.instance.playerLevel = level;
			if (AchievementManager.Instance)
				AchievementManager.Instance.CheckAllProgress();
		}
		// Saved after the check, so the level achievements' new progress is kept too.
		SaveGameHandler.instance.SaveLocal(false);

		RefreshMenu();
	}

	/// <summary>
	/// Shows the name, the level and how far the XP is towards the next level, from 0 to 1 (full at
	/// the top level).
	/// </summary>
	public void RefreshMenu()
	{
		int level = SaveGameHandler.instance.GetPlayerLevel();
		float progress = 1f;
		if (level < maxLevel)
			progress = (float)SaveGameHandler.instance.GetPlayerXP() / ExpToNextLevel(level);

		MainUIControler.Instance.SetLevelDisplay(SaveGameHandler.instance.GetPlayerName(), level, progress);
	}
}
