using UnityEngine;

/// <summary>
/// The bonus cargo crate that the plane drops (the "Crate" scene object, tagged "BonusCrate"). The
/// local player's car collects it once by driving into it, which pays the drop's reward through
/// RandomMatchmaker.CollectedBonusCrate. After anyone collects it every client cuts its remaining
/// time (ReduceTimer), and when the time is up the master client removes it, which tells the
/// players who did not collect it that they missed the drop.
/// </summary>
public class BonusCrate : MonoBehaviour
{
	/// <summary>
	/// Seconds the crate stays in the match.
	/// </summary>
	public float lifeTime = 40;
	/// <summary>
	/// Seconds it stays at most once someone has collected it.
	/// </summary>
	public float timeAfterCollected = 3;

	float _timer;
	bool _collected;
	bool _removed;

	void Start()
	{
		_timer = lifeTime;
	}

	void Update()
	{
		_timer -= Time.deltaTime;

		if (_timer <= 0 && !_removed && PhotonNetwork.isMasterClient)
		{
			_removed = true;
			RandomMatchmaker.Instance.RemoveBonusCrate();
		}
	}

	void OnTriggerEnter(Collider trigger)
	{
		if (_collected || trigger.name != "frontcol")
			return;
		// Only the local car: its front collider's grandparent is tagged "PlayerCar".
		if (trigger.transform.parent.transform.parent.gameObject.tag != "PlayerCar")
			return;

		_collected = true;
		RandomMatchmaker.Instance.CollectedBonusCrate(transform);
	}

	public void ReduceTimer()
	{
		_timer = Mathf.Min(_timer, timeAfterCollected);
	}
}
