// Stand-in for the Photon PUN classic client (RoomInfo, Room, RoomOptions, TypedLobby) over the in-process
// stand-in of the Photon game server (PhotonServer): a room the server keeps, and its lobby listing.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// A room as the lobby lists it: only the properties named for the lobby are in customProperties.
public class RoomInfo
{
	protected string nameField;
	protected int maxPlayersField;
	protected bool openField = true, visibleField = true;
	protected int playerCountField;
	protected Hashtable customPropertiesField = new Hashtable();

	public string name { get { return nameField; } }
	public int playerCount { get { return CountPlayers(); } }
	public int maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
	public bool visible { get { return visibleField; } }
	public Hashtable customProperties { get { return customPropertiesField; } }

	protected RoomInfo() { }

	/// The lobby's copy of a room.
	internal RoomInfo(Room room)
	{
		nameField = room.name;
		maxPlayersField = room.maxPlayers;
		openField = room.open;
		visibleField = room.visible;
		playerCountField = room.playerCount;
		foreach (string key in room.propertiesListedInLobby)
			if (room.customProperties.ContainsKey(key)) customPropertiesField[key] = room.customProperties[key];
	}

	internal virtual int CountPlayers() { return playerCountField; }
}

/// A room on the server; PhotonNetwork.room is the one this client is in.
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;
	internal int nextActorNr = 1;
	internal TypedLobby lobby;

	internal Room(string roomName, RoomOptions options, TypedLobby typedLobby)
	{
		nameField = roomName;
		maxPlayersField = options.maxPlayers;
		if (options.customRoomProperties != null) PhotonPlayer.Merge(customPropertiesField, options.customRoomProperties);
		propertiesListedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
		lobby = typedLobby;
	}

	public string[] propertiesListedInLobby { get; set; }

	/// Merges the properties (a null value removes the key) and tells every script with
	/// OnPhotonCustomRoomPropertiesChanged(Hashtable).
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		PhotonPlayer.Merge(customPropertiesField, propertiesToSet);
		if (this == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}

	internal override int CountPlayers() { return players.Count; }

	internal bool IsFull { get { return maxPlayersField > 0 && players.Count >= maxPlayersField; } }

	/// Takes the player in with the next actor number; the first player is the master client.
	internal void Add(PhotonPlayer player)
	{
		if (player.ID <= 0) player.ID = nextActorNr++;
		players.Add(player);
		if (masterClientId == 0) masterClientId = player.ID;
	}

	/// Lets the player go; true when the master client passed on (to the lowest actor number left).
	internal bool Remove(PhotonPlayer player)
	{
		players.Remove(player);
		if (player.ID != masterClientId) return false;
		masterClientId = 0;
		foreach (PhotonPlayer p in players) if (masterClientId == 0 || p.ID < masterClientId) masterClientId = p.ID;
		return true;
	}
}

/// RoomOptions of CreateRoom.
public class RoomOptions
{
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby = new string[0];
}

/// A lobby: a name and a type; rooms are listed and matched inside their lobby.
public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();

	public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }

	internal static bool Same(TypedLobby a, TypedLobby b) { return (a.Name ?? "") == (b.Name ?? "") && a.Type == b.Type; }
}
