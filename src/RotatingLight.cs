/*
 * Spins 200 degrees a second about local z; hidden at graphics level 0.
 */
using UnityEngine;

public class RotatingLight : MonoBehaviour {

	void Start () {
		if (ControlScript.graphicsLevel == 0) {
			gameObject.SetActive(false);
		}
	}

	void Update () {
		transform.Rotate (Vector3.forward * 200 * Time.deltaTime);
	}
}
