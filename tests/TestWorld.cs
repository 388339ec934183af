using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine and the stand-ins are global state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with an empty scene, a fresh data folder (save file, PlayerPrefs) and the
/// stand-ins back at their start; the engine's log is kept so a test can check nothing threw.
/// </summary>
public abstract class TestWorld : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	protected TestWorld()
	{
		Engine.Reset();
		Engine.DataFolder = folder;
		ResetStandIns();
		Console.SetOut(log);
	}

	static void ResetStandIns()
	{
		Unibiller.Reset();
		UnityEngine.Social.Reset();
		AdmobAdAgent.Reset();
		MoreGamers.Reset();
		OneSignal.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	/// <summary>What the engine logged; exceptions caught in messages and coroutines show as "Exception:".</summary>
	protected string Log { get { return log.ToString(); } }

	/// Starts the game through the host's scenes as the player does: the engine and the stand-ins
	/// start afresh, the data folder is kept, so a second call is a restart on the same data.
	protected static void Boot()
	{
		Engine.Reset();
		ResetStandIns();
		PhotonServer.Reset();
		Host.Scenes.Start();
		Engine.Run(0.5f);
	}

	/// Runs the host's commands one after the other.
	protected static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Host.Program.Run(c);
	}

	/// What the host shows (see Host.Program.Screen).
	protected static string Screen()
	{
		return Host.Program.Screen();
	}

	protected static int Credits { get { return (int)CurrencyManager.Instance.CheckBalance(); } }

	protected static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	protected static T Get<T>(object target, string field)
	{
		return (T)Field(target, field).GetValue(target);
	}

	static FieldInfo Field(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
				return f;
		}
		throw new ArgumentException(target.GetType().Name + " has no field " + name);
	}

	/// <summary>The persistent manager's SaveGameHandler, which loads the save in Awake.</summary>
	protected static SaveGameHandler NewHandler()
	{
		return new GameObject("Managers").AddComponent<SaveGameHandler>();
	}

	protected static SaveGame SaveOf(SaveGameHandler handler)
	{
		return Get<SaveGame>(handler, "save");
	}

	/// <summary>Gives every empty inspector reference (widgets, buttons, objects) of a menu script
	/// an object of its own under it, as the scene would; with names given, only those.</summary>
	protected static void Wire(Component c, params string[] only)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (f.GetValue(c) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
				|| (only.Length > 0 && Array.IndexOf(only, f.Name) < 0))
				continue;
			if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
			{
				GameObject child = new GameObject(f.Name);
				child.transform.parent = c.transform;
				f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.transform);
			}
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
			{
				GameObject child = new GameObject(f.Name);
				child.transform.parent = c.transform;
				f.SetValue(c, child.AddComponent(f.FieldType));
			}
		}
	}
}
