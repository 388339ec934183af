/*
 * Calls the pin manager's IsKinematic with false when an object tagged "EnemyCar" enters this
 * trigger, and with true when it leaves.
 */
using UnityEngine;

public class BowlingPinCollision : MonoBehaviour {
	
	[SerializeField]
	private BowlingPinManager bpm;
	
	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "EnemyCar")
			bpm.IsKinematic(true);
	}
	
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "EnemyCar")
			bpm.IsKinematic(false);
	}
}
