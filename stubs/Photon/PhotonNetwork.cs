// Stand-in for the Photon PUN classic client (PhotonNetwork, PhotonHandler, the 1.x lower-case API) and, through
// PhotonServer, for the Photon game server: no network traffic; the server is in-process. As in PUN, operations
// answer a frame later (PhotonHandler.Update delivers them) and callbacks go by name to every active script.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using UnityEngine;

/// The detailed connection state (PUN 1.x PeerState).
public enum PeerState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

public static class PhotonNetwork
{
	public static string gameVersion;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;

	static PeerState state = PeerState.PeerCreated;
	static bool initialConnect;
	static PhotonPlayer local = new PhotonPlayer(true, -1, string.Empty);
	static Room currentRoom;
	static TypedLobby currentLobby = TypedLobby.Default;
	internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly List<GameObject> instantiated = new List<GameObject>();
	static readonly Queue<Action> incoming = new Queue<Action>();
	static PhotonHandler handler;

	internal static void ResetClient()
	{
		gameVersion = null;
		autoJoinLobby = true;
		automaticallySyncScene = false;
		state = PeerState.PeerCreated;
		initialConnect = false;
		local = new PhotonPlayer(true, -1, string.Empty);
		currentRoom = null;
		currentLobby = TypedLobby.Default;
		views.Clear();
		instantiated.Clear();
		incoming.Clear();
	}

	// ---- state

	public static PeerState connectionStateDetailed { get { return state; } }
	public static ConnectionState connectionState
	{
		get
		{
			if (state == PeerState.PeerCreated || state == PeerState.Disconnected) return ConnectionState.Disconnected;
			if (state == PeerState.Disconnecting) return ConnectionState.Disconnecting;
			return initialConnect ? ConnectionState.Connecting : ConnectionState.Connected;
		}
	}
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static bool insideLobby { get { return state == PeerState.JoinedLobby; } }
	public static bool inRoom { get { return state == PeerState.Joined; } }
	public static Room room { get { return currentRoom; } }
	public static PhotonPlayer player { get { return local; } }
	public static string playerName { get { return local.name; } set { local.name = value; } }
	public static PhotonPlayer[] playerList { get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.players.ToArray(); } }
	public static PhotonPlayer[] otherPlayers
	{
		get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.players.FindAll(p => p != local).ToArray(); }
	}
	public static PhotonPlayer masterClient { get { return currentRoom == null ? null : PhotonPlayer.Find(currentRoom.masterClientId); } }
	public static bool isMasterClient { get { return currentRoom != null && currentRoom.masterClientId == local.ID; } }
	/// Every client the server has: this one (when connected and outside a room) and the players in rooms.
	public static int countOfPlayers
	{
		get
		{
			int n = connected && currentRoom == null ? 1 : 0;
			foreach (Room r in PhotonServer.rooms) n += r.playerCount;
			return n;
		}
	}
	public static double time { get { return Time.time; } }
	public static int GetPing() { return PhotonServer.ping; }

	// ---- connection

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != PeerState.PeerCreated && state != PeerState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		PhotonNetwork.gameVersion = gameVersion;
		state = PeerState.ConnectingToMasterserver;
		initialConnect = true;
		Post(() =>
		{
			initialConnect = false;
			if (!PhotonServer.reachable)
			{
				state = PeerState.Disconnected;
				Send("OnDisconnectedFromPhoton");
				return;
			}
			Send("OnConnectedToPhoton");
			EnterMaster();
		});
		return true;
	}

	/// Pings the regions once and keeps the best in the preferences; the in-process server answers for one region.
	public static bool ConnectToBestCloudServer(string gameVersion)
	{
		if (PhotonHandler.BestRegionCodeInPreferences == CloudRegionCode.none) PhotonHandler.BestRegionCodeInPreferences = PhotonServer.region;
		return ConnectUsingSettings(gameVersion);
	}

	public static void Disconnect()
	{
		if (state == PeerState.PeerCreated || state == PeerState.Disconnected) return;
		state = PeerState.Disconnecting;
		Post(() =>
		{
			bool wasInRoom = currentRoom != null;
			if (wasInRoom) LeftRoomCleanup();
			state = PeerState.Disconnected;
			initialConnect = false;
			if (wasInRoom) Send("OnLeftRoom");
			Send("OnDisconnectedFromPhoton");
		});
	}

	/// On the master server: joins the lobby when autoJoinLobby is set (OnJoinedLobby), else OnConnectedToMaster.
	static void EnterMaster()
	{
		if (autoJoinLobby) EnterLobby(currentLobby);
		else
		{
			state = PeerState.ConnectedToMaster;
			Send("OnConnectedToMaster");
		}
	}

	static void EnterLobby(TypedLobby typedLobby)
	{
		currentLobby = typedLobby ?? TypedLobby.Default;
		state = PeerState.JoinedLobby;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	public static bool JoinLobby() { return JoinLobby(null); }
	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (!OnMaster("JoinLobby")) return false;
		Post(() => EnterLobby(typedLobby));
		return true;
	}

	static bool OnMaster(string operation)
	{
		if (state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + state);
		return false;
	}

	// ---- rooms

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (insideLobby)
			foreach (Room r in PhotonServer.rooms)
				if (r.visible && TypedLobby.Same(r.lobby, currentLobby)) list.Add(new RoomInfo(r));
		return list.ToArray();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		RoomOptions options = roomOptions ?? new RoomOptions();
		TypedLobby roomLobby = typedLobby ?? currentLobby;
		return Enter("CreateRoom", JoinType.CreateGame, "OnPhotonCreateRoomFailed", () => PhotonServer.CreateRoom(roomName, options, roomLobby, local));
	}

	public static bool JoinRoom(string roomName)
	{
		return Enter("JoinRoom", JoinType.JoinGame, "OnPhotonJoinRoomFailed", () => PhotonServer.JoinRoom(roomName, local));
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		TypedLobby roomLobby = currentLobby;
		return Enter("JoinRandomRoom", JoinType.JoinRandomGame, "OnPhotonRandomJoinFailed",
			() => PhotonServer.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, roomLobby, local));
	}

	/// Sends the operation; a frame later the server's answer brings this client into the room (OnCreatedRoom,
	/// OnJoinedRoom) or names the failure with object[] { short code, string message } (failedCallback).
	static bool Enter(string operation, JoinType how, string failedCallback, Func<short> serverOperation)
	{
		if (!OnMaster(operation)) return false;
		PeerState onMaster = state;
		state = PeerState.Joining;
		Post(() =>
		{
			short code = serverOperation();
			if (code != 0)
			{
				state = onMaster;
				Send(failedCallback, code, PhotonServer.Message(code));
				return;
			}
			currentRoom = PhotonServer.RoomOf(local);
			state = PeerState.Joined;
			if (how == JoinType.CreateGame) Send("OnCreatedRoom");
			Send("OnJoinedRoom");
			if (automaticallySyncScene) LoadLevelIfSynced();
		});
		return true;
	}

	/// Leaves the room (OnLeftRoom), then goes back to the master server and the lobby, as PUN does.
	public static bool LeaveRoom()
	{
		if (!inRoom)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
			return false;
		}
		state = PeerState.Leaving;
		Post(() =>
		{
			LeftRoomCleanup();
			state = PeerState.ConnectingToMasterserver;
			Send("OnLeftRoom");
			Post(() => { if (state == PeerState.ConnectingToMasterserver) EnterMaster(); });
		});
		return true;
	}

	/// The server lets this client go; the objects instantiated over the network are destroyed here.
	static void LeftRoomCleanup()
	{
		PhotonServer.Leave(currentRoom, local);
		currentRoom = null;
		local.ID = -1;
		DestroyInstantiated(null);
	}

	// ---- objects

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + state);
			return null;
		}
		return Spawn(prefabName, position, rotation, local, data);
	}

	/// An object of the room (owner 0): only the master client may make one; it stays when its maker leaves.
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!inRoom || !isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return Spawn(prefabName, position, rotation, null, data);
	}

	/// Builds the prefab Resources has under that name; its views get fresh IDs and the owner.
	internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, object[] data)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		int ownerId = owner == null ? 0 : owner.ID;
		// As PUN does, the prefab's views carry the IDs and owner while it is copied, so the copy's Awake sees them.
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		List<int> ids = new List<int>();
		foreach (PhotonView v in prefabViews)
		{
			ids.Add(AllocateViewID(ownerId, ids));
			v.Setup(ids[ids.Count - 1], ownerId, data);
		}
		GameObject go;
		try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { foreach (PhotonView v in prefabViews) v.Setup(0, 0, null); }
		PhotonView[] copies = go.GetComponentsInChildren<PhotonView>(true);
		if (copies.Length == 0)
		{
			copies = new PhotonView[] { go.AddComponent<PhotonView>() };
			ids.Add(AllocateViewID(ownerId, ids));
		}
		for (int i = 0; i < copies.Length; i++) copies[i].Setup(ids[i], ownerId, data);
		instantiated.Add(go);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(owner ?? masterClient, time, copies[0]), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// A free view ID of the owner's range (owner * 1000 + 1..999; owner 0 is the scene's).
	internal static int AllocateViewID(int ownerId, List<int> taken)
	{
		for (int n = 1; n < 1000; n++)
		{
			int id = ownerId * 1000 + n;
			if (PhotonView.Find(id) == null && (taken == null || !taken.Contains(id))) return id;
		}
		throw new InvalidOperationException("AllocateViewID() failed. The owner " + ownerId + " has no free view ID left.");
	}

	/// Destroys the object for everyone: its owner may, and the master client may for the room's objects and for
	/// those of players who left. Outside a room it is destroyed here only.
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view == null)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
			return;
		}
		if (inRoom && !view.isMine && !(isMasterClient && view.owner == null))
		{
			Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
			return;
		}
		UnityEngine.Object.Destroy(targetGo);
	}

	/// The master client removes every object instantiated over the network in the room.
	public static void DestroyAll()
	{
		if (!isMasterClient)
		{
			Debug.LogError("Couldn't call DestroyAll() as only the master client is allowed to call this.");
			return;
		}
		DestroyInstantiated(null);
	}

	/// Destroys the network-instantiated objects (of one owner's actor number, or all when ownerId is null).
	internal static void DestroyInstantiated(int? ownerId)
	{
		foreach (GameObject go in instantiated.ToArray())
		{
			PhotonView view = go != null ? go.GetComponent<PhotonView>() : null;
			if (go != null && ownerId != null && (view == null || view.ownerId != ownerId.Value)) continue;
			instantiated.Remove(go);
			if (go != null) UnityEngine.Object.Destroy(go);
		}
	}

	// ---- levels

	/// Loads the level here; with automaticallySyncScene the master client also stores it in the room ("curScn")
	/// so that players who join load it too.
	public static void LoadLevel(int levelNumber)
	{
		SetLevelInPropsIfSynced(levelNumber);
		Application.LoadLevel(levelNumber);
	}

	static void SetLevelInPropsIfSynced(object level)
	{
		if (!automaticallySyncScene || !isMasterClient) return;
		Hashtable props = new Hashtable();
		props["curScn"] = level;
		currentRoom.SetCustomProperties(props);
	}

	static void LoadLevelIfSynced()
	{
		object level = currentRoom.customProperties["curScn"];
		if (level is int && (int)level != Application.loadedLevel) Application.LoadLevel((int)level);
		else if (level is string && (string)level != Application.loadedLevelName) Application.LoadLevel((string)level);
	}

	// ---- RPCs and callbacks

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!inRoom)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped: " + methodName);
			return;
		}
		bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
			|| target == PhotonTargets.AllBufferedViaServer || (target == PhotonTargets.MasterClient && isMasterClient);
		if (here) ExecuteRpc(view, methodName, parameters, local);
		// The server passes it on to the other clients the target names; the log shows which.
		List<string> to = new List<string>();
		if (target != PhotonTargets.MasterClient) foreach (PhotonPlayer p in otherPlayers) to.Add(p.name);
		else if (!isMasterClient && masterClient != null) to.Add(masterClient.name);
		if (to.Count > 0) Debug.Log("Photon: RPC " + methodName + "(" + string.Join(", ", parameters ?? new object[0]) + ") to " + string.Join(", ", to.ToArray()));
	}

	/// Runs the [RPC] method of that name on every script of the view's GameObject (as it is now), with the arguments
	/// and, when the method asks for it, a trailing PhotonMessageInfo.
	internal static void ExecuteRpc(PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		object[] args = parameters ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour script in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = RpcMethod(script.GetType(), methodName, args);
			if (method == null) continue;
			found = true;
			object[] call = args;
			if (method.GetParameters().Length > args.Length)
			{
				call = new object[args.Length + 1];
				args.CopyTo(call, 0);
				call[args.Length] = new PhotonMessageInfo(sender, time, view);
			}
			try { method.Invoke(script, call); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
		if (!found) Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [RPC] property that takes " + args.Length + " argument(s).");
	}

	static MethodInfo RpcMethod(Type type, string name, object[] args)
	{
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name || !m.IsDefined(typeof(RPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				bool withInfo = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo);
				if (ps.Length != args.Length && !withInfo) continue;
				bool fits = true;
				for (int i = 0; i < args.Length && fits; i++)
					fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				if (fits) return m;
			}
		return null;
	}

	/// A callback as PUN sends it: one argument as it is, several as one object[].
	internal static void Send(string callback, params object[] args)
	{
		if (args.Length == 0) Engine.Broadcast(callback);
		else Engine.Broadcast(callback, new object[] { args.Length == 1 ? args[0] : args });
	}

	/// Queues what the server answers; PhotonHandler delivers it on the next frame.
	internal static void Post(Action answer)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		incoming.Enqueue(answer);
	}

	internal static void Dispatch()
	{
		for (int n = incoming.Count; n > 0 && incoming.Count > 0; n--) incoming.Dequeue()();
	}
}

/// The client's own object in the scene: it delivers the server's answers every frame.
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	/// The region kept in the preferences by ConnectToBestCloudServer (none until then).
	public static CloudRegionCode BestRegionCodeInPreferences
	{
		get
		{
			CloudRegionCode code;
			return Enum.TryParse(PlayerPrefs.GetString("PUNCloudBestRegion", ""), out code) ? code : CloudRegionCode.none;
		}
		set
		{
			if (value == CloudRegionCode.none) PlayerPrefs.DeleteKey("PUNCloudBestRegion");
			else PlayerPrefs.SetString("PUNCloudBestRegion", value.ToString());
		}
	}

	void Update() { PhotonNetwork.Dispatch(); }
}
