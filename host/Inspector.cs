// The inspector's part of the scenes: what Unity would read from the scene and prefab files. Fill gives
// every inspector reference still unset (a public or [SerializeField] field of a GameObject, Transform,
// component or asset type) a new child object of that type, named after the field, the way a scene
// wires its parts; a reference to a manager (a class with a static instance of itself) goes to the
// one in the scene instead. Arrays, lists and strings left null become empty, as Unity's serializer
// leaves them. Values that jobs read are written by hand in Scenes and Prefabs, with Set and Get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Inspector
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// Fields the scripts set themselves at run time (state, not scene wiring): left null.
		static readonly HashSet<string> RunTime = new HashSet<string>
		{
			"ControlScript._carData", "ControlScript.newVehicle", "ControlScript.DebugVehicle", "CameraScript.target", "SparkScript.target",
			"MainUIControler.VIcon", "NotificationPannel.AchievementDisplay", "CustomiseMenuControler.currentCar",
			"GameUIControlScript.gameUI", "RandomMatchmaker.gameMode", "RandomMatchmaker.gameMap", "RandomMatchmaker.flagObject",
			"RandomMatchmaker.BonusPlane", "RandomMatchmaker.BonusDropCrate", "FlagMode.flagObject", "EnduranceRaceMode.RaceMap",
			"RaceMode.RaceMap", "TargetArrow.targetObject", "TargetArrow.childRenderers", "ResultsCam.Target",
			"PinballMode.spManager", "PinballMode.bumpers", "PinballColliders.pinballMode", "ShootingRangeMode._spManager",
			"SoloCoinMode.spManager", "SoloFlagMode.spManager", "SurvivalMode.spManager", "SoloCoin.coinMode", "CoinPickup.ModeControl",
			"VehicleParent.TheHorn", "VehicleParent.wheels", "VehicleParent.norm", "VehicleInfectionScript.gameMode",
			"ZombieCollider.photonView", "ZombieCollider.infectionScript", "ZombieEffect.rend", "TextureScroll.rend", "EnemyInfo.label",
			"SpinScript.parentPhysics", "SpinScript.wheel", "ShootingMode.weaponGOs", "ShootingMode.weapons", "ProjectileBase.transformCache",
			"ProjectileBase.enemyView", "ProjectileBase.playerTransform", "ProjectileWeapon.tempPlayer", "CarWheelColScript.wheelCol",
			"BowlingPinManager._bowlingPins", "FloorPiece._connectionPosition", "FloorPiece.myParentPool", "BowlingPin.bm",
			"Pooling._template", "Pooling._activeObjects", "Pooling._inactiveObjects", "UIButtonColor.tweenTarget", "UIDragScrollView.scrollView",
		};

		/// Fills the unset references of every script under root (inactive parts too).
		public static void Fill(GameObject root, int depth = 2)
		{
			Transform top = root.transform.root;
			bool prefab = Resources.Load(top.name) == top.gameObject;
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true)) FillScript(b, depth, prefab);
			// blank art: every renderer draws with a plain material, every mesh filter holds an empty mesh
			foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
				if (r.sharedMaterial == null) r.sharedMaterial = new Material((Shader)null) { name = "Blank" };
			foreach (MeshFilter m in root.GetComponentsInChildren<MeshFilter>(true))
				if (m.sharedMesh == null) m.sharedMesh = new Mesh();
		}

		static void FillScript(MonoBehaviour b, int depth, bool prefab)
		{
			for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour) && t.Namespace != "UnityEngine"; t = t.BaseType)
				FillFields(b, t, b.transform, "", depth, prefab);
		}

		/// The fields of a script, or of a [Serializable] struct or class inside one (one level down).
		static void FillFields(object holder, Type t, Transform parent, string prefix, int depth, bool prefab)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsNotSerialized) continue;
				bool wired = !f.IsDefined(typeof(HideInInspector), false) && !RunTime.Contains(t.Name + "." + f.Name);
				Type ft = f.FieldType;
				object v = f.GetValue(holder);
				if (ft == typeof(string)) { if (v == null) f.SetValue(holder, ""); }
				else if (ft.IsArray) { if (v == null) f.SetValue(holder, Array.CreateInstance(ft.GetElementType(), 0)); }
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(holder, Activator.CreateInstance(ft)); }
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if ((Object)v != null || !wired) continue;
					Object made = Make(ft, parent, prefix + f.Name, depth, prefab);
					if (made != null) f.SetValue(holder, made);
				}
				else if (prefix == "" && wired && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == typeof(MainUIControler).Assembly && !ft.IsEnum)
				{
					if (v == null) v = Activator.CreateInstance(ft, true);
					FillFields(v, ft, parent, f.Name + ".", depth, prefab);
					f.SetValue(holder, v);
				}
			}
		}

		static Object Make(Type type, Transform parent, string name, int depth, bool prefab)
		{
			if (type == typeof(Object)) type = typeof(GameObject);
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? (Object)Activator.CreateInstance(type, true) : null;
			if (IsManager(type))
				return prefab ? null : Object.FindObjectOfType(type);
			if (depth < 0) return null;
			GameObject g = Child(parent, name);
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.transform;
			Component c = g.AddComponent(Concrete(type));
			Fill(g, depth - 1);
			return c;
		}

		/// A script that keeps a static reference to the one instance of itself.
		static bool IsManager(Type type)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == type) return true;
			return false;
		}

		static Type Concrete(Type type)
		{
			if (!type.IsAbstract) return type;
			if (type == typeof(Collider)) return typeof(BoxCollider);
			if (type == typeof(Renderer)) return typeof(MeshRenderer);
			foreach (Type t in type.Assembly.GetTypes())
				if (!t.IsAbstract && type.IsAssignableFrom(t) && t.BaseType == type) return t;
			return type;
		}

		// ---- small helpers for the hand-written parts

		public static GameObject Child(Transform parent, string name, bool active = true)
		{
			GameObject g = new GameObject(name);
			g.SetActive(active);
			if (parent != null) g.transform.parent = parent;
			return g;
		}

		public static T Add<T>(Transform parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		public static UILabel Label(Transform parent, string name, string text = "")
		{
			UILabel l = Add<UILabel>(parent, name);
			l.text = text;
			return l;
		}

		static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields);
				if (f != null) return f;
			}
			throw new MissingFieldException(type.Name, name);
		}

		/// Sets a field as the inspector would, private ones too.
		public static void Set(object target, string name, object value) { Field(target.GetType(), name).SetValue(target, value); }
		public static T Get<T>(object target, string name) { return (T)Field(target.GetType(), name).GetValue(target); }
		/// Moves the objects of the owner's fields under the object of its panel field (after Fill).
		public static void Under(object owner, string panel, params string[] fields)
		{
			foreach (string f in fields) At(owner, f).parent = At(owner, panel);
		}

		/// The transform of a component or GameObject field's object (after Fill).
		public static Transform At(object target, string name)
		{
			object v = Get<object>(target, name);
			return v is GameObject ? ((GameObject)v).transform : ((Component)v).transform;
		}
	}
}
