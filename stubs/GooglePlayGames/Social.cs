// Stand-in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the
// active platform, its local user, and the scores reported, kept in memory (achievement progress
// is printed). Before Play Games is activated, Social.Active is Unity's built-in Local platform.
// Nobody is signed in at start; Authenticate signs in a local player on the next frame, as the
// service answers later.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { if (active == null) active = new Local(); return active; }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		/// <summary>For the host and tests after Engine.Reset: back to the signed-out Local platform.</summary>
		internal static void Reset()
		{
			active = null;
			Local.pending.Clear();
			GooglePlayGames.PlayGamesPlatform.Reset();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
	}

	/// <summary>
	/// Unity's built-in platform, in memory: one local player and the best score per board.
	/// </summary>
	public class Local : ISocialPlatform
	{
		internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly LocalUser user;

		public Local()
		{
			user = new LocalUser();
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
				Debug.Log("Social: achievement " + achievementID + " progress " + progress);
			Answer(callback, ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				long old;
				if (!scores.TryGetValue(board, out old) || score > old)
					scores[board] = score;
				Debug.Log("Social: score " + score + " reported to " + board);
			}
			Answer(callback, ok);
		}

		void Answer(Action<bool> callback, bool ok)
		{
			if (callback != null)
				Later(() => callback(ok));
		}

		// The service answers on a later frame: callbacks wait in this queue for the helper
		// object's next Update.
		internal static readonly List<Action> pending = new List<Action>();
		static SocialCallbacks runner;

		internal static void Later(Action action)
		{
			pending.Add(action);
			if (runner == null)
			{
				GameObject go = new GameObject("SocialCallbacks");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<SocialCallbacks>();
			}
		}

		class LocalUser : ILocalUser
		{
			bool signedIn;
			Texture2D avatar;

			public bool authenticated { get { return signedIn; } }
			public string userName { get { return signedIn ? "Local Player" : string.Empty; } }
			public string id { get { return signedIn ? "local" : string.Empty; } }
			public Texture2D image { get { return signedIn ? avatar : null; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: signing in the local player");
				Later(() =>
				{
					signedIn = true;
					if (avatar == null)
						avatar = new Texture2D(96, 96);
					if (callback != null)
						callback(true);
				});
			}
		}
	}

	/// <summary>Runs the queued service callbacks, one batch a frame.</summary>
	internal class SocialCallbacks : MonoBehaviour
	{
		void Update()
		{
			List<Action> now = new List<Action>(Local.pending);
			Local.pending.Clear();
			foreach (Action action in now)
				action();
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>
	/// The iOS platform: here the same in-memory platform. Present because SoloCoinMode,
	/// SoloFlagMode, SoloBowlingMode and SoloFreeRoam import its namespace; src uses nothing from it.
	/// </summary>
	public class GameCenterPlatform : Local
	{
	}
}
