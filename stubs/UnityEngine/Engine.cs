// Stand-in for the Unity engine (UnityEngine): the player loop, played by the host and the tests through the
// public static class Engine (levels, prefabs, frames, keys, contacts), and the engine's own bookkeeping:
// messages by reflection, Awake/OnEnable held back while a hierarchy is built, Invoke, coroutines,
// Destroy at the end of the frame, Instantiate and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step advances the game clock by this fixed 0.02 s (scaled by Time.timeScale),
		/// whereas in Unity a frame's length follows real elapsed time.
		/// </summary>
		internal const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double at; }
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Stack<List<MonoBehaviour>> holds = new Stack<List<MonoBehaviour>>();

		internal class LevelLoad { public int index; public bool additive; public AsyncOperation op; }
		internal static LevelLoad pendingLoad;

		static string dataFolder;
		/// Folder for PlayerPrefs and Application.persistentDataPath (default: env GAME_DATA_DIR, else ./savedata).
		public static string DataFolder
		{
			get
			{
				if (dataFolder == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataFolder = Path.GetFullPath(string.IsNullOrEmpty(env) ? "savedata" : env);
				}
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set { PlayerPrefs.Flush(); dataFolder = Path.GetFullPath(value); PlayerPrefs.Forget(); }
		}

		/// Destroys every object (DontDestroyOnLoad ones too), forgets levels and prefabs, sets the clock to 0.
		public static void Reset()
		{
			holds.Clear();
			foreach (GameObject g in objects.ToArray()) if (g.tr.parentT == null) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			levels.Clear();
			prefabs.Clear();
			invokes.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			pendingLoad = null;
			Time.ResetClock();
			Input.ResetKeys();
			Application.ResetState();
			AudioListener.volume = 1f;
			QualitySettings.SetQualityLevel(3);
			Physics.solverIterationCount = 6;
			PlayerPrefs.Flush();
			PlayerPrefs.Forget();
		}

		/// Application.LoadLevel(index) or LoadLevel(name) runs build to make the level's objects.
		public static void RegisterLevel(int index, string name, Action build) { levels[index] = new KeyValuePair<string, Action>(name, build); }

		/// A root object outside the scene: no messages, not found by Find; Resources.Load(name) returns it.
		public static GameObject CreatePrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefabRoot = true;
			prefabs[name] = g;
			return g;
		}

		/// One frame of 0.02 s game time (times Time.timeScale).
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.started && b.onEnabledSent && !b.destroyed) { b.started = true; Call(b, "Start"); }
			while (Time.NextFixedStep())
			{
				ForLive("FixedUpdate");
				RunCoroutines(2);
			}
			Time.EndFixed();
			Input.NextFrame();
			ForLive("Update");
			RunCoroutines(0);
			RunInvokes();
			ForLive("LateUpdate");
			RunCoroutines(1);
			foreach (KeyValuePair<Object, double> d in toDestroy.ToArray())
				if (d.Value <= Time.timeD) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLoad != null) DoLoad();
		}

		/// Step() repeated seconds/0.02 times.
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++) Step();
		}

		/// The key is down during the next frame only.
		public static void PressKey(KeyCode k) { Input.Press(k); }

		/// OnTriggerEnter(b's Collider) to a's scripts and (a's Collider) to b's.
		public static void Trigger(GameObject a, GameObject b)
		{
			Collider ca = ColliderOf(a), cb = ColliderOf(b);
			SendContact(a, "OnTriggerEnter", cb);
			SendContact(b, "OnTriggerEnter", ca);
		}

		/// OnCollisionEnter(Collision) both ways.
		public static void Collide(GameObject a, GameObject b)
		{
			Collider ca = ColliderOf(a), cb = ColliderOf(b);
			SendContact(a, "OnCollisionEnter", Collision.Between(a, ca, b));
			SendContact(b, "OnCollisionEnter", Collision.Between(b, cb, a));
		}
		static Collider ColliderOf(GameObject g) { Collider c = g.GetComponent<Collider>(); return c != null ? c : g.GetComponentInChildren<Collider>(); }
		static void SendContact(GameObject g, string message, object arg)
		{
			if (g == null || !g.IsLive) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, message, arg);
		}

		/// Calls that method by name on every active, enabled MonoBehaviour in the scene.
		internal static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.onEnabledSent && !b.destroyed) Call(b, method, args);
		}

		// ---- scene queries

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.IsPrefabPart) yield return g;
		}
		internal static List<Object> FindAll(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		// ---- messages

		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methodCache = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		/// The script's method of that name (public or private, its own or a base class's), the overload taking
		/// argCount arguments first, else the one with the fewest parameters.
		internal static MethodInfo FindMethod(Type type, string name, int argCount = 0)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, argCount);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					int cur = m == null ? -1 : m.GetParameters().Length;
					if (m == null || (n == argCount && cur != argCount) || ((n == argCount) == (cur == argCount) && n < cur)) m = mi;
				}
			methodCache[key] = m;
			return m;
		}

		/// Calls a message; a routine it returns runs as a coroutine. False when the script has no such method.
		internal static bool Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method, args == null ? 0 : args.Length);
			if (m == null) return false;
			object r = Invoke(b, m, args);
			IEnumerator e = r as IEnumerator;
			if (e != null && !b.destroyed) StartCoroutine(b, e, method);
			return true;
		}
		/// Calls a method by name and returns its result (used by StartCoroutine(string)).
		internal static object CallMethod(MonoBehaviour b, string method, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method, args.Length);
			return m == null ? null : Invoke(b, m, args);
		}
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				if (args != null && i < args.Length) a[i] = args[i];
				else if (ps[i].HasDefaultValue) a[i] = ps[i].DefaultValue;
				else if (ps[i].ParameterType.IsValueType) a[i] = Activator.CreateInstance(ps[i].ParameterType);
			}
			try { return m.Invoke(target, a); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
		/// SendMessage: to every script on the object that has the method.
		internal static bool SendTo(GameObject g, string method, object value)
		{
			bool any = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					any |= Call((MonoBehaviour)c, method, value == null ? new object[0] : new object[] { value });
			return any;
		}
		static void ForLive(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.onEnabledSent && !b.destroyed) Call(b, message);
		}

		// ---- Awake / OnEnable / OnDisable

		internal static void BeginHold() { holds.Push(new List<MonoBehaviour>()); }
		internal static void EndHold()
		{
			List<MonoBehaviour> held = holds.Pop();
			if (holds.Count > 0) { holds.Peek().AddRange(held); return; }
			foreach (MonoBehaviour b in held) if (!b.destroyed && b.go.IsLive) Activate(b);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (b.go.IsLive) Activate(b);
		}
		static void Activate(MonoBehaviour b)
		{
			if (holds.Count > 0) { if (!holds.Peek().Contains(b)) holds.Peek().Add(b); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabledValue && !b.onEnabledSent && !b.destroyed && b.go.IsLive) { b.onEnabledSent = true; Call(b, "OnEnable"); }
		}
		static void Deactivate(MonoBehaviour b)
		{
			StopCoroutines(c => c.owner == b);
			if (b.onEnabledSent) { b.onEnabledSent = false; Call(b, "OnDisable"); }
		}
		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || !b.go.IsLive) return;
			if (b.enabledValue) Activate(b);
			else if (b.onEnabledSent) { b.onEnabledSent = false; Call(b, "OnDisable"); }
		}
		/// After SetActive or a parent change: sends Awake/OnEnable or OnDisable through the hierarchy.
		internal static void LiveChanged(GameObject g, bool was)
		{
			bool now = g.IsLive;
			if (now != was) Propagate(g, now);
		}
		static void Propagate(GameObject g, bool now)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) { if (now) Activate((MonoBehaviour)c); else Deactivate((MonoBehaviour)c); }
			foreach (Transform ch in g.tr.children.ToArray()) if (ch.go.activeSelfValue) Propagate(ch.go, now);
		}

		// ---- Destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
		}
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null)
			{
				if (g.IsLive) Propagate(g, false);
				DestroyTree(g);
				if (g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
			}
			else if (c is Transform) DestroyNow(c.go);
			else if (c != null)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					Deactivate(b);
					if (b.awoken) Call(b, "OnDestroy");
					Forget(b);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
				foreach (KeyValuePair<string, GameObject> p in new List<KeyValuePair<string, GameObject>>(prefabs)) if (p.Value == obj) prefabs.Remove(p.Key);
			}
		}
		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) { if (b.awoken) Call(b, "OnDestroy"); Forget(b); }
				c.destroyed = true;
			}
			foreach (Transform ch in g.tr.children.ToArray()) DestroyTree(ch.go);
			g.destroyed = true;
			objects.Remove(g);
		}
		static void Forget(MonoBehaviour b)
		{
			b.destroyed = true;
			behaviours.Remove(b);
			invokes.RemoveAll(i => i.owner == b);
			StopCoroutines(c => c.owner == b);
		}

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour b, string method, float time)
		{
			if (FindMethod(b.GetType(), method) == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called."); return; }
			invokes.Add(new InvokeEntry { owner = b, method = method, at = Time.timeD + Math.Max(0f, time) });
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.at > Time.timeD + 1e-6 || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!b.go.IsLive) { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { owner = b, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.FindAll(which)) c.done = true;
			coroutines.RemoveAll(which);
		}
		static void Advance(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!more || c.done)
			{
				c.done = true;
				coroutines.Remove(c);
				// a routine waiting for this one goes on straight away
				foreach (Coroutine p in coroutines.ToArray()) if (p.waitFor == c && !p.done) Advance(p);
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds) c.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			c.waitFor = y;
			if (y is Coroutine && ((Coroutine)y).done) Advance(c);
		}
		/// phase 0: after Update, 1: end of frame, 2: after FixedUpdate.
		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				object w = c.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == 1;
				else if (w is WaitForFixedUpdate) ready = phase == 2;
				else if (phase != 0) ready = false;
				else if (w is WaitForSeconds) ready = c.yieldFrame < Time.frameCount && Time.timeD >= c.resumeAt - 1e-6;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = c.yieldFrame < Time.frameCount;
				if (ready) Advance(c);
			}
		}

		// ---- Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject;
			if (original is Component) g = ((Component)original).go;
			if (g == null)
			{
				// Objects other than materials and meshes are copied memberwise here, so they
				// share their arrays, lists and other references with the original, whereas Unity
				// copies their serialized fields through serialization.
				Object copy = original is Material ? ((Material)original).Copy() : original is Mesh ? Copier.ShallowMesh((Mesh)original) : (Object)Copier.ShallowCopy(original);
				copy.instanceId = Copier.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			BeginHold();
			Object result;
			try
			{
				Dictionary<object, object> map = new Dictionary<object, object>();
				GameObject root = CopyTree(g, map);
				root.name = g.name + "(Clone)";
				root.tr.lp = position ?? g.tr.position;
				root.tr.lr = rotation ?? g.tr.rotation;
				foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
					if (p.Key is Component && !(p.Key is Transform)) Copier.CopyComponent((Component)p.Key, (Component)p.Value, map);
				result = (Object)map[original];
			}
			finally { EndHold(); }
			return result;
		}
		static GameObject CopyTree(GameObject g, Dictionary<object, object> map)
		{
			GameObject n = new GameObject(g.name);
			map[g] = n;
			map[g.tr] = n.tr;
			n.tag = g.tag;
			n.layer = g.layer;
			n.activeSelfValue = g.activeSelfValue;
			n.tr.lp = g.tr.lp; n.tr.lr = g.tr.lr; n.tr.ls = g.tr.ls;
			foreach (Component c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = n;
				n.components.Add(nc);
				map[c] = nc;
				MonoBehaviour b = nc as MonoBehaviour;
				if (b != null) { behaviours.Add(b); holds.Peek().Add(b); }
			}
			foreach (Transform ch in g.tr.children)
			{
				GameObject nch = CopyTree(ch.go, map);
				nch.tr.parentT = n.tr;
				n.tr.children.Add(nch.tr);
			}
			return n;
		}

		// ---- levels

		internal static void RequestLoad(int index, bool additive, AsyncOperation op)
		{
			if (!levels.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			pendingLoad = new LevelLoad { index = index, additive = additive, op = op };
		}
		internal static int LevelIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> p in levels) if (p.Value.Key == name) return p.Key;
			return -1;
		}
		static void DoLoad()
		{
			LevelLoad load = pendingLoad;
			pendingLoad = null;
			if (!load.additive)
			{
				foreach (GameObject g in SceneObjects())
					if (!g.destroyed && g.tr.parentT == null && !g.keepOnLoad) DestroyNow(g);
				toDestroy.RemoveAll(d => Object.IsNull(d.Key));
				Application.loadedLevelValue = load.index;
				Application.loadedLevelNameValue = levels[load.index].Key;
				Time.LevelLoaded();
			}
			BeginHold();
			try { levels[load.index].Value(); }
			finally { EndHold(); }
			if (load.op != null) load.op.doneValue = true;
			Broadcast("OnLevelWasLoaded", load.index);
		}
	}
}
