// Stand-in for the Unity engine (UnityEngine): Application (level loading through the builders the host
// registered, paths, platform; OpenURL and Quit print what they would do), Resources (prefabs the host
// registered), Debug (to the console), Screen, QualitySettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXWebPlayer = 3, WindowsWebPlayer = 5, LinuxPlayer = 13,
	}

	public static class Application
	{
		internal static int loadedLevelValue;
		internal static string loadedLevelNameValue = "";
		internal static void ResetState() { loadedLevelValue = 0; loadedLevelNameValue = ""; targetFrameRate = -1; }

		public static int loadedLevel { get { return loadedLevelValue; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		/// The level is loaded at the end of the frame: the current objects go (but DontDestroyOnLoad ones), the
		/// level's builder runs, then OnLevelWasLoaded(index) goes to every script.
		public static void LoadLevel(int index) { Engine.RequestLoad(index, false, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.LevelIndex(name), false, null); }
		public static AsyncOperation LoadLevelAsync(int index) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(index, false, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(index, true, op); return op; }

		public static string persistentDataPath { get { return Engine.DataFolder; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { Console.WriteLine("[Application] Quit"); }
	}

	public static class Resources
	{
		/// The prefab registered by Engine.CreatePrefab under that name.
		public static Object Load(string path)
		{
			GameObject g;
			return Engine.prefabs.TryGetValue(path, out g) && g ? g : null;
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o == null || systemTypeInstance.IsInstanceOfType(o)) return o;
			return typeof(Component).IsAssignableFrom(systemTypeInstance) ? ((GameObject)o).GetComponent(systemTypeInstance) : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}


	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
