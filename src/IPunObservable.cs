/*
 * Interface for components that read or write their state through a PhotonStream, given
 * PhotonMessageInfo.
 */
using UnityEngine;

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
