// Stand-in for the Unity engine (UnityEngine): Rigidbody, the colliders, WheelCollider, Collision, Physics and
// PhysicMaterial. They hold the values set on them; nothing is simulated; Physics.Raycast meets the colliders' boxes.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionY = 4, FreezeAll = 126,
	}
	public enum PhysicMaterialCombine { Average = 0, Minimum = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 centerOfMass { get; set; }
		public float mass { get; set; } = 1f;
		/// A sleeping body is at rest; waking it changes nothing until a force moves it.
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		/// Moves the object there (the next physics step would).
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		// Forces change the velocity as one physics step would; nothing moves the body afterwards.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += Change(force, mode);
		}
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			float m = Math.Max(mass, 1e-4f), dt = Time.fixedDeltaTime;
			return mode == ForceMode.Force ? f * (dt / m) : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / m : f;
		}
	}


	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
		public float dynamicFriction2, staticFriction2;
		public Vector3 frictionDirection2;
		public PhysicMaterialCombine frictionCombine, bounceCombine;
	}

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// The collider's box in world space, from its shape and the object's transform.
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(transform.lossyScale, LocalSize)); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		/// No physics here: a ray hits nothing.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// Upright (along y).
		internal override Vector3 LocalSize { get { Vector3 s = Vector3.one * radius * 2f; s.y = Math.Max(height, radius * 2f); return s; } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override Vector3 LocalCenter { get { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; } }
		internal override Vector3 LocalSize { get { return sharedMesh != null ? sharedMesh.bounds.size : Vector3.zero; } }
	}

	[Serializable]
	public struct WheelFrictionCurve
	{
		public float extremumSlip, stiffness;
	}
	public struct WheelHit
	{
		public Vector3 point, normal;
		public float sidewaysSlip;
		public Collider collider;
	}
	/// Holds its settings; never touches the ground (no physics here).
	public class WheelCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; } = 0.3f;
		public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { extremumSlip = 1f, stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { extremumSlip = 1f, stiffness = 1f };
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public float rpm { get { return 0f; } }
		public bool isGrounded { get { return false; } }
		public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit(); return false; }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}

	public class Collider2D : Behaviour { }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
	}

	/// What OnCollisionEnter receives: the other object, its collider and the contact.
	public class Collision
	{
		public Vector3 relativeVelocity;
		public Transform transform;
		public GameObject gameObject;
		public ContactPoint[] contacts;

		internal static Collision Between(GameObject self, Collider own, GameObject other)
		{
			Rigidbody ra = self.GetComponentInParent<Rigidbody>(), rb = other.GetComponentInParent<Rigidbody>();
			Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
			Vector3 pa = self.transform.position, pb = other.transform.position;
			return new Collision
			{
				relativeVelocity = vb - va,
				transform = other.transform,
				gameObject = other,
				contacts = new ContactPoint[] { new ContactPoint { point = (pa + pb) * 0.5f, thisCollider = own } },
			};
		}
	}

	public static class Physics
	{
		public static int solverIterationCount { get; set; } = 6;

		// A ray meets the nearest box (Collider.bounds) of an active, enabled, solid collider on the mask's layers;
		// as in Unity, a collider the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5) { RaycastHit hit; return Raycast(origin, direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min = c.bounds.min, max = c.bounds.max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0f) { if (origin[i] < min[i] || origin[i] > max[i]) far = float.NegativeInfinity; continue; }
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > far || near < 0f || near > maxDistance || (found && near >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = origin + d * near, distance = near };
				found = true;
			}
			return found;
		}
	}
}
