// The start of the game without Unity: registers the levels and prefabs, loads level 1 and plays the
// engine's part from commands read one a line on standard input (a file can be piped in). What the game
// logs (Debug.Log) goes to the console; `screen` prints what the menus show.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Program
	{
		const string Help = "commands: call [object] Type.Method [args] | key KeyCode | touch object trigger | hit object other | wait seconds | screen | join name | leave name | host room mode | quit";

		public static int Main(string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--data") Engine.DataFolder = args[i + 1];
			Scenes.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (line == "quit") break;
				try { Run(line); }
				catch (Exception e) { Console.WriteLine("Error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message); }
			}
			return 0;
		}

		/// Runs one command (then at least one frame).
		public static void Run(string line)
		{
			List<string> a = Split(line);
			string cmd = a[0];
			switch (cmd)
			{
				case "call": Call(a); break;
				case "key": Engine.PressKey(Parse<KeyCode>(Arg(a, 1))); break;
				case "touch": Engine.Trigger(Find(Arg(a, 1)), Find(Arg(a, 2))); break;
				case "hit": Engine.Collide(Find(Arg(a, 1)), Find(Arg(a, 2))); break;
				case "wait": Engine.Run(float.Parse(Arg(a, 1), System.Globalization.CultureInfo.InvariantCulture)); return;
				case "screen": Console.Write(Screen()); return;
				case "join": PhotonServer.Join(Arg(a, 1)); break;
				case "leave": PhotonServer.Leave(Arg(a, 1)); break;
				case "host":
					Hashtable props = new Hashtable();
					props["mode"] = (int)Parse<ModeType>(Arg(a, 2));
					props["curScn"] = Scenes.City;
					PhotonServer.HostRoom(Arg(a, 1), props, 6, Arg(a, 1) + " host");
					break;
				default: throw new ArgumentException("unknown command '" + cmd + "'. " + Help);
			}
			Engine.Step();
		}

		/// A public method on the active component of that type (on the named object where several exist),
		/// as a tapped button's event calls it; a routine it returns runs as a coroutine.
		static void Call(List<string> a)
		{
			int at = Arg(a, 1).Contains(".") ? 1 : 2;
			string target = Arg(a, at);
			int dot = target.LastIndexOf('.');
			Type type = typeof(MainUIControler).Assembly.GetType(target.Substring(0, dot));
			if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("no component type " + target.Substring(0, dot));
			Component c = null;
			if (at == 2)
			{
				c = Find(a[1]).GetComponent(type);
				if (c == null) throw new ArgumentException(a[1] + " has no " + type.Name);
			}
			else
				foreach (Object o in Object.FindObjectsOfType(type))
					if (!(o is Behaviour) || ((Behaviour)o).enabled) { c = (Component)o; break; }
			if (c == null) throw new ArgumentException("no active " + type.Name);

			string name = target.Substring(dot + 1);
			int n = a.Count - at - 1;
			MethodInfo method = null;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				int required = 0;
				foreach (ParameterInfo p in ps) if (!p.HasDefaultValue) required++;
				if (m.Name == name && n >= required && n <= ps.Length) { method = m; break; }
			}
			if (method == null) throw new ArgumentException("no public method " + type.Name + "." + name + " taking " + n + " arguments");
			ParameterInfo[] pars = method.GetParameters();
			object[] values = new object[pars.Length];
			for (int i = 0; i < pars.Length; i++)
				values[i] = i < n ? Convert(a[at + 1 + i], pars[i].ParameterType) : pars[i].DefaultValue;
			object result = method.Invoke(c, values);
			if (result is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
			else if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(GameObject)) return Find(s);
			if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
			return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		static T Parse<T>(string s) { return (T)Enum.Parse(typeof(T), s, true); }

		static string Arg(List<string> a, int i)
		{
			if (i >= a.Count) throw new ArgumentException("missing argument. " + Help);
			return a[i];
		}

		/// An active object by name or path ("Parent/Child").
		static GameObject Find(string name)
		{
			GameObject g = GameObject.Find(name);
			if (g == null) throw new ArgumentException("no active object " + name);
			return g;
		}

		/// Words split on spaces; "double quotes" keep spaces in one word.
		static List<string> Split(string line)
		{
			List<string> r = new List<string>();
			StringBuilder w = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char ch in line)
			{
				if (ch == '"') { quoted = !quoted; any = true; }
				else if (ch == ' ' && !quoted) { if (any) r.Add(w.ToString()); w.Clear(); any = false; }
				else { w.Append(ch); any = true; }
			}
			if (any) r.Add(w.ToString());
			return r;
		}

		/// MainUIControler's state and every non-empty text of an active, visible label (the open popup's
		/// too), in hierarchy order.
		public static string Screen()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("[screen] " + (MainUIControler.Instance ? MainUIControler.Instance.GetState().ToString() : "no menu"));
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				if (t.parent == null) Labels(t, s);
			return s.ToString();
		}

		static void Labels(Transform t, StringBuilder s)
		{
			if (!t.gameObject.activeSelf) return;
			UIRect rect = t.GetComponent<UIRect>();
			if (rect != null && rect.alpha <= 0f) return;
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text.Trim().Length > 0)
				s.AppendLine("  " + label.text.Trim().Replace("\n", " | "));
			for (int i = 0; i < t.childCount; i++) Labels(t.GetChild(i), s);
		}
	}
}
