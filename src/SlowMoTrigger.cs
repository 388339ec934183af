/*
 * Freezes the action for a stunt shot when a car's front collider enters this trigger. It turns
 * off the main camera's follow script, moves the camera to a fixed viewpoint and drops time scale
 * to 0.2. Update then raises time scale a little each frame until the timer expires, when it
 * restores normal time and re-enables the camera script. In multiplayer only the local player's
 * car sets it off, and doing so records an achievement.
 */
using UnityEngine;

public class SlowMoTrigger : MonoBehaviour
{
    public Transform mainCam;
    CameraScript camScript;
    public Transform camTarget;

    bool stuntActive = false;
    /// <summary>
    /// Starting at the maximum means the timer reads as already expired until a trigger resets it
    /// to zero.
    /// </summary>
    float stuntTimer = 2f;
    float stuntTimerMax = 2f;

    void Start()
    {
        stuntTimer = stuntTimerMax;
    }

	void Update ()
    {
	    if (stuntActive)
        {
            if (stuntTimer < stuntTimerMax)
            {
                stuntTimer += Time.deltaTime;

                // Time.deltaTime is itself scaled by time scale, so the speed-up starts slowly and
                // grows as time scale rises.
                Time.timeScale += Time.deltaTime / 4f;
            }
            else
            {
                stuntActive = false;
                stuntTimer = stuntTimerMax;
                Time.timeScale = 1f;
                camScript = mainCam.GetComponent<CameraScript>();
                camScript.enabled = true;
            }
        }
	}

    void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.name != "frontcol")
            return;
        if (otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
            return;

        camScript = mainCam.GetComponent<CameraScript>();
        camScript.enabled = false;

        mainCam.position = camTarget.position;
        mainCam.rotation = camTarget.rotation;

        stuntTimer = 0;
        stuntActive = true;

        Time.timeScale = 0.2f;

        if (ControlScript.Instance.multiPlayer)
        {            
            AchievementTriggerManager.Instance.HitTrigger("Look Ma’, No Hands!");
        }
    }
}
