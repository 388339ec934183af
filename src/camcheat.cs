/*
 * Cam, usable as a button handler, switches camera only when a CameraScript instance exists.
 */
using UnityEngine;

public class camcheat : MonoBehaviour {

	public void Cam () 
	{
		if (CameraScript.Instatnce)
		{
			CameraScript.Instatnce.ChangeCamera ();
		}
	}
}
