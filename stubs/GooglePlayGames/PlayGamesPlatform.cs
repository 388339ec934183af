// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): the Play
// Games platform, kept in memory like Unity's Local platform it builds on. Activate makes it
// Social.Active; not signed in at start; LoadScores answers with the scores reported to it;
// ShowLeaderboardUI prints.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public partial class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			if (DebugLogEnabled)
				Debug.Log("PlayGames: initialised (saved games " + (config.savedGamesEnabled ? "on" : "off") + ")");
		}

		public static void Activate()
		{
			Social.Active = Instance;
			if (DebugLogEnabled)
				Debug.Log("PlayGames: activated as Social.Active");
		}

		internal static void Reset()
		{
			instance = null;
			DebugLogEnabled = false;
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long best;
			string shown = scores.TryGetValue(leaderboardId, out best) ? localUser.userName + " " + best : "no scores";
			Debug.Log("PlayGames: leaderboard " + leaderboardId + ": " + shown);
		}

		/// <summary>
		/// Answers on a later frame with the local player's best score on that board, the only
		/// entry this platform knows; not signed in, the answer is not valid and empty.
		/// </summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			LeaderboardScoreData data = new LeaderboardScoreData(leaderboardId, localUser.authenticated);
			long best;
			if (data.Valid && rowCount > 0 && scores.TryGetValue(leaderboardId, out best))
			{
				data.PlayerScore = new Score(leaderboardId, best, localUser.id, 1);
				data.Scores = new IScore[] { data.PlayerScore };
			}
			Later(() => callback(data));
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
		}

		class Score : IScore
		{
			public Score(string board, long value, string user, int rank)
			{
				leaderboardID = board;
				this.value = value;
				userID = user;
				this.rank = rank;
			}

			public string leaderboardID { get; private set; }
			public long value { get; private set; }
			public string userID { get; private set; }
			public int rank { get; private set; }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores,
		PlayerCentered
	}

	public enum LeaderboardCollection
	{
		Public,
		Social
	}

	public enum LeaderboardTimeSpan
	{
		Daily,
		Weekly,
		AllTime
	}

	public class LeaderboardScoreData
	{
		public LeaderboardScoreData(string id, bool valid)
		{
			Id = id;
			Valid = valid;
			Scores = new IScore[0];
		}

		public string Id { get; private set; }
		public bool Valid { get; private set; }
		public IScore PlayerScore { get; internal set; }
		public IScore[] Scores { get; internal set; }
	}

	public class PlayGamesClientConfiguration
	{
		internal bool savedGamesEnabled;

		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames()
			{
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration { savedGamesEnabled = savedGames };
			}
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Present because GooglePlayManager.cs imports this namespace; src uses nothing from it.
	/// </summary>
	public class Participant
	{
	}
}
