/*
 * Moves the main camera to a fixed viewpoint while a car's front collider is inside this trigger,
 * and hands control back to the follow camera when it leaves.
 */
using UnityEngine;

public class CoinDropCamera : MonoBehaviour
{
    public Transform mainCam;
	CameraScript camScript;
    public Transform camTarget;
	
	void OnTriggerEnter(Collider otherCollider)
	{
        if (otherCollider.name != "frontcol")
        {
            return;
        }
        // The PlayerCar tag on the collider's grandparent is only checked in multiplayer, so in
        // single player any "frontcol" collider triggers the switch.
        if (otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
        {
            return;
        }
		// CameraScript is turned off first so it cannot move the camera back in the same frame.
		camScript = mainCam.GetComponent<CameraScript>();
		camScript.enabled = false;
		
		mainCam.GetComponent<Camera>().fieldOfView = 80f;
		mainCam.position = camTarget.position;
		mainCam.rotation = camTarget.rotation;
	}
	void OnTriggerExit(Collider otherCollider)
	{
        if (otherCollider.name != "frontcol")
        {
            return;
        }
        if (otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
        {
            return;
        }
		camScript = mainCam.GetComponent<CameraScript>();
		camScript.enabled = true;		
	}
}
