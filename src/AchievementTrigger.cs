/*
 * On a trigger entry during multiplayer, forwards AchievementName to AchievementTriggerManager
 * when a collider named frontcol enters and its grandparent is tagged PlayerCar.
 */
using UnityEngine;

public class AchievementTrigger : MonoBehaviour 
{
	public string AchievementName = "";
	
	void OnTriggerEnter(Collider otherCollider)
	{
		if(!ControlScript.Instance.multiPlayer)
		  	return;
		
		if(otherCollider.name != "frontcol")
			return;
		
		// Reads the collider's grandparent tag, so frontcol must sit two levels below the car
		// root.
		if(otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
			return;	
		
		AchievementTriggerManager.Instance.HitTrigger(AchievementName);
	}
}
