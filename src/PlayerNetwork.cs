using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The networked player. On our own player it turns the HUD controls back on at spawn and
/// forwards the bomb actions to the room.
/// </summary>
public class PlayerNetwork : Photon.MonoBehaviour {

	public PlayerWeapons playerWeapons;
	[HideInInspector]
	public bool playerKilled;
	[HideInInspector]
	public int playerTeam;
	[HideInInspector]
	public string MeName = string.Empty;

	private RoomController rc;

	void Awake(){
		rc = RoomController.Instance;
		if (playerWeapons == null) {
			playerWeapons = GetComponent<PlayerWeapons> ();
		}
	}

	void Start(){
		PhotonPlayer owner = photonView.owner != null ? photonView.owner : PhotonNetwork.player;
		object team = owner.CustomProperties ["Team"];
		playerTeam = team is int ? (int)team : 0;
		MeName = owner.NickName;

		if (photonView.isMine) {
			ActivateHUD ();
		}
	}

	// RoomUI hides the controls once per death (isControllersDisabled); a new spawn shows the ones
	// this mode uses and clears the flag.
	void ActivateHUD(){
		RoomUI ru = rc.ru;
		ru.crosshairRoot.SetActive (true);
		ru.isControllersDisabled = false;
		rc.cameraMouseLook.AssignTarget (transform);
		ru.ActivateButtons (11, true);  //joystick and look pad
		// The tutorial shows the other buttons one step at a time (Tutorial_Manager).
		if (rc.IsTutorialRoom) {
			return;
		}
		ru.ActivateButtons (0, true);   //fire
		ru.ActivateButtons (1, true);   //jump
		ru.ActivateButtons (2, true);   //crouch
		ru.ActivateButtons (3, true);   //aim
		ru.ActivateButtons (4, true);   //switch weapon
		ru.ActivateButtons (9, true);   //camera
		if (!rc.currentGameMode.isWeaponMode) {
			ru.ActivateButtons (10, true);  //buy
		}
		ru.ActivateButtons (12, true);  //radar
		if (rc.currentGameMode.gameMode == _GameMode.DEFUSE) {
			ru.ActivateButtons (7, playerTeam == 2);  //c4
			ru.ActivateButtons (8, playerTeam == 1);  //defuse
		}
	}

	// Called by RoomUI when the defuse bar is full: the bomb is defused for everyone.
	public void DiffuseC4(){
		rc.photonView.RPC ("DefuseBomb", PhotonTargets.All);
	}

	// Hands the bomb back to the room when we carry it and leave (the master names a new carrier).
	public void ControlC4Box(){
		if (GameSettings.C4Who != string.Empty && GameSettings.C4Who == MeName && PhotonNetwork.room != null) {
			Hashtable props = new Hashtable ();
			props [Constants.C4_WHO] = string.Empty;
			PhotonNetwork.room.SetCustomProperties (props);
		}
	}
}
