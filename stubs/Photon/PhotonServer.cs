// Stand-in for the Photon game server (and the other clients on it) that the stand-in of the PUN classic client
// (PhotonNetwork) talks to in-process, with no network traffic. The server's state is this one plain class: the
// rooms with their players and properties. The public members are for the host and the tests, to act as the
// other clients; what those clients do reaches this client on the next frame, as over the network.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonServer
{
	public const short GameDoesNotExist = 32758, NoRandomMatchFound = 32760, GameClosed = 32764, GameFull = 32765, GameIdAlreadyExists = 32766;

	/// The region this server answers for (the one ConnectToBestCloudServer finds best).
	public static CloudRegionCode region = CloudRegionCode.eu;
	/// The round-trip time, in ms, that PhotonNetwork.GetPing reports.
	public static int ping = 20;

	internal static readonly List<Room> rooms = new List<Room>();
	static bool up = true;

	/// Whether the server can be reached (the device's network is up). Going down drops a connected client
	/// (OnDisconnectedFromPhoton); connecting while it is down fails the same way.
	public static bool reachable
	{
		get { return up; }
		set
		{
			up = value;
			if (!value) PhotonNetwork.Disconnect();
		}
	}

	/// Forgets every room and puts the client back to its start (not connected); for a fresh test.
	public static void Reset()
	{
		rooms.Clear();
		region = CloudRegionCode.eu;
		ping = 20;
		up = true;
		PhotonNetwork.ResetClient();
	}

	// ---- operations of the client (PhotonNetwork); 0 is success, else an error code

	internal static string Message(short code)
	{
		switch (code)
		{
			case GameDoesNotExist: return "Game does not exist";
			case NoRandomMatchFound: return "No match found";
			case GameClosed: return "Game closed";
			case GameFull: return "Game full";
			case GameIdAlreadyExists: return "A game with the specified id already exist.";
		}
		return "Error " + code;
	}

	static Room Find(string roomName) { return rooms.Find(r => r.name == roomName); }
	internal static Room RoomOf(PhotonPlayer player) { return rooms.Find(r => r.players.Contains(player)); }

	internal static short CreateRoom(string roomName, RoomOptions options, TypedLobby lobby, PhotonPlayer player)
	{
		if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
		if (Find(roomName) != null) return GameIdAlreadyExists;
		Room room = new Room(roomName, options, lobby ?? TypedLobby.Default);
		rooms.Add(room);
		room.Add(player);
		return 0;
	}

	internal static short JoinRoom(string roomName, PhotonPlayer player)
	{
		Room room = Find(roomName);
		if (room == null) return GameDoesNotExist;
		if (!room.open) return GameClosed;
		if (room.IsFull) return GameFull;
		room.Add(player);
		return 0;
	}

	/// The first open, visible room of the lobby with room for one more whose lobby-listed properties hold the
	/// expected values (and with that many places when expectedMaxPlayers is not 0).
	internal static short JoinRandomRoom(Hashtable expected, byte expectedMaxPlayers, TypedLobby lobby, PhotonPlayer player)
	{
		foreach (Room room in rooms)
		{
			if (!room.open || !room.visible || room.IsFull || !TypedLobby.Same(room.lobby, lobby)) continue;
			if (expectedMaxPlayers != 0 && room.maxPlayers != expectedMaxPlayers) continue;
			bool fits = true;
			if (expected != null)
				foreach (KeyValuePair<object, object> p in expected)
					fits &= Array.IndexOf(room.propertiesListedInLobby, p.Key as string) >= 0 && Equals(room.customProperties[p.Key], p.Value);
			if (!fits) continue;
			room.Add(player);
			return 0;
		}
		return NoRandomMatchFound;
	}

	/// The player leaves its room; an empty room is closed.
	internal static void Leave(Room room, PhotonPlayer player)
	{
		if (room == null) return;
		room.Remove(player);
		if (room.players.Count == 0) rooms.Remove(room);
	}

	// ---- the other clients, for the host and the tests

	/// Another client hosts a room: every given property is listed in the lobby ("mode"; put "curScn" there to make
	/// a joining client load that level). The lobby hears of it (OnReceivedRoomListUpdate).
	public static Room HostRoom(string roomName, Hashtable properties, int maxPlayers = 0, string hostName = "Host")
	{
		RoomOptions options = new RoomOptions { maxPlayers = maxPlayers, customRoomProperties = properties };
		if (properties != null)
		{
			List<string> listed = new List<string>();
			foreach (object key in properties.Keys) if (key is string) listed.Add((string)key);
			options.customRoomPropertiesForLobby = listed.ToArray();
		}
		short code = CreateRoom(roomName, options, TypedLobby.Default, new PhotonPlayer(false, 0, hostName));
		if (code != 0)
		{
			Debug.LogError("HostRoom " + roomName + ": " + Message(code));
			return null;
		}
		RoomListChanged();
		return Find(roomName);
	}

	/// Another player joins a room (the one this client is in when roomName is null): OnPhotonPlayerConnected here.
	/// The player's actor number is given at once.
	public static PhotonPlayer Join(string playerName, string roomName = null, Hashtable properties = null)
	{
		Room room = roomName == null ? PhotonNetwork.room : Find(roomName);
		if (room == null || room.IsFull || !room.open)
		{
			Debug.LogError("Join " + playerName + ": " + (room == null ? Message(GameDoesNotExist) : Message(room.open ? GameFull : GameClosed)));
			return null;
		}
		PhotonPlayer player = new PhotonPlayer(false, room.nextActorNr++, playerName);
		if (properties != null) PhotonPlayer.Merge(player.customProperties, properties);
		PhotonNetwork.Post(() =>
		{
			if (!rooms.Contains(room)) return;
			room.Add(player);
			if (room == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonPlayerConnected", player);
			else if (PhotonNetwork.insideLobby) PhotonNetwork.Send("OnReceivedRoomListUpdate");
		});
		return player;
	}

	/// Another player (by name) leaves the room this client is in: OnPhotonPlayerDisconnected here, after
	/// OnMasterClientSwitched when the master client left; the objects it instantiated are destroyed.
	public static void Leave(string playerName)
	{
		PhotonNetwork.Post(() =>
		{
			Room room = PhotonNetwork.room;
			PhotonPlayer player = room == null ? null : room.players.Find(p => !p.isLocal && p.name == playerName);
			if (player == null)
			{
				Debug.LogError("Leave: no other player named " + playerName + " in the room.");
				return;
			}
			bool masterLeft = room.Remove(player);
			PhotonNetwork.DestroyInstantiated(player.ID);
			if (masterLeft) PhotonNetwork.Send("OnMasterClientSwitched", PhotonNetwork.masterClient);
			PhotonNetwork.Send("OnPhotonPlayerDisconnected", player);
		});
	}

	/// Another player sets its custom properties: OnPhotonPlayerPropertiesChanged here.
	public static void SetPlayerProperties(PhotonPlayer player, Hashtable properties)
	{
		PhotonNetwork.Post(() => player.SetCustomProperties(properties));
	}

	/// Another player instantiates a prefab over the network: this client builds its copy (owned by that player).
	public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data = null)
	{
		return PhotonNetwork.Spawn(prefabName, position, rotation, owner, data);
	}

	/// Another player calls an RPC that reaches this client (sender in the PhotonMessageInfo).
	public static void RPC(PhotonPlayer sender, PhotonView view, string methodName, params object[] parameters)
	{
		PhotonNetwork.Post(() => { if (view != null) PhotonNetwork.ExecuteRpc(view, methodName, parameters, sender); });
	}

	static void RoomListChanged()
	{
		PhotonNetwork.Post(() => { if (PhotonNetwork.insideLobby) PhotonNetwork.Send("OnReceivedRoomListUpdate"); });
	}
}
