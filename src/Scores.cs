/*
 * Stores named integer scores in a serializable array that grows by one slot per new key, and maps
 * modes to score keys and keys to leaderboard IDs. The two setters find or append a key through
 * CheckKeyExists. Then, when save is true and GetGoogleID gives a non-empty ID, they pass the stored
 * score to GooglePlayManager.UploadScore.
 */
using UnityEngine;

[System.Serializable]
public class Scores
{
	[SerializeField]
	private scoreData[] _scoreData;
	
	public Scores()
	{
		_scoreData = new scoreData[0];
	}

	#region Score_Methods
	public void WipeData()
	{
		_scoreData = new scoreData[0];
	}

	/// <summary>
	/// An unknown key is appended: with 3 keys stored, the array grows to 4 and the key lands at
	/// index 3.
	/// </summary>
	public void UpdateScore(string key, int value, bool save = true)
	{
		int index = CheckKeyExists(key);
		if(index < 0)
		{
			index = _scoreData.Length;
			System.Array.Resize(ref _scoreData, _scoreData.Length + 1);
		}
		_scoreData[index].key = key;
		_scoreData[index].value = value;
		if(GetGoogleID(key) != string.Empty && save)
			GooglePlayManager.UploadScore(GetGoogleID(key), value);
	}

	/// <summary>
	/// A new key starts at 0, so decrementing it by 2 leaves -2.
	/// </summary>
	public void IncrementScore(string key, int value, bool AscendingScore = true, bool save = true)
	{
		int index = CheckKeyExists(key);
		if(index < 0)
		{
			index = _scoreData.Length;
			System.Array.Resize(ref _scoreData, _scoreData.Length + 1);
		}
		_scoreData[index].key = key;
		if(AscendingScore)
			_scoreData[index].value += value;
		else
			_scoreData[index].value -= value;
		
		if(GetGoogleID(key) != string.Empty && save)
			GooglePlayManager.UploadScore(GetGoogleID(key), _scoreData[index].value);
	}

	public bool CheckScoreExists(string key)
	{
		int index = CheckKeyExists(key);
		if(index < 0)
			return false;
		return true;
	}

	/// <summary>
	/// Missing keys read as 0, just like a stored 0; CheckScoreExists tells the two apart.
	/// </summary>
	public int GetScore(string key)
	{
		int i = CheckKeyExists(key);
		if(i >= 0)
			return _scoreData[i].value;
		return 0;
	}

	/// <summary>
	/// Keeps scanning after a match, so duplicate keys give the last index; -1 means the key is
	/// absent.
	/// </summary>
	private int CheckKeyExists(string key)
	{
		int index = -1;
		for(int i = 0; i < _scoreData.Length; i++)
		{
			if(_scoreData[i].key == key)
				index = i;
		}
		return index;
	}
	#endregion

	/// <summary>
	/// Modes not listed return string.Empty.
	/// </summary>
	public string GetScoreID(ModeType modeType)
	{
		string scoreKey = string.Empty;
		switch(modeType)
		{
		case ModeType.CoinMode:
			scoreKey = "CoinBest";
			break;
		case ModeType.EnduranceRaceMode:
			scoreKey = "EnduranceBest";
			break;
		case ModeType.FlagMode:
			scoreKey = "FlagBest";
			break;
		case ModeType.FreeRoam:
			scoreKey = "HighScore";
			break;
		case ModeType.InfectionMode:
			scoreKey = "InfectionZombieWins";
			break;
		}
		return scoreKey;
	}

	/// <summary>
	/// Keys without a leaderboard, and any unlisted key, give string.Empty, which stops the upload
	/// in both setters.
	/// </summary>
	public string GetGoogleID(string key)
	{
		switch(key)
		{
		case "CoinBest":
			return string.Empty;
		case "CoinWins":
			return "YOUR_COIN_WINS_LEADERBOARD_ID"; // wins
		case "FlagBest":
			return string.Empty;
		case "FlagWins":
			return "YOUR_FLAG_WINS_LEADERBOARD_ID"; // wins
		case "InfectionZombieWins":
			return "YOUR_ZOMBIE_WINS_LEADERBOARD_ID"; // zombie wins
		case "InfectionZombieTags":
			return string.Empty;
		case "InfectionSurvivorWins":
			return "YOUR_SURVIVOR_WINS_LEADERBOARD_ID"; // survivor wins
		case "bowlingScore":
			return string.Empty;
		case "pinballScore":
			return string.Empty;
		case "EnduranceBest":
			return "YOUR_ENDURANCE_LEADERBOARD_ID"; // distance
		case "TankShooterScore":
			return string.Empty;
		default:
			return string.Empty;
		}
	}
}
