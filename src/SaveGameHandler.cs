using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Keeps the player's SaveGame (see VehicleParent.cs): name, level, cars, paints, premium items,
/// achievements and scores. It lives on the persistent manager object and loads the save in Awake,
/// so the menus can read it from their first Start and Update. The save is an XML file under
/// Application.persistentDataPath; signed-in players also keep a copy in their Play Games cloud slot.
/// Credits are not held here: they are Unibill's "Credits" currency, reached through CurrencyManager.
/// </summary>
public class SaveGameHandler : MonoBehaviour
{
	public static SaveGameHandler instance;

	const string SaveFileName = "SaveGame.xml";
	const string CloudSaveName = "SaveGame";
	const string DateFormat = "yyyy-MM-dd";

	/// <summary>
	/// Daily login bonus by day of the streak; after the last day the streak starts again at day 1.
	/// </summary>
	[SerializeField]
	int[] loginRewards = { 10, 20, 30, 40, 50 };

	SaveGame save;

	void Awake()
	{
		// Only the first handler keeps the save; a copy from a reloaded scene removes itself.
		if (instance && instance != this)
		{
			enabled = false;
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this);
		instance = this;

		LoadData();
	}

	void Start()
	{
		StartCoroutine(DailyLogin());
	}

	#region Saving

	string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
	}

	/// <summary>
	/// Reads the save file, or starts a new save when there is none. The file is read once: later
	/// calls keep the save in memory, which may hold changes not written yet.
	/// </summary>
	public void LoadData()
	{
		if (save != null)
			return;

		if (File.Exists(SavePath))
		{
			save = Deserialize(File.ReadAllBytes(SavePath));
		}
		else
		{
			save = new SaveGame();
			save._playerName = string.Empty;
		}
	}

	/// <summary>
	/// Writes the save file; with toCloud set, a signed-in player's cloud slot gets the same save.
	/// </summary>
	public void SaveLocal(bool toCloud = false)
	{
		save.lastSaveDate = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
		byte[] data = Serialize(save);

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(SavePath, data);

		if (toCloud && Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(CloudSaveName, DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime, (status, game) =>
				{
					if (status == SavedGameRequestStatus.Success)
						PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data,
							(commitStatus, saved) => Debug.Log("Cloud save: " + commitStatus));
				});
		}
	}

	/// <summary>
	/// Replaces the local save with the signed-in player's cloud save. An empty cloud slot keeps the
	/// local save.
	/// </summary>
	public void LoadFromCloud()
	{
		if (!Social.localUser.authenticated)
			return;

		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(CloudSaveName, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, CloudOpened);
	}

	void CloudOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, CloudRead);
	}

	void CloudRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status != SavedGameRequestStatus.Success || data == null || data.Length == 0)
			return;

		// The reply comes after GooglePlayManager has set the signed-in name, which stays.
		string playerName = save._playerName;
		save = Deserialize(data);
		save._playerName = playerName;
		SaveLocal();
		PlayerLevel.Instance.RefreshMenu();
	}

	/// <summary>
	/// DataContractSerializer writes every field of the [Serializable] save classes, private ones
	/// too, and lets [OptionalField] fields be missing from older saves.
	/// </summary>
	static byte[] Serialize(SaveGame data)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new DataContractSerializer(typeof(SaveGame)).WriteObject(stream, data);
			return stream.ToArray();
		}
	}

	static SaveGame Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return (SaveGame)new DataContractSerializer(typeof(SaveGame)).ReadObject(stream);
		}
	}

	#endregion

	#region Player

	public string GetPlayerName()
	{
		return save._playerName ?? string.Empty;
	}

	public void SetPlayerName(string playerName)
	{
		save._playerName = playerName;
		SaveLocal();
	}

	public int GetPlayerLevel()
	{
		return save.playerLevel;
	}

	public int GetPlayerXP()
	{
		return save.playerXP;
	}

	public void SetPlayerLevel(int level, int xp)
	{
		save.playerLevel = level;
		save.playerXP = xp;
	}

	/// <summary>
	/// Credits won in single player go to the player's balance.
	/// </summary>
	public void IncrementMoney(int amount)
	{
		CurrencyManager.Instance.Deposit(amount);
	}

	#endregion

	#region Cars

	/// <summary>
	/// The old ID (Car.GetOldID) of the equipped car.
	/// </summary>
	public int GetEquippedVehicle()
	{
		return save._equippedCar;
	}

	public void SetEquippedVehicle(int oldID)
	{
		save._equippedCar = oldID;
	}

	/// <summary>
	/// The equipped car's record.
	/// </summary>
	public CarInfo GetCar()
	{
		return GetCar(ControlScript.Instance.carData.GetCarFromID(save._equippedCar).GetSaveName);
	}

	public CarInfo GetCar(Vehicles type)
	{
		return GetCar(ControlScript.Instance.carData.GetCarFromEnum(type).GetSaveName);
	}

	/// <summary>
	/// The stored record itself, so changes to it are saved by the next SaveLocal. Names match
	/// without spaces or case; a car without a record gets a new one, unlocked only for the equipped
	/// car, which the player always owns. The new record lists, not bought, every paint and pattern
	/// of the catalogue that the car can wear: the paint tab and the results screen's decal offer
	/// read the list.
	/// </summary>
	public CarInfo GetCar(string saveName)
	{
		int i = save.CheckCarExists(saveName);
		if (i >= 0)
			return save._carData[i];

		CarData data = ControlScript.Instance.carData;
		CarInfo car = new CarInfo();
		car.name = saveName.Replace(" ", string.Empty);
		car.paintBought = new Owned[0];
		car.unlocked = data.GetCarFromID(save._equippedCar).GetSaveName.ToLower() == car.name.ToLower();

		Car details = data.GetCarFromName(saveName);
		for (int p = 0; details != null && p < data.NumberOfPatterns; p++)
		{
			PatternData pattern = data.GetPatternbyInt(p);
			if (pattern.applicableVehicles.Length == 0 || Array.IndexOf(pattern.applicableVehicles, details.GetVehicleType) >= 0)
				car.AddPaint(pattern.name, false);
		}

		save.AddNewItem(car);
		return car;
	}

	public void SetCar(CarInfo car)
	{
		save.AddNewItem(car);
	}

	public void IncreaseCarUsage(string carSaveName)
	{
		GetCar(carSaveName).used++;
	}

	/// <summary>
	/// True when that car has bought the pattern; names match without spaces or case.
	/// </summary>
	public bool OwnPremiumSkins(string carName, string patternName)
	{
		int i = save.CheckCarExists(carName);
		if (i < 0 || save._carData[i].paintBought == null)
			return false;

		foreach (Owned paint in save._carData[i].paintBought)
		{
			if (paint.bought && paint.name.Replace(" ", string.Empty).ToLower() == patternName.Replace(" ", string.Empty).ToLower())
				return true;
		}
		return false;
	}

	#endregion

	#region Premium items

	/// <summary>
	/// An item not in the save comes back with no name and not bought.
	/// </summary>
	public Owned GetPremiumItem(string itemName)
	{
		int i = save.CheckPremiumItemExists(itemName);
		if (i < 0)
			return new Owned();
		return save._premiumContent[i];
	}

	public void EditPremiumItem(string itemName, bool bought)
	{
		Owned item = new Owned();
		item.name = itemName;
		item.bought = bought;
		save.AddNewItem(item);
	}

	#endregion

	#region Achievements

	/// <summary>
	/// An achievement not in the save comes back with a null name.
	/// </summary>
	public Achievements GetAchievement(string achievementName)
	{
		return save.CheckOwnAchievement(achievementName);
	}

	public void AddAchievement(Achievements achievement)
	{
		save.AddNewItem(achievement);
	}

	public void EditAchievement(string achievementName, bool unlocked, int progress)
	{
		save.EditAchievement(achievementName, unlocked, progress);
	}

	#endregion

	#region Scores

	public int GetScore(string key)
	{
		return save._scoreData.GetScore(key);
	}

	/// <summary>
	/// Stores the score; with keepBest it is stored only when higher than the saved one. upload
	/// also posts it to the score's leaderboard, if it has one.
	/// </summary>
	public void SetScore(string key, int value, bool keepBest = false, bool upload = false)
	{
		if (keepBest && save._scoreData.CheckScoreExists(key) && value <= save._scoreData.GetScore(key))
			return;

		save._scoreData.UpdateScore(key, value, upload);
	}

	public void IncrementScore(string key, int value, bool ascending = true, bool upload = true)
	{
		save._scoreData.IncrementScore(key, value, ascending, upload);
	}

	#endregion

	#region Daily login

	/// <summary>
	/// Pays the daily login bonus once a day. A login on the day after the last one continues the
	/// streak, a longer gap starts it again at day 1, and another login the same day gives nothing.
	/// It waits a frame, so the menu has opened before the bonus popup shows.
	/// </summary>
	IEnumerator DailyLogin()
	{
		yield return null;

		string today = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
		if (save._lastLoginDate == today)
			yield break;

		DateTime lastLogin;
		bool nextDay = DateTime.TryParseExact(save._lastLoginDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastLogin)
			&& lastLogin.AddDays(1).ToString(DateFormat, CultureInfo.InvariantCulture) == today;

		if (nextDay && save._loginCombo < loginRewards.Length)
			save._loginCombo++;
		else
			save._loginCombo = 1;

		save._lastLoginDate = today;
		save.loginCredits = loginRewards[save._loginCombo - 1];
		CurrencyManager.Instance.Deposit(save.loginCredits);
		SaveLocal();

		// Day 0 tells the popup this was the final day of the streak.
		bool finalDay = save._loginCombo == loginRewards.Length;
		int nextAmount = finalDay ? loginRewards[0] : loginRewards[save._loginCombo];
		MainUIControler.Instance.OpenDailyLogin(save.loginCredits, finalDay ? 0 : save._loginCombo, nextAmount);
	}

	#endregion
}
