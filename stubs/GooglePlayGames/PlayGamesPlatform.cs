// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): the Play
// Games platform, kept in memory like Unity's Local platform it builds on. Activate makes it
// Social.Active; not signed in at start; LoadScores answers on a later frame; ShowLeaderboardUI
// prints the scores reported to it.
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

		/// <summary>Answers on a later frame; the game only checks that an answer came.</summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			Later(() => callback(new LeaderboardScoreData()));
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		PlayerCentered
	}

	public enum LeaderboardCollection
	{
		Public
	}

	public enum LeaderboardTimeSpan
	{
		AllTime
	}

	/// <summary>What LoadScores answers; the game reads none of its entries.</summary>
	public class LeaderboardScoreData
	{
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
