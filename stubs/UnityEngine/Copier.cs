// Stand-in for the Unity engine (UnityEngine): the field copying behind Instantiate, after Unity's serialization
// rules: a script's public and [SerializeField] fields are copied (references to objects inside the copied
// hierarchy point at the copy, arrays and List<T> are copied with mapped elements, [Serializable] plain classes
// memberwise, other references shared); its other fields, and dictionaries (which Unity does not serialize), keep
// the values its constructor gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Copier
	{
		static int ids = 1 << 24;
		internal static int NewId() { return ++ids; }
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static object ShallowCopy(object o) { return clone.Invoke(o, null); }
		internal static Mesh ShallowMesh(Mesh m)
		{
			Mesh n = (Mesh)ShallowCopy(m);
			n.instanceId = NewId();
			n.name = m.name + " Instance";
			n.vertices = (Vector3[])m.vertices.Clone(); n.normals = (Vector3[])m.normals.Clone(); n.uv = (Vector2[])m.uv.Clone();
			n.colors = (Color[])m.colors.Clone(); n.triangles = (int[])m.triangles.Clone();
			return n;
		}

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		static bool IsEngineType(Type t) { return t.Namespace == "UnityEngine"; }
		static bool IsFramework(Type t) { return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")); }

		internal static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			Behaviour fb = from as Behaviour;
			if (fb != null) ((Behaviour)to).enabledValue = fb.enabledValue;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// the engine's own components keep all their settings; scripts their serialized fields
				bool all = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
					if (all ? !f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized : IsSerialized(f) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Copy(f.GetValue(from), map, 0));
			}
		}

		internal static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null)) { object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || depth > 10) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Copy(e, map, depth + 1));
				return l;
			}
			if (IsEngineType(t) && t.IsValueType) return v;
			// the game's own [Serializable] classes and structs (not the framework's collections and the like)
			if (!IsFramework(t) && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)))
			{
				object n = t.IsValueType ? ShallowCopy(v) : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
				for (Type bt = t; bt != null && !IsFramework(bt); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Fields))
						if (!f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
							f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
