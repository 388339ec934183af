/*
 * The local player's side of an online match, on RandomMatchmaker's PhotonControl object. It
 * spawns this player's car through Photon, replacing the one before, and hands it to the camera,
 * the paint and the touch controls. A connection lost in the middle of a match takes the player
 * back to the landing screen, unless the drop was expected.
 */
using UnityEngine;

public class PhotonController : MonoBehaviour
{
	public static PhotonController Instance;

	/// <summary>
	/// Set before a reconnect asked for from the menu; cleared when the lobby is joined again.
	/// </summary>
	[HideInInspector]
	public bool shutdown = false;

	/// <summary>
	/// Set while an advert takes the screen, or is about to, so the pause it brings is not taken
	/// for a lost match.
	/// </summary>
	[HideInInspector]
	public bool ShowingAdvert = false;

	/// <summary>
	/// This player's car in the current match.
	/// </summary>
	[HideInInspector]
	public GameObject playerCar;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Spawns the equipped car at the point given, in place of this player's previous car. The
	/// prefab is "Photon" plus the car's save name; other players' copies keep the prefab's
	/// "EnemyCar" tag.
	/// </summary>
	public GameObject SpawnCar(Transform spawnPoint)
	{
		// Read first, since the point may belong to the car that is replaced.
		Vector3 position = spawnPoint.position;
		Quaternion rotation = spawnPoint.rotation;

		if (playerCar)
		{
			PhotonNetwork.Destroy(playerCar);
		}

		Car car = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());

		playerCar = PhotonNetwork.Instantiate(car.GetPrefabName(true), position, rotation, 0);
		playerCar.tag = "PlayerCar";

		ControlScript.Instance.newVehicle = playerCar;
		ControlScript.Instance.StartGame(false);
		ColourManager.Instance.ApplyColour(playerCar, true);
		MainUIControler.Instance.GiveVehicle(playerCar.GetComponent<VehicleParent>());

		return playerCar;
	}

	/// <summary>
	/// Sends the newly equipped car to the other players and, inside a match, swaps it in where the
	/// old car stands.
	/// </summary>
	public void SwitchVehicle()
	{
		CustomPropertiesHelper.instance.GenerateHashtable();

		if (PhotonNetwork.inRoom && playerCar)
		{
			SpawnCar(playerCar.transform);
		}
	}

	void OnJoinedLobby()
	{
		shutdown = false;
	}

	void OnDisconnectedFromPhoton()
	{
		if (shutdown || ShowingAdvert || !ControlScript.Instance.multiPlayer)
		{
			return;
		}

		// The same way back as quitting the match, without the advert.
		MainUIControler.Instance.GoToLanding();
		Application.LoadLevel(1);
		ControlScript.Instance.BacktoMenu(false);
		MainUIControler.Instance.OpenError("Disconnected", "The connection to the server was lost.");
	}
}
