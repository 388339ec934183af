using UnityEngine;

/// <summary>
/// The settings of one wheel, on the object of its WheelCollider. It is the parent of the wheel's
/// two capsules (wideCol and vertCol, each with a WheelEnhance). VehicleParent drives the wheels
/// through it, CarWheelScript draws the wheel and its marks from it, and WheelEnhance takes its
/// friction from it. Awake keeps the initial grip and radius, so that a popped tire can be repaired,
/// and hands each WheelEnhance the car and its popped capsule size.
/// </summary>
[RequireComponent(typeof(WheelCollider))]
public class CarWheelColScript : MonoBehaviour
{
	/// <summary>
	/// Turned by the steering.
	/// </summary>
	public bool steered;
	/// <summary>
	/// Gets the engine's torque.
	/// </summary>
	public bool driven;
	/// <summary>
	/// Held by the handbrake.
	/// </summary>
	public bool ebrake;
	/// <summary>
	/// The wheel model is turned the other way round, so its steer offset has the other sign.
	/// </summary>
	public bool invert;

	/// <summary>
	/// Forward and sideways grip, the stiffness of the collider's friction curves. A popped tire
	/// drops both to 0.4 until it is repaired.
	/// </summary>
	public float grip = 1;
	public float sideGrip = 1;
	/// <summary>
	/// Scales the sideways friction of the capsules (see WheelEnhance).
	/// </summary>
	public float wideFric = 1;

	/// <summary>
	/// Half the width of the tire, and of the bare rim: the half-width of the skid marks and the
	/// radius of the capsules.
	/// </summary>
	public float width = 0.2f;
	public float rimWidth = 0.1f;
	/// <summary>
	/// The radius of the bare rim, which the wheel shrinks to when the tire pops.
	/// </summary>
	public float poppedRadius = 0.3f;

	public CapsuleCollider wideCol;
	public CapsuleCollider vertCol;

	/// <summary>
	/// Tilt of the wheel in degrees, written by CarWheelScript from the suspension.
	/// </summary>
	[HideInInspector]
	public float camber;

	[HideInInspector]
	public float initialGrip;
	[HideInInspector]
	public float initialSideGrip;
	[HideInInspector]
	public float initialRadius;

	[HideInInspector]
	public WheelCollider wheelCol;

	void Awake()
	{
		wheelCol = GetComponent<WheelCollider>();

		initialGrip = grip;
		initialSideGrip = sideGrip;
		initialRadius = wheelCol.radius;

		VehicleParent car = transform.root.GetComponent<VehicleParent>();

		// The popped capsules keep the shape of the full ones: the wide capsule spans the rim's
		// diameter and the vertical one its radius, both as thick as the rim.
		if (wideCol)
		{
			WheelEnhance wide = wideCol.GetComponent<WheelEnhance>();
			wide.carScript = car;
			wide.poppedRadius = rimWidth;
			wide.poppedHeight = poppedRadius * 2;
		}
		if (vertCol)
		{
			WheelEnhance vert = vertCol.GetComponent<WheelEnhance>();
			vert.carScript = car;
			vert.poppedRadius = rimWidth;
			vert.poppedHeight = poppedRadius;
		}
	}

	void FixedUpdate()
	{
		// The grip goes to the collider's friction curves; the other curve values (which SpinScript
		// changes) are kept.
		WheelFrictionCurve forward = wheelCol.forwardFriction;
		forward.stiffness = grip;
		wheelCol.forwardFriction = forward;

		WheelFrictionCurve sideways = wheelCol.sidewaysFriction;
		sideways.stiffness = sideGrip;
		wheelCol.sidewaysFriction = sideways;
	}
}
