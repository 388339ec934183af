/*
 * Plays a vehicle's horn and lights its headlights together, and mirrors each change to other
 * players through a Photon RPC so that remote copies of the car honk too. HornOn and HornOff act
 * only when the state actually changes, and a networked horn is switched off everywhere after two
 * seconds.
 */
using UnityEngine;

public class HornScript : Photon.MonoBehaviour
{

    private VehicleParent carScript;
    public AudioSource HornSound;
    public GameObject Headlights;
	// Use this for initialization
	void Start ()
    {
        // If the same object has no VehicleParent, the horn removes only itself and leaves the
        // GameObject in place.
        carScript = this.GetComponent<VehicleParent>();
        if (carScript == null)
        {
            Object.Destroy(this);
        }
        
        
	}
    void Awake()
    {
        // Awake runs before Start, so the horn and the headlights always start off.
        ToggleSound(false);
    }
	// Update is called once per frame
	void Update ()
    {
        if (carScript == null || !carScript.enabled)
        {
            return;
        }

    }
    public void HornOn()
    {
        if (!HornSound.enabled)
        {
            if(GetComponent<PhotonView>() != null)
            {
                // HornSafety is scheduled only in this branch, where a PhotonView is known to
                // exist, because it sends an RPC.
                GetComponent<PhotonView>().RPC("ToggleSound", PhotonTargets.Others, true); ToggleSound(true); CancelInvoke("HornSafety"); Invoke("HornSafety", 2f);
            }
            else
            {
                ToggleSound(true);
            }

        }
    }
    public void HornOff()
    {
        if (HornSound.enabled)
        {
            if (GetComponent<PhotonView>() != null)
            {
                GetComponent<PhotonView>().RPC("ToggleSound", PhotonTargets.Others, false); ToggleSound(false);
            }
            else
            {
                ToggleSound(false);
            }
        }
    }

    void HornSafety()
    {
        GetComponent<PhotonView>().RPC("ToggleSound", PhotonTargets.Others, false);
        ToggleSound (false);
    }

    [RPC]
    public void ToggleSound(bool toggle = true)
    {
        HornSound.enabled = toggle;
        Headlights.SetActive(toggle);
    }
}
