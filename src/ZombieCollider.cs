/*
 * Reports infection hits from the locally owned zombie vehicle: when this trigger, a child of the
 * vehicle, meets another player's PhotonCollider, it fills a reused hit table and hands it to the
 * parent's VehicleInfectionScript. Start finds the parent's PhotonView and infection script,
 * looking for the script again after two seconds if it is missing, and seeds the table's four
 * keys. OnTriggerEnter skips targets already in a zombie state and vehicles that are blinking.
 */
using System.Collections;
using UnityEngine;

public class ZombieCollider : MonoBehaviour
{
	[SerializeField]
	PhotonView photonView;
	[SerializeField]
	VehicleInfectionScript infectionScript;

	/// <summary>
	/// The same table is overwritten on every reported hit rather than rebuilt.
	/// </summary>
	public ExitGames.Client.Photon.Hashtable hitData = new ExitGames.Client.Photon.Hashtable();

	void Start () 
	{
		photonView = transform.parent.GetComponent<PhotonView>();
		infectionScript = transform.parent.GetComponent<VehicleInfectionScript>();
		if (infectionScript == null)
		{
			Invoke("CheckInfectionScript",2);
		}
		hitData.Add("playerHit" , -9);
		hitData.Add("playerHitBy" , transform.parent.GetComponent<PhotonView>().viewID);
		hitData.Add("zombiePosition" , Vector3.zero);
		hitData.Add("survivorPosition" , Vector3.zero);

	}
	void CheckInfectionScript ()
	{
		infectionScript = transform.parent.GetComponent<VehicleInfectionScript>();
	}
	void OnTriggerEnter(Collider otherCollider)
	{
		// Only the owner of this vehicle reports the contact, so other clients seeing the same
		// collision send nothing.
		if (!photonView.isMine)
		{
			return;
		}
		if (otherCollider.name != "PhotonCollider")
		{
			return;
		}
		
		PhotonView hitView = otherCollider.transform.parent.gameObject.GetPhotonView ();
		Debug.Log ("<b>VAGUELY HIT SOMETHING THAT SHOULD BE ZOMBIFIED</b>\nITS STATE IS: " + ((PlayerState)hitView.owner.customProperties["state"]).ToString());
		// Any PlayerState whose name contains "Zombie" counts as already infected.
		if ( ((PlayerState)hitView.owner.customProperties["state"]).ToString().Contains("Zombie"))
		{
			return;
		}

		if (otherCollider.transform.parent.GetComponent<MultiplayerVehicleData>().blinking)
		{
			return;
		}

		hitData["playerHit"] = hitView.viewID;
		hitData["playerHitBy"] = photonView.viewID;
		hitData["zombiePosition"] = transform.parent.transform.position;
		hitData["survivorPosition"] = otherCollider.transform.parent.transform.position;
		// If the script still cannot be found, one is added to the parent vehicle at hit time.
		if (!infectionScript)
		{
			infectionScript = transform.parent.gameObject.AddComponent<VehicleInfectionScript>();
		}
		infectionScript.SendZombieHitTest (hitData);

	}
}
