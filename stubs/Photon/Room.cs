// Stand-in for the Photon PUN client API (not the real plug-in): RoomInfo (a lobby listing), Room (a joined room), RoomOptions and TypedLobby.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
    public string Name { get; protected set; }
    public byte MaxPlayers { get; set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public Hashtable CustomProperties { get; protected set; }
    protected int playerCount;

    public virtual int PlayerCount { get { return playerCount; } }

    public RoomInfo(string name, Hashtable properties, int playerCount, byte maxPlayers, bool isOpen, bool isVisible)
    {
        Name = name;
        CustomProperties = properties ?? new Hashtable();
        this.playerCount = playerCount;
        MaxPlayers = maxPlayers;
        IsOpen = isOpen;
        IsVisible = isVisible;
    }

    public override string ToString()
    {
        return "Room: '" + Name + "' " + (IsVisible ? "visible" : "hidden") + "," + (IsOpen ? "open" : "closed") + " " + PlayerCount + "/" + MaxPlayers + " players.";
    }
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyKeys; // null: every property is shown in the lobby
    internal int lastActorId;

    internal Room(string name, Hashtable properties, byte maxPlayers, bool isOpen, bool isVisible, string[] lobbyKeys)
        : base(name, properties != null ? properties.Copy() : null, 0, maxPlayers, isOpen, isVisible)
    {
        this.lobbyKeys = lobbyKeys;
    }

    public override int PlayerCount { get { return players.Count; } }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        CustomProperties.Merge(propertiesToSet);
        Hashtable changed = propertiesToSet.Copy();
        PhotonNetwork.Deliver(() => Engine.SendToAll("OnPhotonCustomRoomPropertiesChanged", changed));
    }

    internal void AddPlayer(PhotonPlayer p)
    {
        p.ID = ++lastActorId;
        players.Add(p);
    }

    // What a client in the lobby sees of this room.
    internal RoomInfo ToListing()
    {
        Hashtable shown = new Hashtable();
        foreach (var pair in CustomProperties)
        {
            if (lobbyKeys == null || System.Array.IndexOf(lobbyKeys, pair.Key as string) >= 0) shown[pair.Key] = pair.Value;
        }
        return new RoomInfo(Name, shown, PlayerCount, MaxPlayers, IsOpen, IsVisible);
    }
}

public class RoomOptions
{
    /// <summary>
    /// This flag is ignored in this stub, because leaving a room destroys every object instantiated
    /// while in it either way. In PUN the flag decides whether a leaving player's networked objects
    /// and buffered RPCs are cleaned up.
    /// </summary>
    public bool CleanupCacheOnLeave = true;
    public bool IsOpen = true;
    public bool IsVisible = true;
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class TypedLobby { }
