/*
 * A flag pickup. When it is touched by a collider whose grandparent is tagged "EnemyCar", its
 * SoloFlagMode counts it and moves it, and a beep plays.
 */
using UnityEngine;

public class SoloFlag : MonoBehaviour
{

    public ParticleSystem particles;

    public SoloFlagMode flagMode;
    //Toggle active behaviour when player is near
    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.parent.transform.parent.gameObject.tag != "EnemyCar")
            return;

        flagMode.RepositionFlag(true);
        SoundManager.PlayOnce(Camera.main.GetComponent<AudioSource>(), "FlagBeep");

    }

    void Update()
    {
    }
}
