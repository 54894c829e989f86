using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The networked player. On our own player it turns the HUD controls back on at spawn and
/// forwards the bomb actions to the room. Every client applies the hits it takes (TakeDamage).
/// </summary>
public class PlayerNetwork : Photon.MonoBehaviour {

	public PlayerWeapons playerWeapons;
	public Collider headCollider;
	public int maxHealth = 100;
	[HideInInspector]
	public int health;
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
		health = maxHealth;

		if (photonView.isMine) {
			ActivateHUD ();
		}
	}

	// RoomUI hides the controls once per death (isControllersDisabled); a new spawn shows the ones
	// this mode uses and clears the flag.
	void ActivateHUD(){
		RoomUI ru = rc.ru;
		ru.UpdateText_HP (health.ToString ());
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

	// Sent by the shooter's FPSWeapon (or another player's client) to every client; from is where the
	// shooter stands. In team modes a team mate's shot does nothing.
	[PunRPC]
	void TakeDamage(int damage, bool headshot, string weaponName, Vector3 from, PhotonMessageInfo info){
		int shooterTeam = RoomController.PlayerInt (info.sender, Constants.TEAM);
		if (playerKilled || (rc.currentGameMode.gameMode != _GameMode.FFA && shooterTeam == playerTeam)) {
			return;
		}
		health = Mathf.Max (0, health - damage);
		if (photonView.isMine) {
			rc.ru.UpdateText_HP (health.ToString ());
			ShowHitSide (from);
		}
		if (health > 0) {
			return;
		}
		playerKilled = true;
		rc.mc.AddKillFeed (info.sender.NickName, headshot ? weaponName + "Hd" : weaponName, MeName, TeamColor (shooterTeam), TeamColor (playerTeam));
		// The master keeps the score, once for all clients.
		if (PhotonNetwork.isMasterClient) {
			AddOne (photonView.owner, Constants.DEATHS);
			AddOne (info.sender, Constants.KILLS);
		}
		if (info.sender.IsLocal) {
			rc.ru.UpdateText_KilledShow (MeName);
			int cash = rc.currentGameMode.gameMode == _GameMode.FFA ? CashSystem.InGame_FFAKillCash : (headshot ? CashSystem.InGame_HeadshotCash : CashSystem.InGame_KillCash);
			rc.totalCash += cash;
			rc.StartCoroutine (rc.ru.UpdateText_Cash ("+ " + cash, 3f));
			rc.ru.UpdateText_TotalCash ();
		}
		// RoomUI hides our controls; the respawn countdown starts.
		if (photonView.isMine) {
			rc.PrepareRespawn (rc.ourTeam, true, false);
		}
	}

	// The red screen, and the indicator of the side the shot came from (top: ahead).
	void ShowHitSide(Vector3 from){
		rc.redScreenFade = 3.5f;
		Vector3 local = Quaternion.Inverse (transform.rotation) * (from - transform.position);
		if (Mathf.Abs (local.x) > Mathf.Abs (local.z)) {
			if (local.x > 0) {
				rc.hitRightFade = 1;
			} else {
				rc.hitLeftFade = 1;
			}
		} else if (local.z > 0) {
			rc.hitTopFade = 1;
		} else {
			rc.hitBottomFade = 1;
		}
	}

	// As the chat colours its senders: FFA players alike, else by team.
	Color TeamColor(int team){
		if (rc.currentGameMode.gameMode == _GameMode.FFA) {
			return rc.ru.ffaPlayerColor;
		}
		return team == 1 ? rc.ru.counterColor : (team == 2 ? rc.ru.teroristColor : GameSettings.HUDColor);
	}

	static void AddOne(PhotonPlayer player, string key){
		Hashtable props = new Hashtable ();
		props [key] = RoomController.PlayerInt (player, key) + 1;
		player.SetCustomProperties (props);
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
