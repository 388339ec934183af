/*
 * Trigger volume for one race checkpoint. When a car's front collider enters, it reports
 * CheckpointID to RaceController and turns itself off for two seconds.
 */
using UnityEngine;

public class RaceCheckPoint : MonoBehaviour
{
    public RaceController Manager;
    public int CheckpointID;
    public GameObject CheckPointArrow;
    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.name != "frontcol")
        {
            return;
        }

        // The collider named "frontcol" must sit two levels below an object tagged PlayerCar.
        if (trigger.transform.parent.transform.parent.gameObject.tag != "PlayerCar")
        {
            return;
        }

        Manager.CrossedCheckPoint(CheckpointID);
        gameObject.SetActive(false);


        Invoke("reactivate", 2.0f);
    }

    void reactivate()
    {
        gameObject.SetActive(true);
    }
}
