// Stand-in for the NGUI 3.x UI library: NGUIMath (the maths helpers the game calls).
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Moves trans so that, seen through myCam (the UI camera), it sits where worldPos is seen through worldCam:
	/// world -> worldCam viewport -> myCam world, then into trans's parent space.
	/// </summary>
	public static void OverlayPosition(this Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam)
	{
		Vector3 viewport = worldCam.WorldToViewportPoint(worldPos);
		Vector3 uiPos = myCam.ViewportToWorldPoint(viewport);
		Transform parent = trans.parent;
		trans.localPosition = (parent != null) ? parent.InverseTransformPoint(uiPos) : uiPos;
	}
}
