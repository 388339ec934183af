using UnityEngine;

/// <summary>
/// The shooting range gun, the object named "Turret" (the tank's gun). Fire shoots straight ahead
/// along the turret's forward axis: the nearest standing ShootingTarget within range and within
/// aimAngle of that axis is hit and reports to the range mode through its TargetHit. A target that
/// is falling, or lies down, cannot be hit.
/// </summary>
public class AdamTurret : MonoBehaviour
{
	/// <summary>
	/// How far a shot reaches.
	/// </summary>
	public float range = 150;
	/// <summary>
	/// Degrees off the turret's axis at which a target still counts as in front of it.
	/// </summary>
	public float aimAngle = 10;
	/// <summary>
	/// Points a hit target is worth (moving targets double it).
	/// </summary>
	public int targetValue = 10;

	public void Fire()
	{
		ShootingTarget hit = null;
		float hitDistance = range;

		foreach (ShootingTarget target in FindObjectsOfType<ShootingTarget>())
		{
			if (!Standing(target))
				continue;

			Vector3 toTarget = target.transform.position - transform.position;
			float distance = toTarget.magnitude;

			if (distance <= hitDistance && Vector3.Angle(transform.forward, toTarget) <= aimAngle)
			{
				hit = target;
				hitDistance = distance;
			}
		}

		if (hit)
			hit.TargetHit(targetValue, "Target hit at " + Mathf.RoundToInt(hitDistance) + "m");
	}

	/// <summary>
	/// A target stands when it is not falling and is turned up (its x rotation near 0, where a
	/// fallen one lies at -90).
	/// </summary>
	static bool Standing(ShootingTarget target)
	{
		return !target.Falling && Mathf.Abs(Mathf.DeltaAngle(target.transform.eulerAngles.x, 0)) < 45;
	}
}
