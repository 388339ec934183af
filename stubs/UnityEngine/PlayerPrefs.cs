// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file in Engine.DataFolder as a device keeps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static bool dirty;
		static string FilePath { get { return Path.Combine(Engine.DataFolder, "playerprefs.txt"); } }

		// one line a key: kind (i, s), the key and the value, escaped
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), val = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") prefs[key] = int.Parse(val, CultureInfo.InvariantCulture);
						else prefs[key] = val;
					}
				return prefs;
			}
		}
		static void Set(string key, object value) { Prefs[key] = value; dirty = true; Save(); }
		static T Get<T>(string key, T def) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) { dirty = true; Save(); } }

		/// Writes the file (every change is written straight away, as a device would keep it).
		public static void Save()
		{
			if (!dirty || prefs == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string kind = p.Value is int ? "i" : "s";
				string val = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(val)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
			dirty = false;
		}
		internal static void Flush() { Save(); }
		/// Forgets what is in memory: the next read comes from the file again (as after a restart).
		internal static void Forget() { prefs = null; dirty = false; }
	}
}
