// Stand-in for the Photon PUN client API (not the real plug-in): PhotonNetwork, the client's connection, room and message queue over the in-process PhotonServer.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
    const int ConnectFrames = 5, DisconnectFrames = 2;

    static ConnectionState state = ConnectionState.Disconnected;
    static int framesLeft;
    static bool offline;
    static Room currentRoom;
    static readonly List<Action> queue = new List<Action>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    internal static PhotonPlayer instantiatingOwner;

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, string.Empty);
    public static bool isMessageQueueRunning = true;
    public static float BackgroundTimeout = 60f;

    public static ConnectionState connectionState { get { return offline ? ConnectionState.Connected : state; } }
    public static bool connected { get { return offline || state == ConnectionState.Connected; } }
    public static Room room { get { return currentRoom; } }
    public static bool inRoom { get { return currentRoom != null; } }
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    /// <summary>
    /// Here the time is Unity's Time.time plus 1000 seconds, so it follows the local clock. In PUN
    /// it is the Photon server's time, shared by all clients.
    /// </summary>
    public static double time { get { return 1000.0 + Time.time; } }
    // The server runs in this process, so the round trip is 0 ms.
    public static int GetPing() { return 0; }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && state != ConnectionState.Disconnected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            offline = value;
            if (value) Post(() => Engine.SendToAll("OnConnectedToMaster"));
            else LeaveRoomSilently();
        }
    }

    public static PhotonPlayer masterClient
    {
        get { return currentRoom != null && currentRoom.players.Count > 0 ? currentRoom.players[0] : null; }
    }

    public static bool isMasterClient { get { return offline || (currentRoom != null && masterClient == player); } }

    public static PhotonPlayer[] playerList { get { return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[0]; } }

    public static int countOfPlayers
    {
        get
        {
            if (offline || state != ConnectionState.Connected) return 0;
            int total = currentRoom == null ? 1 : 0;
            foreach (Room r in PhotonServer.Rooms) total += r.PlayerCount;
            return total;
        }
    }

    /// <summary>
    /// The gameVersion argument is ignored and no settings are read. After ConnectFrames ticks the
    /// client counts as connected if PhotonServer.reachable is true. PUN instead connects to the
    /// Photon servers using its settings asset and the given version.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        if (offline)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
            offlineMode = false;
        }
        Hook();
        state = ConnectionState.Connecting;
        framesLeft = ConnectFrames;
        return true;
    }

    public static void Disconnect()
    {
        if (offline)
        {
            offlineMode = false;
            Post(() => Engine.SendToAll("OnDisconnectedFromPhoton"));
            return;
        }
        if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;
        Hook();
        LeaveRoomAndNotify();
        state = ConnectionState.Disconnecting;
        framesLeft = DisconnectFrames;
    }

    /// <summary>
    /// The list is rebuilt on each call from PhotonServer.Rooms whenever the client is connected
    /// and outside a room. PUN fills its room list from the lobby it has joined.
    /// </summary>
    public static RoomInfo[] GetRoomList()
    {
        if (offline || state != ConnectionState.Connected || currentRoom != null) return new RoomInfo[0];
        List<RoomInfo> list = new List<RoomInfo>();
        foreach (Room r in PhotonServer.Rooms) if (r.IsVisible) list.Add(r.ToListing());
        return list.ToArray();
    }

    /// <summary>
    /// The typedLobby argument is ignored in this stub. In PUN it selects the lobby the room is
    /// listed in.
    /// </summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        RoomOptions options = roomOptions ?? new RoomOptions();
        if (!connected)
        {
            Debug.LogError("Join failed for room '" + roomName + "'. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnConnectedToMaster.");
            return false;
        }
        if (currentRoom != null)
        {
            Debug.LogError("Join failed for room '" + roomName + "'. The client is already in a room.");
            return false;
        }
        Hook();
        Post(() =>
        {
            if (currentRoom != null) return;
            if (offline)
            {
                EnterRoom(NewRoom(roomName, options), true);
                return;
            }
            if (state != ConnectionState.Connected) return;
            Room existing = PhotonServer.Rooms.Find(r => r.Name == roomName);
            if (existing == null)
            {
                Room created = NewRoom(roomName, options);
                PhotonServer.Rooms.Add(created);
                EnterRoom(created, true);
            }
            else if (!existing.IsOpen || (existing.MaxPlayers > 0 && existing.PlayerCount >= existing.MaxPlayers))
            {
                Engine.SendToAll("OnPhotonJoinRoomFailed", (object)new object[] { (short)32765, existing.IsOpen ? "Game full" : "Game closed" });
            }
            else EnterRoom(existing, false);
        });
        return true;
    }

    static Room NewRoom(string roomName, RoomOptions o)
    {
        return new Room(roomName, o.CustomRoomProperties, o.MaxPlayers, o.IsOpen, o.IsVisible, o.CustomRoomPropertiesForLobby ?? new string[0]);
    }

    static void EnterRoom(Room r, bool created)
    {
        r.AddPlayer(player);
        currentRoom = r;
        if (created) Engine.SendToAll("OnCreatedRoom");
        Engine.SendToAll("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() failed: the client is not in a room.");
            return false;
        }
        Hook();
        LeaveRoomAndNotify();
        return true;
    }

    static void LeaveRoomAndNotify()
    {
        if (currentRoom == null) return;
        LeaveRoomSilently();
        Post(() => Engine.SendToAll("OnLeftRoom"));
    }

    // Our player leaves the room (an empty server room is removed) and the networked objects of the room are destroyed.
    static void LeaveRoomSilently()
    {
        if (currentRoom == null) return;
        currentRoom.players.Remove(player);
        if (currentRoom.players.Count == 0) PhotonServer.Rooms.Remove(currentRoom);
        currentRoom = null;
        player.ID = -1;
        foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    /// <summary>
    /// The group argument is ignored in this stub. In PUN it sets the interest group that the
    /// object's updates are sent in.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return InstantiateFor(player, prefabName, position, rotation);
    }

    // Host API too: another player's Instantiate, as PUN delivers it from their client (owned by them).
    public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        if (currentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        GameObject go;
        instantiatingOwner = owner;
        try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally { instantiatingOwner = null; }
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) view.owner = owner;
        instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        instantiated.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }

    // Delivers a message now, or queues it while the message queue is paused.
    internal static void Deliver(Action message)
    {
        if (isMessageQueueRunning) message();
        else Post(message);
    }

    // Queues a message from the server; it is delivered at the start of a later frame while the queue runs.
    internal static void Post(Action message)
    {
        Hook();
        queue.Add(message);
    }

    static void Hook()
    {
        Engine.FrameStart -= Tick;
        Engine.FrameStart += Tick;
    }

    static void Tick()
    {
        if (!offline && state == ConnectionState.Connected && !PhotonServer.reachable)
        {
            LeaveRoomAndNotify();
            state = ConnectionState.Disconnected;
            Post(() => Engine.SendToAll("OnDisconnectedFromPhoton"));
        }
        else if ((state == ConnectionState.Connecting || state == ConnectionState.Disconnecting) && --framesLeft <= 0)
        {
            if (state == ConnectionState.Disconnecting)
            {
                state = ConnectionState.Disconnected;
                Post(() => Engine.SendToAll("OnDisconnectedFromPhoton"));
            }
            else if (PhotonServer.reachable)
            {
                state = ConnectionState.Connected;
                Post(() => Engine.SendToAll("OnConnectedToMaster"));
            }
            else
            {
                state = ConnectionState.Disconnected;
                Post(() => Engine.SendToAll("OnFailedToConnectToPhoton"));
            }
        }
        for (int n = queue.Count; n > 0 && isMessageQueueRunning && queue.Count > 0; n--)
        {
            Action message = queue[0];
            queue.RemoveAt(0);
            message();
        }
    }

    // Host reset: offline, disconnected, no room, empty queue, a fresh local player.
    internal static void Reset()
    {
        queue.Clear();
        instantiated.Clear();
        currentRoom = null;
        offline = false;
        state = ConnectionState.Disconnected;
        isMessageQueueRunning = true;
        player = new PhotonPlayer(true, -1, string.Empty);
    }
}
