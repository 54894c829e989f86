using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Linq;
using Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Test hook that spawns the local player through the room controller. Start caches the welcome
/// camera pose so spectate mode can put it back.
/// </summary>
public class Test_SpawnButton : Photon.MonoBehaviour {

	public Button spawnButton;
	public RoomController rc;

	private Vector3 defaultCamPos;
	private Quaternion defaultCamRot;

	void Start () {
		defaultCamPos = rc.welcomeCameraTransform.position;
		defaultCamRot = rc.welcomeCameraTransform.rotation;
	}
		
	public void Click_SpawnPlayerButton () {
		// "Team" must already be set on the local player as a boxed int. Only teams 1 and 2 spawn,
		// but the button is hidden either way.
		int _team = (int) PhotonNetwork.player.CustomProperties["Team"];
		if (_team == 1 || _team == 2)
			SpawnPlayer (_team);
		spawnButton.gameObject.SetActive (false);
	}

	void SpawnPlayer(int team) {

		Debug.Log ("Spawn player");
		if (team == 1 || team == 2) {

			Transform spawnPoint = null;

			// According to team number, get random spawn point
			if (rc.currentGameMode.gameMode != _GameMode.FFA) {
				spawnPoint = team == 1 ? 
					rc.teamASpawnPoints [UnityEngine.Random.Range (0, rc.teamASpawnPoints.Count)] : 
					rc.teamBSpawnPoints [UnityEngine.Random.Range (0, rc.teamBSpawnPoints.Count)];
			} else if (!rc.IsTutorialRoom) {

				// Free-for-all treats both lists as one pool. With 4 A points and 4 B points the
				// draw runs from 0 to 7, and a draw of 5 picks B point 1.
				int randomNumber = UnityEngine.Random.Range(0,
					rc.teamASpawnPoints.Count + rc.teamBSpawnPoints.Count);
				
				if (randomNumber < rc.teamASpawnPoints.Count)
					spawnPoint = rc.teamASpawnPoints [randomNumber];
				else {
					spawnPoint = rc.teamBSpawnPoints [randomNumber - rc.teamASpawnPoints.Count];
				}
			} else {
				spawnPoint = rc.tutorialSpawnPoint;
			}

			// Instantiate player
			GameObject playerTemp = PhotonNetwork.Instantiate(rc.playerPrefab.name, spawnPoint.position, spawnPoint.rotation, 0);

			// Assign player network
			rc.ourPlayer = playerTemp.GetComponent<PlayerNetwork>();
			rc.miniMapPlayers.playerTransform = rc.ourPlayer.transform;
			rc.miniMapConstants.playerTransform = rc.ourPlayer.transform;

			// TDM, DEFUSE and FFA - Spawn with selected weapon in pause menu
			if (rc.currentGameMode.isWeaponMode) {
				rc.bm.GetWeaponByGameMode(rc.currentGameMode);
			}
			else if (rc.IsTutorialRoom) {
				rc.bm.Get_Knife ();
			} else {
				rc.bm.lastSelectedWeapon = 1;
			}

			//* Set the player to last selected weapon
			rc.bm.Invoke ("ApplySelectedWeapons", 0.035f);
            
			// Don't need this camera any more
			rc.welcomeCamera.gameObject.SetActive (false);

			//* Set the spawn button to inactive
			rc.ru.SetSpawnButtonActivity(false);
			rc.ru.SetSpawnButtonInteractivity(false);

			rc.ru.panel_NativeAd_RespawnScreen.SetActive(false);
		}
		else {
			// Spawn player - Spectate Mode
			rc.welcomeCameraTransform.position = defaultCamPos;
			rc.welcomeCameraTransform.rotation = defaultCamRot;

			rc.welcomeCamera.gameObject.SetActive (true);
			rc.cameraMouseLook.AssignTarget (null);
			team = 0;
		}

		// Save the new team
		if (PhotonNetwork.player.CustomProperties ["Team"] == null || (int) PhotonNetwork.player.CustomProperties ["Team"] != team) {
			Hashtable hash = new Hashtable ();
			hash.Add ("Team", team);
			PhotonNetwork.player.SetCustomProperties (hash);
		}

		rc.currentRespawnTime = -1;
	}
}
