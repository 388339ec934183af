/*
 * Reports a pin as knocked over once, on the first frame a raycast along the pin's own down
 * direction finds no ground within 10 units on the chosen layers; re-enabling the pin makes it
 * upright again.
 */
using UnityEngine;

public class BowlingPin : MonoBehaviour {
	
	
	[SerializeField]
	private LayerMask _layerMask;
	public BowlingPinManager bm;
	
	[SerializeField]
	private bool _upright  = true;
	
	public bool GetUpright
	{
		get{return _upright;}
		set{_upright = value;}
	}
	
	// Use this for initialization
	void Start () {
		rigidbody.isKinematic = false;
	}
	
	private void OnEnable()
	{
		_upright = true;
	}
	
	private Vector3 tempV;
	// Update is called once per frame
	void Update () {
		if(!_upright)
			return;
		tempV = transform.TransformDirection(Vector3.down) * 5;
		if(Physics.Raycast(transform.position, tempV, 10f, _layerMask))
		{
			_upright = true;
		}
		else
		{
			bm.PinKnockedOver();
			_upright = false;
		}
	}
}
