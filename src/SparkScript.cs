using UnityEngine;

/// <summary>
/// On the parent of a wheel's spark particles. CarWheelScript hands it its own transform as target,
/// and each frame the sparks are put where that wheel's bare rim scrapes the ground (sparkPos),
/// pointing the way it slides (sparkRot).
/// </summary>
public class SparkScript : MonoBehaviour
{
	[HideInInspector]
	public Transform target;

	CarWheelScript _wheel;

	void LateUpdate()
	{
		if (!target)
			return;

		if (!_wheel)
			_wheel = target.GetComponent<CarWheelScript>();

		transform.position = _wheel.sparkPos;
		transform.rotation = _wheel.sparkRot;
	}
}
