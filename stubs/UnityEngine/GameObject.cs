// Stand-in for the Unity engine (UnityEngine): GameObject -- name, tag, layer, active state, its components,
// Find by name or path, FindWithTag, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelfValue = true;
		internal bool prefabRoot;   // root of a prefab made by Engine.CreatePrefab: outside the scene
		internal bool keepOnLoad;   // DontDestroyOnLoad
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			this.components.Add(tr);
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public int layer;
		/// <summary>
		/// Any string is taken here, and null or empty becomes "Untagged", unlike Unity, which
		/// throws when the tag is not defined in the tag manager; CompareTag likewise only compares
		/// the strings.
		/// </summary>
		public string tag { get { return tagValue; } set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
		public bool CompareTag(string t) { return tagValue == t; }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = tr; t != null; t = t.parentT) if (!t.go.activeSelfValue) return false; return true; }
		}
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = IsLive;
			activeSelfValue = value;
			Engine.LiveChanged(this, was);
		}

		internal bool IsPrefabPart { get { return tr.root.go.prefabRoot; } }
		/// In the scene, active and not destroyed: its behaviours get messages.
		internal bool IsLive { get { return !destroyed && activeInHierarchy && !IsPrefabPart; } }

		// components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type need = ((RequireComponent)a).m_Type0;
				if (GetComponent(need) == null) AddComponent(need);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> r = new List<Component>();
			Collect(this, type, includeInactive, r);
			return r.ToArray();
		}
		static void Collect(GameObject g, Type type, bool includeInactive, List<Component> r)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			foreach (Transform ch in g.tr.children.ToArray()) Collect(ch.go, type, includeInactive, r);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tr; t != null; t = t.parentT)
				if (t.go.activeInHierarchy) { Component c = t.go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		static T[] Cast<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		// the Unity 4 shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		// messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.SendTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// finding
		/// An active object by name, or by path ("a/b/c", from a root object) when the name holds a '/'.
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				bool rootOnly = name.StartsWith("/");
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string first = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject g in Engine.SceneObjects())
				{
					if ((rootOnly && g.tr.parentT != null) || g.name != first || !g.activeInHierarchy) continue;
					if (cut < 0) return g;
					Transform t = g.tr.Find(path.Substring(cut + 1));
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			foreach (GameObject g in Engine.SceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined simply finds nothing here, unlike Unity, which throws for such
		/// a tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.SceneObjects()) if (g.tagValue == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Engine.SceneObjects()) if (g.tagValue == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}
}
