/*
 * The connection to the Photon server for the whole session. It connects with the game version at
 * start and reports the connection state to the menu; RefreshServer reconnects or rejoins the
 * lobby. At the first start of the game it also opens the first-login name panel.
 */
using UnityEngine;

public class PhotonConnection : MonoBehaviour
{
	public static PhotonConnection Instance;

	/// <summary>
	/// Players only meet players of the same version.
	/// </summary>
	[SerializeField]
	private string Version = "1.0";

	void Awake()
	{
		// As with the other managers, a copy from a reloaded scene removes itself, so the game
		// connects once.
		if (Instance)
		{
			gameObject.SetActive(false);
			DestroyImmediate(gameObject);
			return;
		}

		DontDestroyOnLoad(this);
		Instance = this;
	}

	void Start()
	{
		// ControlScript seeds "InitialLogin" with 0. The first start opens the name panel, and every
		// later start removes it.
		MainUIControler.Instance.OpenFirstLogin(PlayerPrefs.GetInt("InitialLogin", 0) == 0);
		PlayerPrefs.SetInt("InitialLogin", 1);

		Connect();
	}

	/// <summary>
	/// Connects when the connection is gone; when connected outside a room and outside the lobby,
	/// joins the lobby so the room list can be read.
	/// </summary>
	public void RefreshServer()
	{
		if (!PhotonNetwork.connected)
		{
			Connect();
		}
		else if (!PhotonNetwork.insideLobby && !PhotonNetwork.inRoom)
		{
			PhotonNetwork.JoinLobby();
		}
	}

	private void Connect()
	{
		MainUIControler.Instance.ConectingToServer(Version);
		PhotonNetwork.ConnectToBestCloudServer(Version);
	}

	/// <summary>
	/// Only called when the lobby is not joined on its own; the version shows the server is
	/// reached.
	/// </summary>
	void OnConnectedToMaster()
	{
		MainUIControler.Instance.SetVersionNumber(PhotonNetwork.gameVersion, PhotonHandler.BestRegionCodeInPreferences.ToString());
	}

	void OnJoinedLobby()
	{
		// Rooms are named after the player, and other players see this name on the car.
		PhotonNetwork.playerName = SaveGameHandler.instance.GetPlayerName();

		MainUIControler.Instance.ConectedToServer();
	}

	/// <summary>
	/// PUN sends this both when the connection drops and when connecting fails.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		MainUIControler.Instance.ConectionFailed();
	}
}
