using UnityEngine;

/// <summary>
/// The flag of an online flag match, on the "PhotonFlag" scene object that the master client
/// spawns (FlagMode). Setup puts it on one of the map's flag points. When the local player's car
/// drives into it, that player scores a point and the flag moves to another flag point on every
/// client (RPC MoveFlag), which also clears the cached score list. The target arrow points at the
/// flag while it exists.
/// </summary>
public class FlagScript : Photon.MonoBehaviour
{
	MapController _map;
	/// <summary>
	/// Index of the current flag point in the map's Flags; -1 until placed.
	/// </summary>
	int _flagIndex = -1;
	/// <summary>
	/// Set by this client's capture until the flag has moved, so one pass scores once.
	/// </summary>
	bool _captured;

	void Start()
	{
		TargetArrow.Instance.ChangeTarget(gameObject);
	}

	void OnDestroy()
	{
		if (TargetArrow.Instance)
			TargetArrow.Instance.RemoveTarget();
	}

	/// <summary>
	/// Places the flag on a flag point of the map, for every client.
	/// </summary>
	public void Setup(MapController map)
	{
		_map = map;
		map.GetFlagPos(ref _flagIndex);
		photonView.RPC("MoveFlag", PhotonTargets.All, _flagIndex);
	}

	void OnTriggerEnter(Collider trigger)
	{
		if (_captured || trigger.name != "frontcol")
			return;
		// Only the local car (the front collider's grandparent tagged "PlayerCar") captures, and only
		// while the match runs.
		if (trigger.transform.parent.transform.parent.gameObject.tag != "PlayerCar")
			return;
		if (!RandomMatchmaker.Instance.gameMode.ModeActive)
			return;

		_captured = true;

		PhotonNetwork.player.AddScore(1);
		MainUIControler.Instance.playScorePopUp(transform, 1);
		SoundManager.PlayOnce(Camera.main.GetComponent<AudioSource>(), "FlagBeep");

		// The flag is the master's, but any client may pick its next point and tell everyone.
		if (_map == null)
			_map = RandomMatchmaker.Instance.gameMap;
		_map.GetFlagPos(ref _flagIndex);
		photonView.RPC("MoveFlag", PhotonTargets.All, _flagIndex);
	}

	[RPC]
	void MoveFlag(int index)
	{
		if (_map == null)
			_map = RandomMatchmaker.Instance.gameMap;

		_flagIndex = index;
		transform.position = _map.Flags[index].position;
		transform.rotation = _map.Flags[index].rotation;
		_captured = false;

		RandomMatchmaker.Instance.gameMode.ScoreCashed = false;
		TargetArrow.Instance.ChangeTarget(gameObject);
	}
}
