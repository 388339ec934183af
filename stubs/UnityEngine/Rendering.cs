// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, meshes, cameras and
// text meshes. They hold the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
			mainTexture = source.mainTexture;
			shader = source.shader;
			name = source.name;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		/// Nothing reads a texture's offset back: it is not kept.
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		internal Material Copy() { Material m = new Material(this); m.name = name + " (Instance)"; return m; }
	}

	public class Texture : Object { }

	/// A blank placeholder texture (no pixels, no image decoding).
	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored, unlike Unity, where the texture takes that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	/// A mesh keeps its arrays; bounds are computed from the vertices.
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
		/// Joins the meshes, each moved by its matrix, into this one.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			// mergeSubMeshes is ignored and normals are not combined, unlike Unity, which also
			// copies the meshes' normals into the result.
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<Color> c = new List<Color>();
			List<int> t = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int start = v.Count;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(p) : p);
				for (int i = 0; i < ci.mesh.vertices.Length; i++)
				{
					u.Add(i < ci.mesh.uv.Length ? ci.mesh.uv[i] : Vector2.zero);
					c.Add(i < ci.mesh.colors.Length ? ci.mesh.colors[i] : Color.white);
				}
				foreach (int i in ci.mesh.triangles) t.Add(start + i);
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			colors = c.ToArray();
			triangles = t.ToArray();
			RecalculateBounds();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// Like Unity, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get { if (!own && sharedMesh != null) { sharedMesh = Copier.ShallowMesh(sharedMesh); own = true; } return sharedMesh; }
			set { sharedMesh = value; own = true; }
		}
		[NonSerialized] bool own;
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		[NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		/// Like Unity, the first read gives this renderer its own copies of its materials.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])shared.Clone(); }
			set { shared = value != null ? (Material[])value.Clone() : new Material[0]; instanced = true; }
		}
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = shared[i].Copy();
		}
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		/// <summary>
		/// Fixed at 5 with no setter, unlike Unity, where orthographicSize can be set; rect and
		/// aspect below are also read-only here, while Unity lets both be set.
		/// </summary>
		public float orthographicSize { get; } = 5f;
		public Rect rect { get; } = new Rect(0, 0, 1, 1);
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		/// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}

		// The camera's projection: viewport (0..1 across the view, z = distance in front of the camera) <-> world.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			if (orthographic) return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(0.5f + l.x / (z * t * aspect) * 0.5f, 0.5f + l.y / (z * t) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			if (orthographic) return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z));
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * v.z * t * aspect, (v.y - 0.5f) * 2f * v.z * t, v.z));
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
