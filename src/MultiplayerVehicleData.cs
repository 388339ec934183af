/*
 * Gives a vehicle its multiplayer behaviour. Inside a Photon room, Awake records the car's objects
 * on layers 8 and 2. In InfectionMode it also attaches a new VehicleInfectionScript and calls its
 * ModeSetup; otherwise it schedules DoubleCheck to read the mode again half a second later.
 * CallBlinkStart sends an RPC so every client runs BlinkStart, which moves the recorded objects to
 * layer 18. Update then flashes the renderers until the timer runs out, and BlinkEnd restores the
 * layers and renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerVehicleData : Photon.MonoBehaviour 
{
	[SerializeField]
	MeshRenderer[]  _renderer;
	[HideInInspector]
	public bool		blinking;
	float			_blinkTimer;
	float			_tempBlinkTimer;
	[SerializeField]
	List<GameObject>   gameObjects;
	[SerializeField]
	List<GameObject>   gameObjects2;

	IVehicleModeInfo _vehicleMode;
	VehicleParent vehicleParent;
    private Rigidbody _rb;

	// Use this for initialization
	void Awake ()
	{
		vehicleParent = GetComponent<VehicleParent>();
        _rb = GetComponent<Rigidbody>();
		// Outside a room the lists keep their serialized contents and no mode script is added.
		// vehicleParent and _rb are still fetched first because Update uses them.
		if (!PhotonNetwork.inRoom)
		{
			return;
		}
	
		// GetComponentsInChildren includes this object's own Transform but skips inactive
		// children, so the root is sorted by its layer too.
		Transform[] objects = GetComponentsInChildren<Transform>();
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i].gameObject.layer ==  8)
				gameObjects.Add(objects[i].gameObject);
			if (objects[i].gameObject.layer == 2)
				gameObjects2.Add(objects[i].gameObject);
		}

        if (_vehicleMode != null)
        {
            Destroy(GetComponent(typeof(IVehicleModeInfo)));
        }

        DB.Log(DB.Zentator, "Current Mode: " + RandomMatchmaker.Instance.gameMode.ThisMode.ToString());

        switch (RandomMatchmaker.Instance.gameMode.ThisMode)
        {
            case ModeType.InfectionMode:
                while (gameObject.GetComponents<VehicleInfectionScript>().Length > 0)
                {
                    Destroy(GetComponent<VehicleInfectionScript>());
                }
                // Only InfectionMode sets _vehicleMode here; every other mode leaves it null and
                // falls through to the Invoke below.
                _vehicleMode = gameObject.AddComponent<VehicleInfectionScript>();
                break;
            default:
                break;
        }

        if (_vehicleMode != null)
        {
            _vehicleMode.ModeSetup();
        }
        else
        {
            Invoke("DoubleCheck", 0.5f);
        }
	}
    /// <summary>
    /// Runs from the Invoke in Awake. In any mode but InfectionMode it returns without
    /// rescheduling, so the mode is read just one more time.
    /// </summary>
    public void DoubleCheck()
    {
        DB.Log(DB.Zentator, "Current Mode: " + RandomMatchmaker.Instance.gameMode.ThisMode.ToString());

        switch (RandomMatchmaker.Instance.gameMode.ThisMode)
        {
            case ModeType.InfectionMode:
                while (gameObject.GetComponents<VehicleInfectionScript>().Length > 0)
                {
                    Destroy(GetComponent<VehicleInfectionScript>());
                }
                _vehicleMode = gameObject.AddComponent<VehicleInfectionScript>();
                break;
            default:
                return;
        }
        if (_vehicleMode != null)
        {
            CancelInvoke("DoubleCheck");
            _vehicleMode.ModeSetup();
        }
        else
        {
            Invoke("DoubleCheck", 0.5f);
        }
    }
    public void CallBlinkStart(float maxtime)
    {
        // PhotonTargets.All runs BlinkStart on every client in the room, this one included, with
        // the same duration.
        photonView.RPC("BlinkStart", PhotonTargets.All, new object[] { maxtime });
    }
    [RPC]
    public void BlinkStart(float maxTime)
    {
        _blinkTimer = maxTime;
        blinking = true;
        // BlinkEnd puts gameObjects back on layer 8 and gameObjects2 on layer 2, which matches the
        // layers Awake collected them from.
        for (int i = 0; i < gameObjects.Count; i++)
        {
            gameObjects[i].layer = 18;
        }
        for (int i = 0; i < gameObjects2.Count; i++)
        {
            gameObjects2[i].layer = 18;
        }
    }
	void BlinkEnd ()
	{
		blinking = false;
		_blinkTimer = 0;
		// The flashing can stop with renderers off, for example after an odd number of flips, so
		// all of them are switched on.
		TurnOnAllRenderers();
		foreach (GameObject go in gameObjects)
		{
			go.layer = 8;
		}
		for (int i = 0; i < gameObjects2.Count; i++)
		{
			gameObjects2[i].layer = 2;
		}
	}
    private bool rotating;
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.M))
		{
			// Hands the car over from VehicleParent, and from then on it moves along its right
			// axis at 1000 units a second; nothing in this class clears rotating.
			vehicleParent.enabled =  false;
            _rb.velocity = Vector3.zero;
            rotating = true;
		}
        if (rotating)
        {
            _rb.MovePosition(transform.position + (transform.right * 1000) * Time.deltaTime);
        }

		if (blinking)
		{
			// With maxTime 2, the renderers flip about every 0.2 s, so about ten times before
			// BlinkEnd. BlinkEnd does not reset _tempBlinkTimer, so a later blink can flip sooner.
			_tempBlinkTimer += Time.deltaTime;
			_blinkTimer -= Time.deltaTime;
			if (_tempBlinkTimer > 0.2f)
			{
				BlinkRenderers();
				_tempBlinkTimer = 0;
			}
			if (_blinkTimer < 0.0f)
			{
				BlinkEnd();
			}
		}
	}
	void BlinkRenderers()
	{
		for (int i = 0; i < _renderer.Length; i++)
		{
			// Null entries in the serialized array are skipped rather than throwing.
			if (_renderer[i] != null)
			_renderer[i].enabled = !_renderer[i].enabled;
		}
	}
	void TurnOnAllRenderers()
	{
		for (int i = 0; i < _renderer.Length; i++)
		{
			if (_renderer[i] != null)
			_renderer[i].enabled = true;
		}
	}
}
