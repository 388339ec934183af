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
		const string Help = "commands: call [object] Type.Method [args] | send object Method | type object text | key KeyCode | touch object trigger | hit object other | wait seconds | screen | join name [room] | leave name | prop name key value | rpc name object Method [args] | spawn name prefab object | host room mode | network on|off | push \"text\" [credits] | quit";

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
				case "send": Find(Arg(a, 1)).SendMessage(Arg(a, 2)); break;
				case "type": Find(Arg(a, 1)).GetComponent<UIInput>().value = Arg(a, 2); break;
				case "key": Engine.PressKey(Parse<KeyCode>(Arg(a, 1))); break;
				case "touch": Engine.Trigger(Find(Arg(a, 1)), Find(Arg(a, 2))); break;
				case "hit": Engine.Collide(Find(Arg(a, 1)), Find(Arg(a, 2))); break;
				case "wait": Engine.Run(float.Parse(Arg(a, 1), System.Globalization.CultureInfo.InvariantCulture)); return;
				case "screen": Console.Write(Screen()); return;
				case "join": Join(Arg(a, 1), a.Count > 2 ? a[2] : null); break;
				case "leave": PhotonServer.Leave(Arg(a, 1)); break;
				case "prop": Prop(Other(Arg(a, 1)), Arg(a, 2), Arg(a, 3)); break;
				case "rpc": Rpc(a); break;
				case "spawn":
					Transform at = Find(Arg(a, 3)).transform;
					// Named after its owner, so that commands can tell it from this player's own.
					PhotonServer.Instantiate(Other(Arg(a, 1)), Arg(a, 2), at.position, at.rotation).name = a[1] + a[2];
					break;
				case "network": PhotonServer.reachable = Arg(a, 1) != "off"; break;
				case "push":
					Dictionary<string, object> note = new Dictionary<string, object>();
					if (a.Count > 2) note["Credits"] = Arg(a, 2);
					OneSignal.Deliver(Arg(a, 1), note, true);
					break;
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

		/// Another player joins the room (the one this client is in when none is named) as a client of this
		/// game does: with the properties every client publishes (CustomPropertiesHelper.GenerateHashtable)
		/// and, in this client's room once the city map is loaded, its car ("<name>Car").
		static void Join(string name, string room)
		{
			Hashtable props = new Hashtable();
			props["state"] = PlayerState.None;
			props["playerLevel"] = 0;
			props["pattern"] = "White";
			props["colour"] = Vector3.zero;
			props["paintType"] = PaintType.basic;
			props["currentCar"] = 0;
			props["zombieID"] = 0;
			int place = PhotonNetwork.playerList.Length;
			PhotonPlayer player = PhotonServer.Join(name, room, props);
			Engine.Step();   // the server lets it in
			MapController map = RandomMatchmaker.Instance ? RandomMatchmaker.Instance.gameMap : null;
			if (Array.IndexOf(PhotonNetwork.otherPlayers, player) >= 0 && map != null && Application.loadedLevel == Scenes.City)
			{
				Transform spawn = map._variedStartPositions[Math.Min(place, map._variedStartPositions.Length - 1)].transform;
				// Named after its driver, so that commands can tell it from this player's car.
				PhotonServer.Instantiate(player, Catalogue.Cars[0].GetPrefabName(true), spawn.position, spawn.rotation).name = name + "Car";
			}
		}

		/// Another player in this client's room.
		static PhotonPlayer Other(string name)
		{
			PhotonPlayer player = Array.Find(PhotonNetwork.otherPlayers, p => p.name == name);
			if (player == null) throw new ArgumentException("no other player named " + name + " in the room");
			return player;
		}

		/// That player's client sets one of its custom properties, of the type it already has (an int where
		/// it has none, as the score).
		static void Prop(PhotonPlayer player, string key, string value)
		{
			object old = player.customProperties[key];
			Hashtable props = new Hashtable();
			props[key] = Convert(value, old != null ? old.GetType() : typeof(int));
			PhotonServer.SetPlayerProperties(player, props);
		}

		/// `rpc name object Method [args]`: that player's client calls the RPC through the object's PhotonView;
		/// the args are converted to the parameters of the [RPC] method of that name.
		static void Rpc(List<string> a)
		{
			PhotonPlayer sender = Other(Arg(a, 1));
			PhotonView view = Find(Arg(a, 2)).GetPhotonView();
			int n = a.Count - 4;
			foreach (MonoBehaviour script in view.GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != Arg(a, 3) || !m.IsDefined(typeof(RPC), true) || (ps.Length != n && (ps.Length != n + 1 || ps[n].ParameterType != typeof(PhotonMessageInfo)))) continue;
					object[] values = new object[n];
					for (int i = 0; i < n; i++) values[i] = Convert(a[4 + i], ps[i].ParameterType);
					PhotonServer.RPC(sender, view, m.Name, values);
					return;
				}
			throw new ArgumentException("no [RPC] method " + Arg(a, 3) + " taking " + n + " arguments on " + a[2]);
		}

		/// A public method on the active component of that type (on the named object where several exist),
		/// as a tapped button's event calls it; a routine it returns runs as a coroutine.
		static void Call(List<string> a)
		{
			// the first word is the object when it names no type (object names may hold dots, e.g. "MultiPlayer.Option1")
			int dot1 = Arg(a, 1).LastIndexOf('.');
			int at = dot1 > 0 && typeof(MainUIControler).Assembly.GetType(a[1].Substring(0, dot1)) != null ? 1 : 2;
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
			if (t == typeof(Hashtable))
			{
				// key=value pairs, comma-separated; a whole number is an int, x,y,z a Vector3
				Hashtable h = new Hashtable();
				string key = null;
				foreach (string part in s.Split(','))
				{
					int eq = part.IndexOf('=');
					if (eq < 0) { h[key] += "," + part; continue; }
					key = part.Substring(0, eq);
					h[key] = part.Substring(eq + 1);
				}
				foreach (object k in new List<object>(h.Keys))
				{
					string v = (string)h[k];
					int i;
					h[k] = int.TryParse(v, out i) ? (object)i : v.Contains(",") ? Convert(v, typeof(Vector3)) : v;
				}
				return h;
			}
			if (t == typeof(Vector3)) { string[] v = s.Split(','); return new Vector3((float)Convert(v[0], typeof(float)), (float)Convert(v[1], typeof(float)), (float)Convert(v[2], typeof(float))); }
			return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		static T Parse<T>(string s) { return (T)Enum.Parse(typeof(T), s, true); }

		static string Arg(List<string> a, int i)
		{
			if (i >= a.Count) throw new ArgumentException("missing argument. " + Help);
			return a[i];
		}

		/// An active object by name or path ("Parent/Child"); "name#2" is the second active one of the
		/// siblings with that name (clones of one template, e.g. the garage's tiles).
		static GameObject Find(string name)
		{
			int n = 1, hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
			else n = 1;
			GameObject g = GameObject.Find(name);
			if (g != null && n > 1)
			{
				Transform parent = g.transform.parent;
				g = null;
				for (int i = 0, seen = 0; parent != null && i < parent.childCount && g == null; i++)
				{
					GameObject c = parent.GetChild(i).gameObject;
					if (c.name == name.Substring(name.LastIndexOf('/') + 1) && c.activeInHierarchy && ++seen == n) g = c;
				}
			}
			if (g == null) throw new ArgumentException("no active object " + name + (n > 1 ? "#" + n : ""));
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
			if (rect != null && rect.alpha < 0.001f) return;   // faded out (a fade by steps may leave a residue)
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text.Trim().Length > 0)
				s.AppendLine("  " + label.text.Trim().Replace("\n", " | "));
			for (int i = 0; i < t.childCount; i++) Labels(t.GetChild(i), s);
		}
	}
}
