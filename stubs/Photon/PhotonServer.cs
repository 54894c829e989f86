// Stand-in for the Photon cloud server (host API of this stand-in, not part of PUN): the lobby of rooms the client talks to in-process.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
    public static bool reachable = true;
    public static readonly List<Room> Rooms = new List<Room>();

    // A room made by other players: every property shows in the lobby; its players are remote "Player1".. with zeroed stats.
    public static Room AddRoom(string name, Hashtable customProperties, int playerCount, int maxPlayers, bool visible = true)
    {
        Room room = new Room(name, customProperties, (byte)maxPlayers, true, visible, null);
        for (int i = 1; i <= playerCount; i++) AddPlayer(room, "Player" + i);
        Rooms.Add(room);
        return room;
    }

    // Another player's client joins the room, with zeroed stats.
    public static PhotonPlayer AddPlayer(Room room, string nickName)
    {
        PhotonPlayer p = new PhotonPlayer(false, 0, nickName);
        p.CustomProperties["Kills"] = 0;
        p.CustomProperties["Deaths"] = 0;
        p.CustomProperties["Ping"] = 0;
        p.CustomProperties["Team"] = 0;
        room.AddPlayer(p);
        return p;
    }

    public static void Reset()
    {
        Rooms.Clear();
        reachable = true;
        PhotonNetwork.Reset();
    }
}
