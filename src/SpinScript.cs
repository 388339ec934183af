/*
 * Spins a car briefly on the spot. StartSpin, or the Return key, turns off the VehicleParent
 * physics and makes the wheels' sideways friction extremely slippery. FixedUpdate then rotates the
 * body for 0.25 seconds before restoring physics and friction. Awake looks up the components only
 * for the locally owned photon view; other instances keep the references assigned in the
 * inspector.
 */
using UnityEngine;

public class SpinScript : Photon.MonoBehaviour
{
    public VehicleParent parentPhysics;

    bool spinning = false;
    float spinTimer = 0;

    public WheelCollider[] wheel;
    WheelFrictionCurve wfc;


    void Awake()
    {
        if (photonView.isMine)
        {
            parentPhysics = GetComponent<VehicleParent>();
            wheel = GetComponentsInChildren<WheelCollider>();
        }
    }

	void Update ()
    {
        // Only this player's car answers the key; a single-player car has no photon view.
        if ((!photonView || photonView.isMine) && !spinning && Input.GetKeyDown(KeyCode.Return))
        {
            StartSpin();
        }
	}

    void FixedUpdate()
    {
        if (spinning)
        {
            if (spinTimer > 0)
            {
                // The angle passed each step is 5 times the elapsed time, which adds up to about
                // 1.25 over the 0.25 second timer.
                gameObject.transform.RotateAround(Vector3.up, 10 * (Time.deltaTime / 2));
                spinTimer -= Time.deltaTime;
            }
            else
            {
                spinTimer = 0;
                spinning = false;
                TogglePhysics(true);
            }
        }
    }

    public void StartSpin()
    {
        spinning = true;
        TogglePhysics(false);
        spinTimer = 0.25f;
    }

    void TogglePhysics(bool toggle = true)
    {
        parentPhysics.enabled = toggle;
        if (toggle)
        {
            for (int i = 0; i < wheel.Length; i++)
            {
                wfc = wheel[i].sidewaysFriction;
                // Restoring always sets extremumSlip to 1, whatever the value was before the spin.
                wfc.extremumSlip = 1;

                wheel[i].sidewaysFriction = wfc;
            }
        }
        else
        {
            for (int i = 0; i < wheel.Length; i++)
            {
                wfc = wheel[i].sidewaysFriction;
                wfc.extremumSlip = 10000f;

                wheel[i].sidewaysFriction = wfc;
            }
        }
    }
}
