/*
 * Start and Update are both empty, so this component adds no behaviour.
 */
using UnityEngine;

public class VehicleSelectionManager : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
