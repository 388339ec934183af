/*
 * Places the results camera. While a target is set, it sits 2 units up and 10 back along world z
 * from the target and looks at it. Otherwise it returns to a fixed position aimed at a default
 * object. SetTarget chooses a UIViewport fullSize from the target's exact clone name.
 */
using UnityEngine;



public class ResultsCam : MonoBehaviour
{

	public Vector3 DefaultPos;
	public GameObject DefaultTarget;
	public GameObject Target;
	Vector3 pos;

	void Update ()
	{

		if (Target) {
			pos = Target.transform.position;
			// The offset is in world space and ignores the target's rotation; a target at (5,0,20)
			// puts the camera at (5,2,10).
			pos.y += 2;
			pos.z -= 10;
			transform.position = pos;
			transform.LookAt (Target.transform.position);
		} else {
			transform.position = DefaultPos;
			transform.LookAt (DefaultTarget.transform.position);
			// Every frame without a target, fullSize returns to 20, undoing SetTarget's choice
			// once the target is gone.
			gameObject.GetComponent<UIViewport> ().fullSize = 20;
		}


	}

	/// <summary>
	/// target must not be null, because its name is read straight away.
	/// </summary>
	public void SetTarget (GameObject target)
	{
		Target = target;

		// Only these exact "(Clone)" names get their own size; any other name falls through to 20.
		if (target.name == "playerCar(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 22;
		} else if (target.name == "PhotonMonoBike(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 18;
		} else if (target.name == "PhotonLimo(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 28;
		} else if (target.name == "PhotonMonsterTruck(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 25;
		} else if (target.name == "PhotonTank(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 28;
		} else if (target.name == "Photon3Wheeler(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 22;
		} else if (target.name == "PhotonRacer(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 25;
		} else if (target.name == "PhotonMuscleCar(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 25;
		} else if (target.name == "PhotonSportsCar(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 25;
		} else if (target.name == "PhotonLiteBike(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 24;
		} else if (target.name == "PhotonHotrod(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 24;
		} else if (target.name == "PhotonBus(Clone)") {
			gameObject.GetComponent<UIViewport> ().fullSize = 42;
		} else {
			gameObject.GetComponent<UIViewport> ().fullSize = 20;
		}
	}
}
