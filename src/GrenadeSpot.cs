using UnityEngine;

/// <summary>
/// A grenade pickup on the map: our living player without a grenade gets one when close.
/// </summary>
public class GrenadeSpot : MonoBehaviour {

	public RoomController rc;
	public float pickupDistance = 2f;

	void Update(){
		if (rc == null || rc.ourPlayer == null || rc.ourPlayer.playerKilled) {
			return;
		}
		if (rc.ourPlayer.playerWeapons.selectedGrenade != 1 &&
			Vector3.Distance (rc.ourPlayer.transform.position, transform.position) <= pickupDistance) {
			rc.SwitchGrenadeButton ();
		}
	}
}
