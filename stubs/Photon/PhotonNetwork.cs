// Stand-in for Photon PUN classic's PhotonNetwork: an in-process room server instead of the Photon cloud.
// Requests (connect, join, create, leave, RPCs via the server, ownership) are answered on a later frame
// by a hidden PhotonMono object, and the PUN callbacks go by message to every live MonoBehaviour, as
// PUN sends them. Other players exist only when the host or a test adds them (AddRemotePlayer,
// CreateRemoteRoom); their objects only when it instantiates them as theirs (InstantiateAs).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	enum State { Disconnected, Connecting, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving }

	internal const int MaxViewIds = 1000;
	const float serializeInterval = 0.1f; // PUN's default sendRateOnSerialize: 10 a second

	static State state;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static Room currentRoom;
	static readonly List<Room> rooms = new List<Room>();
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly Dictionary<int, int> lastSubIds = new Dictionary<int, int>();
	static readonly Queue<Action> incoming = new Queue<Action>();
	static PhotonHandler handler;
	static float serializeTimer;

	public static bool connecting { get { return state == State.Connecting; } }

	/// <summary>False only while connecting or joining, as in PUN (true while leaving a room).</summary>
	public static bool connectedAndReady { get { return state != State.Disconnected && state != State.Connecting && state != State.Joining; } }

	public static bool insideLobby { get { return state == State.JoinedLobby; } }

	/// <summary>The room the local player is in; kept until the leave is answered, as in PUN.</summary>
	public static Room room { get { return currentRoom; } }

	public static PhotonPlayer player { get { return localPlayer; } }

	public static PhotonPlayer[] playerList { get { return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[0]; } }

	public static bool isMasterClient { get { return currentRoom != null && currentRoom.masterClientId == localPlayer.ID; } }

	// ---------- requests of the local client ----------

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = State.Connecting;
		Answer(() => {
			SendMonoMessage("OnConnectedToPhoton", null);
			ArriveOnMaster();
		});
		return true;
	}

	/// <summary>On the master server PUN classic joins the lobby by itself (autoJoinLobby, true by default
	/// and left so by the game): OnJoinedLobby follows instead of OnConnectedToMaster.</summary>
	static void ArriveOnMaster()
	{
		state = State.ConnectedToMaster;
		Answer(() => {
			if (state != State.ConnectedToMaster) return;
			state = State.JoinedLobby;
			SendMonoMessage("OnJoinedLobby", null);
		});
	}

	public static bool JoinLobby()
	{
		if (!onMasterServer) return false;
		Answer(() => {
			if (!onMasterServer) return;
			state = State.JoinedLobby;
			SendMonoMessage("OnJoinedLobby", null);
		});
		return true;
	}

	/// <summary>Connected to the master server, in its lobby or not: where matchmaking requests go.</summary>
	static bool onMasterServer { get { return state == State.ConnectedToMaster || state == State.JoinedLobby; } }

	static bool OnMaster(string operation)
	{
		if (onMasterServer) return true;
		if (currentRoom != null) Debug.LogError(operation + " failed. Client is on GameServer (must be Master Server for matchmaking) and ready. Leave the room first.");
		else Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	public static bool JoinRandomRoom()
	{
		if (!OnMaster("JoinRandomRoom")) return false;
		State before = state;
		state = State.Joining;
		Answer(() => {
			Room found = rooms.Find(r => r.IsOpen && r.HasSpace);
			if (found == null) {
				state = before;
				SendMonoMessage("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
				return;
			}
			Enter(found);
			SendMonoMessage("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!OnMaster("CreateRoom")) return false;
		State before = state;
		state = State.Joining;
		Answer(() => {
			string name = NewRoomName(roomName);
			if (RoomNameTaken(name)) {
				state = before;
				SendMonoMessage("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
				return;
			}
			Room created = new Room(name, roomOptions != null ? roomOptions.MaxPlayers : 0);
			rooms.Add(created);
			Enter(created);
			SendMonoMessage("OnCreatedRoom", null);
			SendMonoMessage("OnJoinedRoom", null);
		});
		return true;
	}

	/// <summary>The name asked for, or a new GUID when none is given, as the server names a room.</summary>
	static string NewRoomName(string roomName) { return string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName; }

	static bool RoomNameTaken(string name) { return rooms.Exists(r => r.Name == name); }

	static void Enter(Room r)
	{
		localPlayer.actorID = r.NextActorNr();
		r.players.Add(localPlayer);
		if (r.players.Count == 1) r.masterClientId = localPlayer.ID;
		currentRoom = r;
		state = State.Joined;
		serializeTimer = 0f;
	}

	public static bool LeaveRoom()
	{
		if (state != State.Joined) {
			if (state != State.Leaving) Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
			return false;
		}
		state = State.Leaving;
		Answer(() => {
			RemoveFromRoom(currentRoom, localPlayer);
			currentRoom = null;
			localPlayer.actorID = -1;
			// Leaving cleans up everything PhotonNetwork instantiated here, the other players' copies too.
			DestroyInstantiated(v => true);
			SendMonoMessage("OnLeftRoom", null);
			ArriveOnMaster();
		});
		return true;
	}

	// ---------- instantiation ----------

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (state != State.Joined) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + state);
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, data, localPlayer.ID);
	}

	/// <summary>An object of the room rather than of a player (owner 0), controlled by the master client.</summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (state != State.Joined) {
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + state);
			return null;
		}
		if (!isMasterClient) {
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, data, 0);
	}

	/// <summary>Loads the prefab, clones it with its views set up before Awake runs, then sends OnPhotonInstantiate.</summary>
	static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int ownerId)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		if (prefab.GetComponentsInChildren<PhotonView>(true).Length == 0) {
			Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
			return null;
		}
		GameObject go = null;
		Engine.Build(() => {
			go = UnityEngine.Object.Instantiate(prefab, position, rotation);
			foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
				view.Setup(AllocateViewId(ownerId), ownerId, data, go);
		});
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static int AllocateViewId(int ownerId)
	{
		int subId;
		lastSubIds.TryGetValue(ownerId, out subId);
		for (int i = 1; i < MaxViewIds; i++) {
			subId = (subId + 1) % MaxViewIds;
			if (subId == 0) continue;
			int id = ownerId * MaxViewIds + subId;
			if (!views.ContainsKey(id)) {
				lastSubIds[ownerId] = subId;
				return id;
			}
		}
		Debug.LogError("AllocateViewID() failed. User " + ownerId + " is out of subIds, as all viewIDs are used.");
		return 0;
	}

	static void DestroyInstantiated(Predicate<PhotonView> match)
	{
		foreach (PhotonView view in new List<PhotonView>(views.Values)) {
			if (ReferenceEquals(view.instantiatedRoot, null) || !match(view)) continue;
			views.Remove(view.viewID);
			UnityEngine.Object.Destroy(view.instantiatedRoot);
		}
	}

	// ---------- views ----------

	internal static void Register(PhotonView view)
	{
		if (view.viewID != 0) views[view.viewID] = view;
	}

	internal static void Unregister(PhotonView view)
	{
		PhotonView known;
		if (views.TryGetValue(view.viewID, out known) && ReferenceEquals(known, view)) views.Remove(view.viewID);
	}

	internal static PhotonView FindView(int viewID)
	{
		PhotonView view;
		return views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (currentRoom == null) {
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		if (view.viewID == 0) {
			Debug.LogError("Illegal view ID:" + view.viewID + " method: " + methodName + " GO:" + view.gameObject.name);
			return;
		}
		PhotonMessageInfo info = new PhotonMessageInfo();
		switch (target) {
		case PhotonTargets.All:
			view.ExecuteRpc(methodName, parameters, info);
			break;
		case PhotonTargets.AllViaServer:
			Room sentIn = currentRoom;
			Answer(() => {
				if (view != null && currentRoom == sentIn) view.ExecuteRpc(methodName, parameters, info);
			});
			break;
		}
	}

	/// <summary>A takeover: the view becomes the local player's once the server has passed the request on.</summary>
	internal static void RequestOwnership(PhotonView view)
	{
		if (state != State.Joined) return;
		Room sentIn = currentRoom;
		int fromOwner = view.ownerId;
		Answer(() => {
			if (view == null || currentRoom != sentIn || state != State.Joined) return;
			if (fromOwner == view.ownerId || view.ownerId == 0 || (fromOwner == 0 && view.ownerId == sentIn.masterClientId))
				view.ownerIdField = localPlayer.ID;
		});
	}

	// ---------- the other side: players and objects the host or a test adds ----------

	/// <summary>Another player joins the local player's room; OnPhotonPlayerConnected follows on the next frame.</summary>
	public static PhotonPlayer AddRemotePlayer(string nickName)
	{
		if (state != State.Joined) {
			Debug.LogError("AddRemotePlayer(" + nickName + ") failed: the local player is not in a room.");
			return null;
		}
		if (!currentRoom.IsOpen || !currentRoom.HasSpace) {
			Debug.LogError("AddRemotePlayer(" + nickName + ") failed: the room is " + (currentRoom.IsOpen ? "full." : "closed."));
			return null;
		}
		Room r = currentRoom;
		PhotonPlayer remote = new PhotonPlayer(false, r.NextActorNr(), nickName);
		r.players.Add(remote);
		Answer(() => {
			if (currentRoom == r && r.players.Contains(remote)) SendMonoMessage("OnPhotonPlayerConnected", remote);
		});
		return remote;
	}

	/// <summary>A remote player leaves their room. In the local room their objects go, the views they had
	/// taken over return to their creators, a new master is chosen if they were master, and
	/// OnMasterClientSwitched and OnPhotonPlayerDisconnected follow on the next frame.</summary>
	public static void RemoveRemotePlayer(PhotonPlayer remote)
	{
		Room r = RoomOf(remote);
		if (remote == null || remote.IsLocal || r == null) {
			Debug.LogError("RemoveRemotePlayer(" + remote + ") failed: not a remote player in a room.");
			return;
		}
		bool masterSwitched = RemoveFromRoom(r, remote);
		if (r != currentRoom) return;
		DestroyInstantiated(v => v.CreatorActorNr == remote.ID);
		foreach (PhotonView view in views.Values)
			if (view.ownerIdField == remote.ID) view.ownerIdField = view.CreatorActorNr;
		Answer(() => {
			if (currentRoom != r) return;
			if (masterSwitched) SendMonoMessage("OnMasterClientSwitched", r.Find(r.masterClientId));
			SendMonoMessage("OnPhotonPlayerDisconnected", remote);
		});
	}

	/// <summary>A room that remote players have made, open for JoinRandomRoom; the first of them is master.</summary>
	public static Room CreateRemoteRoom(string roomName, int maxPlayers, params string[] nickNames)
	{
		string name = NewRoomName(roomName);
		if (nickNames == null || nickNames.Length == 0 || RoomNameTaken(name)) {
			Debug.LogError("CreateRemoteRoom(" + name + ") failed: a room needs a player and a name not taken.");
			return null;
		}
		Room created = new Room(name, maxPlayers);
		foreach (string nickName in nickNames) created.players.Add(new PhotonPlayer(false, created.NextActorNr(), nickName));
		created.masterClientId = created.players[0].ID;
		rooms.Add(created);
		return created;
	}

	/// <summary>The local copy of an object a remote player of the local room instantiated: its views are theirs (isMine false).</summary>
	public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (owner == null || owner.IsLocal || currentRoom == null || !currentRoom.players.Contains(owner)) {
			Debug.LogError("InstantiateAs(" + owner + ", " + prefabName + ") failed: not a remote player of the local player's room.");
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, data, owner.ID);
	}

	/// <summary>Back to no connection: forgets rooms, players, views and pending answers.</summary>
	public static void ResetServer()
	{
		incoming.Clear();
		rooms.Clear();
		views.Clear();
		lastSubIds.Clear();
		currentRoom = null;
		state = State.Disconnected;
		localPlayer = new PhotonPlayer(true, -1, "");
		serializeTimer = 0f;
	}

	// ---------- the server side ----------

	internal static Room RoomOf(PhotonPlayer p) { return p == null ? null : rooms.Find(r => r.players.Contains(p)); }

	/// <summary>Takes a player out of a room: an empty room closes; returns whether the master changed.</summary>
	static bool RemoveFromRoom(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		if (r.players.Count == 0) {
			rooms.Remove(r);
			return false;
		}
		if (p.ID != r.masterClientId) return false;
		int lowest = int.MaxValue;
		foreach (PhotonPlayer other in r.players) lowest = Math.Min(lowest, other.ID);
		r.masterClientId = lowest;
		return true;
	}

	static void Answer(Action answer)
	{
		if (handler == null) {
			GameObject go = new GameObject("PhotonMono");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		incoming.Enqueue(answer);
	}

	/// <summary>Sends a PUN callback to every object with a live MonoBehaviour, as PUN's SendMonoMessage does.</summary>
	static void SendMonoMessage(string methodName, object arg)
	{
		HashSet<GameObject> sent = new HashSet<GameObject>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour))) {
			GameObject go = ((Component)o).gameObject;
			if (sent.Add(go)) go.SendMessage(methodName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Each frame: the answers that arrived before it, then the serialization of owned views.</summary>
	internal static void Dispatch()
	{
		for (int n = incoming.Count; n > 0 && incoming.Count > 0; n--) {
			Action answer = incoming.Dequeue();
			try { answer(); } catch (Exception e) { Debug.LogException(e); }
		}
		// As PUN, views are only serialized in a room with someone to send to.
		if (state != State.Joined || currentRoom.PlayerCount <= 1) return;
		serializeTimer += Time.unscaledDeltaTime;
		if (serializeTimer < serializeInterval) return;
		serializeTimer = 0f;
		foreach (PhotonView view in new List<PhotonView>(views.Values))
			if (view != null && view.gameObject.activeInHierarchy && view.isMine)
				view.SerializeView(new PhotonMessageInfo());
	}
}

/// <summary>The hidden object that delivers the server's answers each frame, as PUN's PhotonHandler does.</summary>
sealed class PhotonHandler : MonoBehaviour
{
	void Update() { PhotonNetwork.Dispatch(); }
}
