// Stand-in for the Unity engine (UnityEngine): Input -- the keys the host presses (down for one frame),
// axes and buttons at rest.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		internal static void Press(KeyCode k) { pressed.Add(k); }
		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}
		internal static void ResetKeys() { pressed.Clear(); down.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
	}

	/// The keys the scripts read, with Unity's values.
	public enum KeyCode
	{
		Return = 13, Escape = 27, Backslash = 92, M = 109, Z = 122, F6 = 287,
	}
}
