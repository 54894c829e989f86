using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The room's hub on the room prefab (beside RoomUI, BuyMenu, Scoreboard, MultiplayerChat): our
/// team and player, cash, respawning, the HUD bars and hit indicators, and the round. The master
/// client drives the round through the room properties GameStatus (0 running, 1 counters win,
/// 2 terrorists win, 3 draw, 4 FFA result) and ReferenceTime (start of the round, or of the
/// round-end wait); every client reacts to their changes.
/// </summary>
public class RoomController : Photon.MonoBehaviour {

	public static RoomController Instance;

	public RoomUI ru;
	public BuyMenu bm;
	public Scoreboard sb;
	public MultiplayerChat mc;
	public EventSystem eventSystem;

	public GameObject playerPrefab;
	[HideInInspector]
	public PlayerNetwork ourPlayer;
	[HideInInspector]
	public int ourTeam;
	[HideInInspector]
	public int totalCash;
	[HideInInspector]
	public int totalRewardCash;

	[HideInInspector]
	public GameMode currentGameMode;
	[HideInInspector]
	public GameMode[] gameModes;

	//set up by MainMenu.OnLevelWasLoaded
	[HideInInspector]
	public bool IsTutorialRoom;
	[HideInInspector]
	public Transform tutorialSpawnPoint;
	[HideInInspector]
	public List<Transform> teamASpawnPoints = new List<Transform> ();
	[HideInInspector]
	public List<Transform> teamBSpawnPoints = new List<Transform> ();

	//team 1 (counters; every FFA player) and team 2 (terrorists)
	[HideInInspector]
	public List<PhotonPlayer> teamAPlayers = new List<PhotonPlayer> ();
	[HideInInspector]
	public List<PhotonPlayer> teamBPlayers = new List<PhotonPlayer> ();

	public Camera welcomeCamera;
	public Transform welcomeCameraTransform;
	public CameraMouseLook cameraMouseLook;
	public MiniMapFollow miniMapPlayers;
	public MiniMapFollow miniMapConstants;
	public List<Transform> FollowCam = new List<Transform> ();
	[HideInInspector]
	public int cameraFollow;

	public float roundWaitTime = 10f;
	public int respawnTime = 3;
	[HideInInspector]
	public int currentRespawnTime = -1;
	[HideInInspector]
	public PhotonPlayer winningPlayer;

	//hit indicators: set above 0 by a hit, fading back to 0
	[HideInInspector]
	public float redScreenFade, hitTopFade, hitBottomFade, hitLeftFade, hitRightFade;

	//bomb
	public float bombSiteDistance = 3f;
	[HideInInspector]
	public bool colorC4, colorDiffuse, C4Tag, C4XTag, DiffuseTag, DiffuseCreateUI;

	private Coroutine respawnCoroutine;
	private int gameStatus = -1;
	private bool bombDefused;
	private Vector3 bombPosition;

	void Awake(){
		Instance = this;
		if (ru == null) ru = GetComponent<RoomUI> ();
		if (bm == null) bm = GetComponent<BuyMenu> ();
		if (sb == null) sb = GetComponent<Scoreboard> ();
		if (mc == null) mc = GetComponent<MultiplayerChat> ();
		// Set here, before Test_SpawnButton.Start reads it.
		if (welcomeCameraTransform == null && welcomeCamera != null) {
			welcomeCameraTransform = welcomeCamera.transform;
		}
		// Before TestNextWeapon.Start shows the current threshold.
		if (eventSystem != null && PlayerPrefs.HasKey (Constants.PREFS_DRAG_THRESHOLD)) {
			eventSystem.pixelDragThreshold = PlayerPrefs.GetInt (Constants.PREFS_DRAG_THRESHOLD);
		}
	}

	void Start(){
		// MainMenu.OnJoinedRoom paused the message queue for the scene load.
		PhotonNetwork.isMessageQueueRunning = true;

		currentGameMode = GameSettings.currentGameMode;
		GameSettings.tutorial = IsTutorialRoom;
		ResetBombState ();
		GameSettings.C4Who = RoomString (Constants.C4_WHO);
		// A round already over when we join: we wait for the next one.
		gameStatus = RoomInt (Constants.GAME_STATUS, -1);

		totalCash = PlayerPrefs.GetInt (Constants.PREFS_START_MONEY);

		Hashtable props = new Hashtable ();
		props [Constants.KILLS] = 0;
		props [Constants.DEATHS] = 0;
		props [Constants.PING] = PhotonNetwork.GetPing ();
		props [Constants.TEAM] = 0;
		PhotonNetwork.player.SetCustomProperties (props);
		ourTeam = 0;

		ru.UpdateText_TotalCash ();
		ru.SetSpawnButtonActivity (false);
		RefreshPlayerList ();
	}

	void Update(){
		RefreshPlayerList ();
		UpdateBombBars ();
		UpdateHitIndicators ();

		// The tutorial room runs no round.
		if (!IsTutorialRoom && PhotonNetwork.room != null) {
			UpdateBombTags ();
			UpdateRound ();
		}
	}

	#region Team and respawn

	/// <summary>
	/// team 1 counter (and FFA), 2 terrorist, 0 spectator. A living player of ours is removed when
	/// the team changes, when it was killed, or when forceRespawn is set (new round); then the
	/// respawn countdown runs and the spawn button appears.
	/// </summary>
	public void PrepareRespawn(int team, bool resetWeapons, bool forceRespawn){
		bool teamChanged = team != ourTeam;
		ourTeam = team;
		Hashtable props = new Hashtable ();
		props [Constants.TEAM] = team;
		PhotonNetwork.player.SetCustomProperties (props);

		if (ourPlayer != null && (teamChanged || forceRespawn || ourPlayer.playerKilled)) {
			ourPlayer.ControlC4Box ();
			PhotonNetwork.Destroy (ourPlayer.gameObject);
			ourPlayer = null;
		}
		// Still playing on this team.
		if (ourPlayer != null) {
			return;
		}
		// A countdown or spawn button for this team is already up.
		if (!teamChanged && !forceRespawn && (respawnCoroutine != null || ru.SpawnButton.gameObject.activeSelf)) {
			return;
		}

		if (respawnCoroutine != null) {
			StopCoroutine (respawnCoroutine);
			respawnCoroutine = null;
		}
		ru.SetSpawnButtonActivity (false);
		ru.UpdateText_RespawnTime (0);
		welcomeCamera.gameObject.SetActive (true);

		if (team == 0) {
			cameraMouseLook.AssignTarget (null);
			currentRespawnTime = -1;
			return;
		}

		if (resetWeapons) {
			bm.ResetSelectedWeapons ();
		}
		RefreshPlayerList ();
		respawnCoroutine = StartCoroutine (RespawnCountdown ());
	}

	IEnumerator RespawnCountdown(){
		for (currentRespawnTime = respawnTime; currentRespawnTime > 0; currentRespawnTime--) {
			ru.UpdateText_RespawnTime (currentRespawnTime);
			yield return new WaitForSeconds (1f);
		}
		ru.UpdateText_RespawnTime (0);
		// Its click runs Test_SpawnButton.Click_SpawnPlayerButton.
		ru.SetSpawnButtonActivity (true);
		ru.SetSpawnButtonInteractivity (true);
		respawnCoroutine = null;
	}

	public void RefreshPlayerList(){
		teamAPlayers.Clear ();
		teamBPlayers.Clear ();
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			int team = PlayerInt (player, Constants.TEAM);
			if (team == 1) {
				teamAPlayers.Add (player);
			} else if (team == 2) {
				teamBPlayers.Add (player);
			}
		}
	}

	public bool IsCounterTeamSelectable(){
		return IsTeamSelectable (1);
	}

	public bool IsTerroristTeamSelectable(){
		return IsTeamSelectable (2);
	}

	// A team may be joined while it has no more players than the other one (not counting us).
	bool IsTeamSelectable(int team){
		if (ourTeam == team) {
			return false;
		}
		int a = CountOthers (teamAPlayers);
		int b = CountOthers (teamBPlayers);
		return team == 1 ? a <= b : b <= a;
	}

	int CountOthers(List<PhotonPlayer> players){
		int count = 0;
		foreach (PhotonPlayer player in players) {
			if (player.ID != PhotonNetwork.player.ID) {
				count++;
			}
		}
		return count;
	}

	public bool IsFFAJoinGameInteractible(){
		return currentGameMode.gameMode == _GameMode.FFA && (ourPlayer == null || ourPlayer.playerKilled);
	}

	#endregion

	#region Cash and items

	public void SetRewardCash(int teamCash){
		totalRewardCash = teamCash + PlayerInt (PhotonNetwork.player, Constants.KILLS) * CashSystem.KillCash;
	}

	// type as in BuyMenu.GetWeaponCost: 1 primary, 2 secondary, 3 special, 4 grenade, 5 flash.
	public void SubstractCash(int type){
		totalCash -= bm.GetWeaponCost (type);
		ru.UpdateText_TotalCash ();
	}

	// Invoked by name after a grenade buy, and by GrenadeSpot. The grenade and flash buttons are
	// exclusive, as RoomUI shows them.
	public void SwitchGrenadeButton(){
		if (ourPlayer == null) {
			return;
		}
		ourPlayer.playerWeapons.selectedGrenade = 1;
		ru.flashButton.SetActive (false);
		ru.grenadeButton.SetActive (true);
	}

	public void SwitchFlashButton(){
		if (ourPlayer == null) {
			return;
		}
		ourPlayer.playerWeapons.selectedFlash = 2;
		ru.grenadeButton.SetActive (false);
		ru.flashButton.SetActive (true);
	}

	#endregion

	#region HUD

	void UpdateBombBars(){
		if (GameSettings.C4CreateUI) {
			if (!colorC4) {
				colorC4 = true;
				StartCoroutine (ru.UpdateUI_C4_ColorLoop ());
			}
			ru.UpdateUI_C4_BombI ();
		}
		if (DiffuseCreateUI) {
			if (!colorDiffuse) {
				colorDiffuse = true;
				StartCoroutine (ru.UpdateUI_Diffuse_ColorLoop ());
			}
			ru.UpdateUI_Diffuse_BombI ();
		}
		// A full C4 bar plants the bomb where we stand, for everyone.
		if (GameSettings.C4Fire) {
			GameSettings.C4Fire = false;
			if (ourPlayer != null && !GameSettings.C4on) {
				photonView.RPC ("PlantBomb", PhotonTargets.All, ourPlayer.transform.position);
			}
		}
	}

	void UpdateHitIndicators(){
		if (redScreenFade > 0 || hitTopFade > 0 || hitBottomFade > 0 || hitLeftFade > 0 || hitRightFade > 0) {
			ru.UpdateUI_HitDetector ();
			// The red screen's alpha is redScreenFade / 7, so both fade by one alpha per second.
			redScreenFade = Mathf.Max (0, redScreenFade - Time.deltaTime * 7f);
			hitTopFade = Mathf.Max (0, hitTopFade - Time.deltaTime);
			hitBottomFade = Mathf.Max (0, hitBottomFade - Time.deltaTime);
			hitLeftFade = Mathf.Max (0, hitLeftFade - Time.deltaTime);
			hitRightFade = Mathf.Max (0, hitRightFade - Time.deltaTime);
		} else {
			ru.Reset_HitDetector ();
		}
	}

	#endregion

	#region Bomb (DEFUSE)

	void UpdateBombTags(){
		C4Tag = false;
		DiffuseTag = false;
		if (ourPlayer != null && !ourPlayer.playerKilled && currentGameMode.gameMode == _GameMode.DEFUSE) {
			Vector3 position = ourPlayer.transform.position;
			C4Tag = IsNearTagged ("A", position) || IsNearTagged ("B", position);
			DiffuseTag = GameSettings.C4on && Vector3.Distance (position, bombPosition) <= bombSiteDistance;
		}
		C4XTag = C4Tag;
	}

	bool IsNearTagged(string tagName, Vector3 position){
		foreach (GameObject site in GameObject.FindGameObjectsWithTag (tagName)) {
			if (site.activeInHierarchy && Vector3.Distance (position, site.transform.position) <= bombSiteDistance) {
				return true;
			}
		}
		return false;
	}

	[PunRPC]
	void PlantBomb(Vector3 position){
		GameSettings.C4on = true;
		bombPosition = position;
		ru.ActivateButtons (7, false);
		// RoomUI's message coroutines find their label among active children: the message goes on first.
		ru.bombPlantedText.SetActive (true);
		StartCoroutine (ru.UpdateText_BombPlanted (3));
		ru.UpdateImage_Time_BombIcon (true);
	}

	// Sent by PlayerNetwork.DiffuseC4; the master then ends the round with 1.
	[PunRPC]
	void DefuseBomb(){
		if (!GameSettings.C4on) {
			return;
		}
		GameSettings.C4on = false;
		bombDefused = true;
		GameSettings.Diffuse = true;
		ru.bombDiffusedText.SetActive (true);
		StartCoroutine (ru.UpdateText_Defused (3));
		ru.UpdateImage_Time_BombIcon (false);
	}

	// Master: a random terrorist carries the bomb while no terrorist does.
	void AssignBombCarrier(){
		if (currentGameMode.gameMode != _GameMode.DEFUSE || GameSettings.C4on || bombDefused || teamBPlayers.Count == 0) {
			return;
		}
		string carrier = RoomString (Constants.C4_WHO);
		foreach (PhotonPlayer player in teamBPlayers) {
			if (player.NickName == carrier) {
				return;
			}
		}
		Hashtable props = new Hashtable ();
		props [Constants.C4_WHO] = teamBPlayers [Random.Range (0, teamBPlayers.Count)].NickName;
		PhotonNetwork.room.SetCustomProperties (props);
	}

	void ResetBombState(){
		GameSettings.C4on = false;
		GameSettings.C4Fire = false;
		GameSettings.C4CreateUI = false;
		GameSettings.TimeOff = false;
		GameSettings.ShowMessageBombMe = false;
		GameSettings.AB = false;
		DiffuseCreateUI = false;
		bombDefused = false;
		C4Tag = false;
		C4XTag = false;
		DiffuseTag = false;
	}

	#endregion

	#region Round

	void UpdateRound(){
		Hashtable room = PhotonNetwork.room.CustomProperties;
		if (room [Constants.GAME_STATUS] == null) {
			if (PhotonNetwork.isMasterClient) {
				StartRound ();
			}
			return;
		}
		int status = RoomInt (Constants.GAME_STATUS, 0);
		double elapsed = PhotonNetwork.time - System.Convert.ToDouble (room [Constants.REFERENCE_TIME]);
		ru.UpdateUI_RoundPanel (RoomInt (Constants.TEAM_A_SCORE, 0), RoomInt (Constants.TEAM_B_SCORE, 0));

		if (status == 0) {
			float remaining = Mathf.Max (0, RoomFloat (Constants.ROUND_DURATION) - (float)elapsed);
			ru.UpdateText_RoundTime (FormatTime (remaining));
			GameSettings.TimeOff = remaining <= 0;
			if (PhotonNetwork.isMasterClient) {
				CheckRoundEnd (elapsed);
				AssignBombCarrier ();
			}
		} else if (PhotonNetwork.isMasterClient && elapsed >= roundWaitTime) {
			StartRound ();
		}
	}

	// e.g. 125.3 s -> "2:06"
	string FormatTime(float seconds){
		int s = Mathf.CeilToInt (seconds);
		return (s / 60).ToString () + ":" + (s % 60).ToString ("00");
	}

	void CheckRoundEnd(double elapsed){
		_GameMode mode = currentGameMode.gameMode;
		int result = 0;
		if (mode == _GameMode.DEFUSE && bombDefused) {
			result = 1;
		} else if (mode == _GameMode.FFA && IsKillLimitReached ()) {
			result = 4;
		} else if (GameSettings.TimeOff) {
			if (mode == _GameMode.FFA) {
				result = 4;
			} else if (mode == _GameMode.DEFUSE) {
				result = GameSettings.C4on ? 2 : 1;
			} else {
				int a = TeamKills (teamAPlayers);
				int b = TeamKills (teamBPlayers);
				result = a > b ? 1 : (b > a ? 2 : 3);
			}
		}
		if (result != 0) {
			EndRound (result);
		}
	}

	bool IsKillLimitReached(){
		int killLimit = RoomInt (Constants.KILL_LIMIT, -1);
		if (killLimit <= 0) {
			return false;
		}
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			if (PlayerInt (player, Constants.KILLS) >= killLimit) {
				return true;
			}
		}
		return false;
	}

	int TeamKills(List<PhotonPlayer> players){
		int kills = 0;
		foreach (PhotonPlayer player in players) {
			kills += PlayerInt (player, Constants.KILLS);
		}
		return kills;
	}

	// Most kills among the FFA players; none while nobody has a kill.
	PhotonPlayer GetMostKillsPlayer(){
		PhotonPlayer best = null;
		int bestKills = 0;
		foreach (PhotonPlayer player in teamAPlayers) {
			int kills = PlayerInt (player, Constants.KILLS);
			if (kills > bestKills) {
				best = player;
				bestKills = kills;
			}
		}
		return best;
	}

	void StartRound(){
		Hashtable props = new Hashtable ();
		props [Constants.GAME_STATUS] = 0;
		props [Constants.REFERENCE_TIME] = PhotonNetwork.time;
		props [Constants.C4_WHO] = string.Empty;
		PhotonNetwork.room.SetCustomProperties (props);
		// The master keeps the score (PlayerNetwork.TakeDamage): every player's starts again.
		Hashtable scores = new Hashtable ();
		scores [Constants.KILLS] = 0;
		scores [Constants.DEATHS] = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			player.SetCustomProperties (scores);
		}
	}

	void EndRound(int status){
		Hashtable props = new Hashtable ();
		props [Constants.GAME_STATUS] = status;
		// From now on ReferenceTime times the round-end wait.
		props [Constants.REFERENCE_TIME] = PhotonNetwork.time;
		if (status == 4) {
			PhotonPlayer best = GetMostKillsPlayer ();
			props [Constants.WINNING_PLAYER] = best != null ? best.ID : -1;
		} else if (status == 1) {
			props [Constants.TEAM_A_SCORE] = RoomInt (Constants.TEAM_A_SCORE, 0) + 1;
		} else if (status == 2) {
			props [Constants.TEAM_B_SCORE] = RoomInt (Constants.TEAM_B_SCORE, 0) + 1;
		}
		PhotonNetwork.room.SetCustomProperties (props);
	}

	void OnPhotonCustomRoomPropertiesChanged(Hashtable changed){
		if (PhotonNetwork.room == null) {
			return;
		}
		if (changed.ContainsKey (Constants.GAME_STATUS)) {
			int status = RoomInt (Constants.GAME_STATUS, 0);
			if (status != gameStatus) {
				OnGameStatusChanged (status);
			}
		}
		if (changed.ContainsKey (Constants.C4_WHO)) {
			GameSettings.C4Who = RoomString (Constants.C4_WHO);
			if (GameSettings.C4Who != string.Empty && GameSettings.C4Who == PhotonNetwork.player.NickName) {
				GameSettings.ShowMessageBombMe = true;
				ru.bombHaveText.SetActive (true);
				StartCoroutine (ru.UpdateText_HaveBomb (3));
			}
		}
	}

	void OnGameStatusChanged(int status){
		int previousStatus = gameStatus;
		gameStatus = status;

		if (status == 0) {
			ResetBombState ();
			ru.UpdateImage_Time_BombIcon (false);
			ru.UpdateImage_WinScreen (0);
			// A new round after a finished one: players respawn.
			if (previousStatus > 0 && ourTeam != 0) {
				PrepareRespawn (ourTeam, false, true);
			}
			return;
		}

		winningPlayer = null;
		int teamCash;
		if (status == 4) {
			int winnerID = RoomInt (Constants.WINNING_PLAYER, -1);
			foreach (PhotonPlayer player in PhotonNetwork.playerList) {
				if (player.ID == winnerID) {
					winningPlayer = player;
				}
			}
			if (winningPlayer == null) {
				teamCash = CashSystem.DrawCash;
			} else {
				teamCash = winningPlayer.ID == PhotonNetwork.player.ID ? CashSystem.WinTeamCash : CashSystem.LoseTeamCash;
			}
		} else if (status == 3) {
			teamCash = CashSystem.DrawCash;
		} else {
			teamCash = ourTeam == status ? CashSystem.WinTeamCash : CashSystem.LoseTeamCash;
		}

		SetRewardCash (teamCash);
		ru.SetRewardInfoWithKillCash (teamCash);
		// Opens the round-end scoreboard, which adds totalRewardCash to the profile.
		ru.UpdateImage_WinScreen (status);
		PlayerProfile.Instance.AddGamePlayed ();
	}

	#endregion

	public void OnLeftRoom(){
		SceneManager.LoadScene (0);
	}

	#region Properties

	public static int PlayerInt(PhotonPlayer player, string key){
		object value = player.CustomProperties [key];
		return value is int ? (int)value : 0;
	}

	int RoomInt(string key, int defaultValue){
		object value = PhotonNetwork.room != null ? PhotonNetwork.room.CustomProperties [key] : null;
		return value is int ? (int)value : defaultValue;
	}

	float RoomFloat(string key){
		object value = PhotonNetwork.room != null ? PhotonNetwork.room.CustomProperties [key] : null;
		return value == null ? 0 : System.Convert.ToSingle (value);
	}

	string RoomString(string key){
		object value = PhotonNetwork.room != null ? PhotonNetwork.room.CustomProperties [key] : null;
		return value as string ?? string.Empty;
	}

	#endregion
}
