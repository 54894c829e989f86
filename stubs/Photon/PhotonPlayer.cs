// Stand-in for the Photon PUN client API (not the real plug-in): PhotonPlayer, a player in a room with its custom properties.
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string NickName { get; set; }
    public string name { get { return NickName; } set { NickName = value; } }
    public bool IsLocal { get; private set; }
    public Hashtable CustomProperties { get; private set; }

    public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }

    public PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
        CustomProperties = new Hashtable();
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        // Keys set to null stay here; PUN strips them.
        CustomProperties.Merge(propertiesToSet);
        Hashtable changed = propertiesToSet.Copy();
        PhotonNetwork.Deliver(() => Engine.SendToAll("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, changed }));
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'" + (IsMasterClient ? "(master)" : "");
    }
}
