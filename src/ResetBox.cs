/*
 * Resets all shooting targets when an enemy-tagged object enters this trigger after more than
 * seven hits, that is, eight or more.
 */
using UnityEngine;

public class ResetBox : MonoBehaviour
{
    ShootingRangeMode _srm;

	// Use this for initialization
	void Start()
    {
	    _srm = GameObject.Find( "SinglePlayerManager" ).GetComponent<ShootingRangeMode>();	
	}
	
	void OnTriggerEnter( Collider trigger )
    {
        if( trigger.gameObject.tag == "EnemyCar" && _srm.targetsHit > 7 )
        {
            _srm.ResetAllTargets();
        }
    }
}
