// Stand-in for the Photon PUN client API (not the real plug-in): Photon.MonoBehaviour, PhotonView with RPC, PunRPC, PhotonTargets, PhotonMessageInfo and PhotonStream.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }
}

public class PhotonStream
{
    /// <summary>
    /// Nothing here ever sets isWriting, so isWriting is always false and isReading is always true.
    /// In PUN the stream is writing for the owner's OnPhotonSerializeView and reading for the other
    /// clients.
    /// </summary>
    public bool isWriting { get; private set; }
    public bool isReading { get { return !isWriting; } }
}

public class PhotonView : Photon.MonoBehaviour
{
    static int lastViewId;
    int id;
    PhotonPlayer ownerPlayer = PhotonNetwork.instantiatingOwner; // set while PhotonNetwork.Instantiate copies a prefab

    public int viewID
    {
        get { if (id == 0) id = ++lastViewId; return id; }
        set { id = value; }
    }

    // Null for a scene object; then the master client controls it, as in PUN.
    public PhotonPlayer owner { get { return ownerPlayer; } internal set { ownerPlayer = value; } }

    public bool isMine { get { return ownerPlayer != null ? ownerPlayer.IsLocal : PhotonNetwork.isMasterClient; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogError("RPC " + methodName + " dropped: the client is not in a room.");
            return;
        }
        // Only this client exists in-process, so "others" have nobody to run it.
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        // AllViaServer and the buffered targets run as soon as Deliver lets them. In PUN,
        // via-server calls run only when the server sends them back, and buffered calls are also
        // kept for players who join later.
        RPCFrom(PhotonNetwork.player, methodName, parameters);
    }

    // Host API too: an RPC that another player's client sent to everyone arrives here.
    public void RPCFrom(PhotonPlayer sender, string methodName, params object[] parameters)
    {
        object[] args = parameters ?? new object[0];
        PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, this);
        PhotonNetwork.Deliver(() => { if (this != null) Execute(methodName, args, info); });
    }

    void Execute(string methodName, object[] args, PhotonMessageInfo info)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            var seen = new HashSet<MethodInfo>();
            for (Type t = behaviour.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true) || !seen.Add(m.GetBaseDefinition())) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] callArgs = args;
                    if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                    {
                        callArgs = new object[args.Length + 1];
                        args.CopyTo(callArgs, 0);
                        callArgs[args.Length] = info;
                    }
                    else if (ps.Length != args.Length)
                    {
                        Debug.LogError("RPC " + methodName + " on " + t.Name + " takes " + ps.Length + " parameters, got " + args.Length + ".");
                        continue;
                    }
                    found = true;
                    try { m.Invoke(behaviour, callArgs); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            }
        }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no [PunRPC] method " + methodName + ".");
    }
}
