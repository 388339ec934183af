/*
 * Ties a wheel's capsule collider friction to its parent wheel's settings, so the capsule grips
 * only while braking. Start gives each wheel its own PhysicMaterial, with sideways friction set to
 * half of grip times wideFric. FixedUpdate then turns the capsule with the steer angle and camber
 * and, every physics step, sets the main friction for the e-brake, the analog brake or no braking.
 * Start never assigns carScript, so it must be set before FixedUpdate runs.
 */
using UnityEngine;

public class WheelEnhance : MonoBehaviour {

	[System.NonSerialized] public VehicleParent carScript;
	CarWheelColScript wheelColScript;
	WheelCollider wheelCol;
	
	[System.NonSerialized] public PhysicMaterial mat;
	[System.NonSerialized] public float poppedRadius;
	[System.NonSerialized] public float poppedHeight;

	// Use this for initialization
	public void Start () {
	wheelColScript = transform.parent.GetComponent<CarWheelColScript>();
	wheelCol = transform.parent.GetComponent<WheelCollider>();
	// Each wheel gets its own material, so friction changes here affect only this wheel's capsule.
	mat = new PhysicMaterial();
		// The second friction pair acts along local right; for example, grip 2 and wideFric 1 give
		// 1.0 on that axis.
		mat.frictionDirection2 = Vector3.right;
		mat.dynamicFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.staticFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.bounciness = 0.5f;
		mat.bounceCombine = PhysicMaterialCombine.Average;
		GetComponent<CapsuleCollider>().material = mat;
		mat.dynamicFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.staticFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;

		// If the parent wheel script is disabled, this component turns itself off and FixedUpdate
		// never runs.
		if (!wheelColScript.enabled) {
			this.enabled = false;
			Debug.Log ("Turning off wheel thing2");
		}
	}

	void FixedUpdate () {
		// Keeps the current x rotation and copies the steer angle into y and the camber into z.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,wheelCol.steerAngle,wheelColScript.camber);
		// The handbrake takes priority over the analog brake and applies the full half-grip
		// friction.
		if (wheelColScript.ebrake && Input.GetButton(ControlScript.ebrakeButtonStatic)) {
				mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
				mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
				mat.frictionCombine = PhysicMaterialCombine.Average;
		} else if (!carScript.autoShift && Input.GetAxis(ControlScript.brakeAxisStatic) > 0) {
				// Friction scales with brake input; for example, grip 2, wideFric 1 and axis 0.5
				// give 0.3.
				mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * Input.GetAxis(ControlScript.brakeAxisStatic);
				mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * Input.GetAxis(ControlScript.brakeAxisStatic);
				mat.frictionCombine = PhysicMaterialCombine.Average;
		} else {
				// With zero friction and Minimum combine, the capsule adds no friction on any
				// surface.
				mat.dynamicFriction = 0;
				mat.staticFriction = 0;
				mat.frictionCombine = PhysicMaterialCombine.Minimum;
	}
	}


}
