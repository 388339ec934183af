using UnityEngine;

/// <summary>
/// One skid mark, on the tire-mark prefab together with its MeshFilter. CarWheelScript builds the
/// mesh while the wheel skids and sets done when the skid ends. From then on the mark stays for
/// ControlScript.tireMarkTime (milliseconds of game time, like ControlScript.delta), fades out over
/// fadeTime and is destroyed.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class TireMarkScript : MonoBehaviour
{
	/// <summary>
	/// The material of a mark left by a bare rim; CarWheelScript puts it on the renderer.
	/// </summary>
	public Material rimMaterial;
	/// <summary>
	/// The material of a mark left by a smooth (slick) tire.
	/// </summary>
	public Material smoothMaterial;
	/// <summary>
	/// Set by CarWheelScript from the wheel before the first frame.
	/// </summary>
	[HideInInspector]
	public bool isSmooth;
	/// <summary>
	/// The skid has ended and the mesh is complete.
	/// </summary>
	[HideInInspector]
	public bool done;
	/// <summary>
	/// Milliseconds the mark takes to fade away once its time is up.
	/// </summary>
	public float fadeTime = 1000;

	float _age;
	MeshFilter _meshFilter;

	void Start()
	{
		_meshFilter = GetComponent<MeshFilter>();

		if (isSmooth && smoothMaterial)
			renderer.material = smoothMaterial;
	}

	void Update()
	{
		if (!done)
			return;

		_age += ControlScript.delta;

		if (_age < ControlScript.tireMarkTime)
			return;

		// The alpha of every vertex falls to 0 across fadeTime, then the mark goes.
		float fade = Mathf.Clamp01(1 - (_age - ControlScript.tireMarkTime) / fadeTime);

		if (fade == 0)
		{
			Destroy(gameObject);
			return;
		}

		Mesh mesh = _meshFilter.mesh;
		Color[] colors = mesh.colors;
		for (int i = 0; i < colors.Length; i++)
			colors[i].a = Mathf.Min(colors[i].a, fade);
		mesh.colors = colors;
	}
}
