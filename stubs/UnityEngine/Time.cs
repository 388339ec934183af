// Stand-in for the Unity engine (UnityEngine): Time, the game clock that Engine.Step advances 0.02 s a frame
// (times timeScale).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledD, fixedD, levelStart;
		static float delta, unscaledDelta;
		static bool inFixed;
		static float scale = 1f;

		public static float time { get { return inFixed ? (float)fixedD : (float)timeD; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelStart); } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f || value > 100f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
		}

		internal static void ResetClock()
		{
			timeD = unscaledD = fixedD = levelStart = 0;
			delta = unscaledDelta = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			inFixed = false;
		}
		internal static void BeginFrame(float frame)
		{
			frameCount++;
			unscaledDelta = frame;
			delta = frame * scale;
			unscaledD += frame;
			timeD += delta;
		}
		/// True while a FixedUpdate step is due (fixed time catches up with game time).
		internal static bool NextFixedStep()
		{
			// Fixed steps catch up with game time without limit, unlike Unity, which lets a
			// frame's fixed steps cover at most Time.maximumDeltaTime.
			if (fixedDeltaTime <= 0f || fixedD + fixedDeltaTime > timeD + 1e-6) return false;
			fixedD += fixedDeltaTime;
			inFixed = true;
			return true;
		}
		internal static void EndFixed() { inFixed = false; }
		internal static void LevelLoaded() { levelStart = timeD; }
	}
}
