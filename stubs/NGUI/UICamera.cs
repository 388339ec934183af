// Stand-in for the NGUI 3.x UI library: UICamera (the camera that sends UI events) and UIViewport (an example
// script that fits a 3D camera into a rectangle of the UI). No events or rendering; they keep their settings.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The enabled event cameras, first enabled first.</summary>
	public static List<UICamera> list = new List<UICamera>();

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>The camera of the first enabled UICamera, or null.</summary>
	public static Camera mainCamera
	{
		get
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null) return list[i].cachedCamera;
			}
			return null;
		}
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}

public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
}
