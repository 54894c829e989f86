/*
 * Drives the game's main menu and matchmaking, from first launch up to handing a joined room over
 * to the loaded map scene. Awake and Start restore saved settings from PlayerPrefs. On later
 * launches they show the splash and then connect; on first boot they go straight into an offline
 * tutorial room. Button handlers change shared selection indices and panels on MainMenuUI, and
 * every join path ends in the JoinOrCreateRoom coroutine, often running beside RefreshRooms, which
 * reconnects and fills the availableRooms cache that ListRooms, RoomNameConnect and the header
 * counts read. When Photon reports OnJoinedRoom the map scene loads, this object survives the
 * load, and OnLevelWasLoaded builds the RoomController, grenade spots and spawn lists before
 * destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using System.Linq;
using CriticalStrike;
using I2.Loc;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MainMenu : Photon.MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, before any Start method runs, so Instance is already set when other
	/// objects read it from their own Start.
	/// </summary>
	private static MainMenu instance;
	public static MainMenu Instance{ get{ return instance; } set{ instance = value; } }

	/// <summary>
	/// roomControllerPrefab and GrenadeSpotPrefab are instantiated in OnLevelWasLoaded, and
	/// ListRooms instantiates roomListItemPrefab under roomListParent once for each listed room.
	/// </summary>
	public GameObject roomControllerPrefab, roomListItemPrefab, GrenadeSpotPrefab;
	public Transform roomListParent;
	/// <summary>
	/// availableMaps is indexed by selectedMap, and its mapName becomes the room's MapName
	/// property, which OnJoinedRoom loads as a scene name, so each mapName must match a scene.
	/// </summary>
	public Map[] availableMaps;
	/// <summary>
	/// Full set of modes; IsGameModeUnlocked, GetGameModeByName and ToGameModeEnum search it by
	/// Name, and it is handed to the RoomController when a level loads.
	/// </summary>
	public GameMode[] gameModes;

	/// <summary>
	/// Cached room list, filled by RefreshRooms and Click_RoomListItem_JoinRoom and read by
	/// ListRooms, RoomNameConnect and GetTotalPlayersCount; it starts empty so Length checks work
	/// before the first refresh.
	/// </summary>
	RoomInfo[] availableRooms = new RoomInfo[0];
	private int totalPlayers, totalRooms;
	/// <summary>
	/// selectedRoom is an index into availableRooms with -1 meaning none, and currentPing stays -1
	/// until RefreshRooms measures it.
	/// </summary>
	private int selectedRoom =-1, currentPing = -1;
	/// <summary>
	/// Indices into playerLimits, gameModeSelectionArray, specRoom, languagesNames and killLimits;
	/// only selectedKillLimit has an initializer, so the others start at 0 and selectedKillLimit
	/// starts at 1, which picks a kill limit of 50.
	/// </summary>
	private int selectedPlayerLimit, selectedGameMode, selectedSpecRoom, selectedLanguages, selectedQuality, selectedMap,selectedKillLimit = 1;
	/// <summary>
	/// Room sizes offered on the Create Room panel; the default index 3 picks 10 players.
	/// </summary>
	private int[] playerLimits = {4,6,8,10};
	/// <summary>
	/// These values are stored as the room's SpecMode property; rooms whose SpecMode is "OPEN" are
	/// left out of the room list and of quick matching, while "CLOSE" rooms are shown.
	/// </summary>
	private string[] specRoom = { "CLOSE", "OPEN" };


	/// <summary>
	/// Name of the locked mode whose unlock panel is open, read by the unlock button handler and by
	/// UpdateUnlockPanelAfterVideo.
	/// </summary>
	private string lastClickedGameMode;

	/// <summary>
	/// The order must match the indices returned by GetSystemLanguage, and each entry is also the
	/// language name passed to LocalizationManager.
	/// </summary>
	private string[] languagesNames ={"English","Turkish","German","Russian","French","Swedish","Arabic"};

	/// <summary>
	/// firstBoot chooses between the tutorial room and the normal menu in Start, and between
	/// tutorial and team spawn setup in OnLevelWasLoaded.
	/// </summary>
	private bool firstBoot = false, showWeaponShopTutorial=false;
	private string roomName = string.Empty;

	/// <summary>
	/// Base amount saved as StartMoney: created custom rooms keep 800, joins into existing rooms
	/// save 1600 and the tutorial saves 2400.
	/// </summary>
	private int startMoney=800;

	/// <summary>
	/// tmpPlayerName holds the text field value and replaces playerName only when it is not blank.
	/// </summary>
	private string playerName = string.Empty,tmpPlayerName=string.Empty;

	private string tmpRoomName = string.Empty;

	/// <summary>
	/// True while RefreshRooms runs; ListRooms polls it to wait for a fresh list.
	/// </summary>
	private bool refreshingRooms = false;

	/// <summary>
	/// Start always replaces this value, falling back to 0.4 when nothing is saved.
	/// </summary>
	private float mouseSensitivity = 2f;

	private float resolutionScale;

	/// <summary>
	/// Holds only the unlocked modes and is rebuilt when the Create Room panel opens;
	/// selectedGameMode indexes this filtered array, not gameModes.
	/// </summary>
	private GameMode[] gameModeSelectionArray = new GameMode[0];

	/// <summary>
	/// Applied only to FFA rooms; other modes pass -1, which leaves the KillLimit property out.
	/// </summary>
	private int[] killLimits = { 25,50,75,100 };

	/// <summary>
	/// Passed as the game version to every ConnectUsingSettings call in this class.
	/// </summary>
	private string networkVersion = "v2.7.8";


	[HideInInspector]
	public MainMenuUI UI;

	void Awake(){
		
		// UI must be set before SetSplashPanel below, which is the first call that uses it.
		instance = this;
		UI = GetComponent<MainMenuUI> ();

		UI.SetSplashPanel (true);
		// A missing FirstBoot key marks a first launch: saved data is wiped, the starting weapons
		// are granted, and both the FirstBoot and WeaponShopTutorial flags are set to 1.
		if(!PlayerPrefs.HasKey("FirstBoot")){
			PlayerPrefs.DeleteAll(); //delete all user's preferences info (weapons unlock state, sound settings etc)
			// DeleteAll runs first so the unlocks and flags written after it are not erased.
			GiveFreeWeapons ();

			PlayerPrefs.SetInt ("FirstBoot",1); 
			PlayerPrefs.SetInt ("WeaponShopTutorial",1);
		}
		// firstBoot is true exactly when the stored FirstBoot value is 1, whether it was just
		// written or saved on an earlier launch.
		firstBoot = PlayerPrefs.GetInt ("FirstBoot") == 1 ? true : false;

		// Installs that never had the tutorial flag get 0 (off), so the GetInt below reads a
		// defined value.
		if(!PlayerPrefs.HasKey("WeaponShopTutorial")){
			PlayerPrefs.SetInt ("WeaponShopTutorial",0);
		}
		showWeaponShopTutorial = PlayerPrefs.GetInt ("WeaponShopTutorial") == 1 ? true : false;
	}

	void Start(){

		// Number of seconds Photon keeps the connection while the app runs in the background.
		PhotonNetwork.BackgroundTimeout = 45f; 

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		// The menu name comes from the saved profile, and the network name gets a space on each
		// side; JoinOrCreateRoom later sets it again without the padding.
		playerName = PlayerProfile.Instance.Name;
		PhotonNetwork.playerName = " " + playerName + " ";

		UI.SetText_MainMenu_PlayerName (playerName);
		UI.UpdatePlayerProfilePanel ();

		// Restores the saved Create Room choices, defaulting to 10 players, the first game mode,
		// "CLOSE" and the first map.
		selectedPlayerLimit = PlayerPrefs.HasKey ("SelectedPlayerLimit_") ? PlayerPrefs.GetInt ("SelectedPlayerLimit_") : 3;
		selectedGameMode = PlayerPrefs.HasKey ("SelectedGameMode_") ? PlayerPrefs.GetInt ("SelectedGameMode_") : 0;
		selectedSpecRoom = PlayerPrefs.HasKey ("SelectedSpecRoom_") ? PlayerPrefs.GetInt ("SelectedSpecRoom_") : 0;
		selectedMap = PlayerPrefs.HasKey ("SelectedMap_") ? PlayerPrefs.GetInt ("SelectedMap_") : 0;

		// A saved map index outside availableMaps falls back to 0; for example, a stored 7 with
		// only 5 maps becomes 0.
		selectedMap = (selectedMap > -1 && selectedMap<availableMaps.Length)? selectedMap : 0;

		// Start money returns to the base 800 on each launch, and the join paths overwrite it
		// before entering a room.
		PlayerPrefs.SetInt ("StartMoney", startMoney);

		// Without a saved choice the language index comes from the device language, so an
		// unsupported device language gives 0, English.
		if(!PlayerPrefs.HasKey ("SelectedLanguages")){
			PlayerPrefs.SetInt ("SelectedLanguages",GetSystemLanguage()); 
		}
		selectedLanguages = PlayerPrefs.GetInt ("SelectedLanguages");
		UI.UpdateText_Options_Language (languagesNames [selectedLanguages]);
		SetLanguageByLocalization();

		// Quality defaults to level 4, which ChangeResolution maps to the 0.6 scale.
		selectedQuality = PlayerPrefs.HasKey ("Quality") ? PlayerPrefs.GetInt ("Quality") : 4; 
		QualitySettings.SetQualityLevel (selectedQuality);
		UI.SetSliderValue_Options_Quality (selectedQuality);


		// GameSettings carries the sensitivity into gameplay, and the slider mirrors it.
		mouseSensitivity = PlayerPrefs.HasKey ("MouseSensitivity") ? PlayerPrefs.GetFloat ("MouseSensitivity") : 0.4f;
		GameSettings.mouseSensitivity = mouseSensitivity;
		UI.SetSliderValue_TouchSpeed (mouseSensitivity);

		SoundManager.Instance.MainThemeSource.volume = PlayerPrefs.HasKey ("MenuMusicVolume") ? PlayerPrefs.GetFloat ("MenuMusicVolume") : 1f;
		UI.SetSliderValue_MenuMusic (SoundManager.Instance.MainThemeSource.volume);

		// The native size is stored only once, before any SetResolution call, so ChangeResolution
		// always scales from it and repeated changes do not compound; for example, 1920x1080 at
		// quality 3 becomes 1536x864.
		if(!PlayerPrefs.HasKey ("OriginalWidth")){
			PlayerPrefs.SetInt ("OriginalWidth",Screen.width); 
			PlayerPrefs.SetInt ("OriginalHeight",Screen.height);
		}
		ChangeResolution ();

		Application.targetFrameRate = 60;

		// The menu object lives on into the map scene, where OnLevelWasLoaded sets the level up
		// and then destroys it.
		DontDestroyOnLoad (gameObject);

		// Mode buttons and weapon items are drawn from the unlock state loaded above.
		UI.UpdateGameModeButtons (gameModes);
		SetAllWeaponProperties ();

		// On later launches the weapon shop tutorial is shown if its flag is set, or else its
		// scene objects are removed, and the splash timer then leads to the menu and the first
		// connection; on first boot the player goes straight to the offline tutorial room and no
		// splash timer is started.
		if (!firstBoot) {

			if(showWeaponShopTutorial){
				AdManager.Instance.inGameAdManager.SetBannerVisibility (false);
				Tutorial_WeaponShop.Instance.ShowTutorialScreen (Tutorial_WeaponShop.HighlightPhase.Shop);
				StartCoroutine (Tutorial_WeaponShop.Instance.Highlight (Tutorial_WeaponShop.Instance.Highlight_WeaponShopButton));
				UI.SetFreeGoldButton (false);
				UI.SetNativeAdPanel (false);
			}else{
				Tutorial_WeaponShop.Instance.DestroyTutorialScenes ();
			}
			StartCoroutine (DisableSplash ());
		} else {
			JoinTutorialRoom ();
		}
	}

	/// <summary>
	/// Keeps the splash up for 10 s, then opens the main menu, shows the level-up panel once if the
	/// profile flagged one and clears the flag, and only then starts connecting to Photon.
	/// </summary>
	IEnumerator DisableSplash(){
		yield return new WaitForSeconds (10f);

		UI.ActivatePanel (MainMenuUI.Panel.MainMenu);
		UI.SetSplashPanel (false);
		if (PlayerProfile.Instance.LevelUp) {
			UI.ShowLevelUpPanel ();
			PlayerProfile.Instance.LevelUp = false;
		}
		PhotonNetwork.ConnectUsingSettings (networkVersion);
	}

	void ChangeResolution(){
		// Only quality levels 0, 3 and 5 have their own scale (0.6, 0.8 and 1); any other level
		// uses 0.6, and the scaled size is taken from the stored original size in fullscreen.
		switch (selectedQuality) {
		case 0: 
			resolutionScale = 0.6f;
			break;
		case 3: 
			resolutionScale = 0.8f;
			break;
		case 5: 
			resolutionScale = 1f;
			break;
		default: 
			resolutionScale = 0.6f;
			break;
		}
		Screen.SetResolution ((int)(PlayerPrefs.GetInt ("OriginalWidth") * resolutionScale), (int)(PlayerPrefs.GetInt ("OriginalHeight") * resolutionScale), true);
	}

	void GiveFreeWeapons(){
		// Marks the six starting weapons as unlocked under their PREFS_WEAPON_ keys, right after
		// the first-launch wipe.
		PlayerPrefs.SetString ("PREFS_WEAPON_USP45", "Unlocked");
		PlayerPrefs.SetString ("PREFS_WEAPON_P228", "Unlocked");
		PlayerPrefs.SetString ("PREFS_WEAPON_MP5", "Unlocked");
		PlayerPrefs.SetString ("PREFS_WEAPON_FAMAS", "Unlocked");
		PlayerPrefs.SetString ("PREFS_WEAPON_M3", "Unlocked");
		PlayerPrefs.SetString ("PREFS_WEAPON_SCOUT", "Unlocked");
	}


	//QuickPlay
	public void Click_QuickPlay_Custom(){
		SoundManager.Instance.PlayClickSound ();
		UI.ActivatePanel (MainMenuUI.Panel.Custom);
	}
	public void Click_QuickPlay_Random(){
		UI.SetText_LoadingInfo (LocalizationStrings.Instance.SearchRoomPleaseWait, Color.white);
		UI.ActivatePanel (MainMenuUI.Panel.Loading);
		// StopAllCoroutines cancels any refresh or join still running, and then RefreshRooms and
		// JoinRandomRoom run side by side.
		StopAllCoroutines ();
		StartCoroutine (RefreshRooms ());
		StartCoroutine (JoinRandomRoom ());
	}

	IEnumerator JoinRandomRoom(){
		
		// Waits a fixed 3 s instead of polling refreshingRooms, then picks a room from the list
		// Photon holds at that moment; on a match it joins with double start money, otherwise it
		// creates a new room with a random unlocked mode.
		yield return new WaitForSeconds (3f);

		// This local RoomInfo hides the int field of the same name inside the method.
		RoomInfo selectedRoom = NEW_GetBestAvailableRoom ();

		if (selectedRoom != null) {
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
			PlayerPrefs.SetInt ("StartMoney", startMoney*2);
			print ("--------------- Connecting *best available room in List");
			// A missing KillLimit property becomes -1, which JoinOrCreateRoom reads as no kill
			// limit; the other properties use direct casts, so the room must carry MapName,
			// GameMode, SpecMode and a float RoundDuration.
			StartCoroutine (JoinOrCreateRoom (selectedRoom.Name, (string)selectedRoom.CustomProperties ["MapName"], selectedRoom.MaxPlayers, (string)selectedRoom.CustomProperties ["GameMode"], (string)selectedRoom.CustomProperties ["SpecMode"], (float)selectedRoom.CustomProperties ["RoundDuration"], (selectedRoom.CustomProperties ["KillLimit"]!=null)?(int)selectedRoom.CustomProperties ["KillLimit"]:-1));
		} else {
			print ("--------------- No room in List: Creating Random Room");
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
			CreateRandomRoom ();
		}
	}

	//QuickplayGameModes
	public void Click_QuickPlay_GameModes(string gameModeName){
		
		SoundManager.Instance.PlayClickSound ();

		// An unlocked mode starts the same refresh-then-join flow as random play, limited to that
		// mode; a locked mode opens the unlock panel and stores its name for the unlock button.
		if (IsGameModeUnlocked (gameModeName)) {

			UI.SetText_LoadingInfo (LocalizationStrings.Instance.SearchRoomPleaseWait, Color.white);
			UI.ActivatePanel (MainMenuUI.Panel.Loading);
			StopAllCoroutines ();
			StartCoroutine (RefreshRooms ());
			StartCoroutine (JoinRoomByGameMode (gameModeName));
		} else {
			
			UI.ShowLockedGameModePanel (GetGameModeByName (gameModeName));
			lastClickedGameMode = gameModeName;
		}
	}

	IEnumerator JoinRoomByGameMode(string gameModeName){
		
		// Same as JoinRandomRoom, except that only rooms with exactly this game mode qualify, and
		// a miss creates a room in that mode.
		yield return new WaitForSeconds (3f);

		RoomInfo selectedRoom = NEW_GetBestAvailableRoom (gameModeName);

		if (selectedRoom != null) {
			print ("--------------- Connecting *best available room by game mode in List");
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
			PlayerPrefs.SetInt ("StartMoney", startMoney*2);
			StartCoroutine (JoinOrCreateRoom (selectedRoom.Name, (string)selectedRoom.CustomProperties ["MapName"], selectedRoom.MaxPlayers, (string)selectedRoom.CustomProperties ["GameMode"], (string)selectedRoom.CustomProperties ["SpecMode"], (float)selectedRoom.CustomProperties ["RoundDuration"], (selectedRoom.CustomProperties ["KillLimit"]!=null)?(int)selectedRoom.CustomProperties ["KillLimit"]:-1));
		} else {
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
			CreateRoomByGameMode (gameModeName);
			print ("--------------- No room in list:  Creating Random Room by Game Mode");
		}
	}

	void CreateRandomRoom(){
		
		// Resets the shared selection fields to map 0, 10 players and "CLOSE", so the Create Room
		// panel shows these values afterwards; int Random.Range excludes its upper bound, giving
		// names from Room11111 to Room99998, and FFA rooms get the first kill limit, 25.
		roomName = "Room" + UnityEngine.Random.Range (11111, 99999);
		selectedMap = 0;
		selectedPlayerLimit = 3;
		selectedSpecRoom = 0;
		GameMode randomMode = GetRandomUnlockedGameMode ();
		StartCoroutine (JoinOrCreateRoom (roomName, availableMaps [selectedMap].mapName, playerLimits [selectedPlayerLimit], randomMode.Name, specRoom [selectedSpecRoom], randomMode.roundDuration, randomMode.gameMode == _GameMode.FFA ? killLimits[0] : -1));
	}

	void CreateRoomByGameMode(string gameModeName){
		roomName = "Room" + UnityEngine.Random.Range (11111, 99999);
		selectedMap = 0;
		selectedPlayerLimit = 3;
		selectedSpecRoom = 0;
		// Same as CreateRandomRoom, using the mode named by the clicked button.
		GameMode selectedMode = GetGameModeByName (gameModeName);
		StartCoroutine (JoinOrCreateRoom (roomName, availableMaps [selectedMap].mapName, playerLimits [selectedPlayerLimit], selectedMode.Name, specRoom [selectedSpecRoom], selectedMode.roundDuration, selectedMode.gameMode == _GameMode.FFA ? killLimits[0] : -1));
	}
	//End--------------------------


	//Main Menu
	public void Click_MainMenu_Play(){
		
		SoundManager.Instance.PlayClickSound ();
		UI.ActivatePanel (MainMenuUI.Panel.QuickPlay);
	}

	public void Click_MainMenu_WeaponMenu(){
		
		SoundManager.Instance.PlayClickSound ();
		UI.ActivatePanel (MainMenuUI.Panel.WeaponUnlock);
		// The weapon menu always opens on weapon category 0.
		UI.ActivateSelectedWeaponMenu (0);
	}

	public void Click_MainMenu_Options(){
		
		SoundManager.Instance.PlayClickSound ();
		UI.ActivatePanel (MainMenuUI.Panel.Options);
		UI.UpdateText_Options_Language (languagesNames [selectedLanguages]);
		// Previous is disabled at language index 0 and Next at the last index.
		if (selectedLanguages <= 0) {
			UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Previous, false);
		}

		if(selectedLanguages >= languagesNames.Length-1){
			UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Next, false);
		}
		// Reapplies the current sensitivity and sets the sliders to the live values before the
		// panel is used.
		GameSettings.mouseSensitivity = mouseSensitivity;
		UI.SetSliderValue_Options_Quality (selectedQuality);
		UI.SetSliderValue_TouchSpeed (mouseSensitivity);
		UI.SetSliderValue_MenuMusic (SoundManager.Instance.MainThemeSource.volume);
	}

	public void Click_MainMenu_Facebook(){
		SoundManager.Instance.PlayClickSound ();
		Application.OpenURL ("https://www.facebook.com/examplegamepage");
	}

	public void Click_MainMenu_RateUs(){
		SoundManager.Instance.PlayClickSound ();
		// Uses the rating helper when it exists, otherwise opens the store page.
		if (UniRate.Instance != null) {
			UniRate.Instance.RateIfNetworkAvailable ();
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER");
		}
	}

	public void Click_MainMenu_FreeGold(){
		SoundManager.Instance.PlayClickSound ();
		// Acts only when a rewarded ad is ready, and the button stays disabled until
		// AddFreeGoldAfterRewardedVideo turns it back on.
		if (UnityAdManager.Instance.IsUnityRewardedReady ()) {
			UI.SetFreeGoldButton (false);
			UnityAdManager.Instance.UnityAds_ShowRewarded ();
			StartCoroutine (AddFreeGoldAfterRewardedVideo());
		} 
	}

	IEnumerator AddFreeGoldAfterRewardedVideo(){
		// After 1 s it adds one gold, re-enables the button, refreshes the profile panel and
		// reruns SetAllWeaponProperties on the weapon items.
		yield return new WaitForSeconds (1f);
		PlayerProfile.Instance.AddGold (1);
		UI.SetFreeGoldButton (true);
		UI.UpdatePlayerProfilePanel ();
		SetAllWeaponProperties ();
		SoundManager.Instance.PlayCashRegisterSound ();
	}

	public void Change_MainMenu_PlayerName(){
		// Runs as the text changes and only records the field value; nothing is applied until
		// ChangeEnd_MainMenu_PlayerName.
		tmpPlayerName = UI.GetValue_MainMenu_PlayerName ();
	}
	public void ChangeEnd_MainMenu_PlayerName(){
		tmpPlayerName = UI.GetValue_MainMenu_PlayerName ();
		// A blank or all-space entry is ignored, and the previous name stays.
		if (!IsStringEmpty (tmpPlayerName)) {
			playerName = tmpPlayerName;
		}

		// The profile keeps at most 15 characters, so a 20-character name is cut to its first 15;
		// the network name on the next line is built from the full string.
		int maxNameLength = 15;
		PlayerProfile.Instance.Name = playerName.Substring (0, playerName.Length > maxNameLength ? maxNameLength : playerName.Length);
		PhotonNetwork.playerName = " " + playerName + " ";
		UI.SetText_MainMenu_PlayerName (PlayerProfile.Instance.Name);
	}
	//End--------------------

	bool IsStringEmpty(string text){
		// Only spaces count, so "" and "   " (3 spaces in 3 characters) are empty, while a tab or
		// any other character makes the text non-empty.
		if (text == string.Empty) {
			return true;
		} else {
			int spaceCount=0;
			foreach (char c in text) {
				if (c == ' ') {
					spaceCount++;
				}
			}
			return text.Length == spaceCount;
		}
	}

	//Back Handler
	public void Click_BackButton(){
		// Each panel goes back one step: Loading cancels the search or join, RoomList and
		// CreateRoom return to Custom, Custom returns to QuickPlay, and every other panel returns
		// to the main menu.
		switch (UI.currentActivePanel) {
		case MainMenuUI.Panel.Loading:
			StopLoading_BackToQuickPlayPanel ();
			break;
		case MainMenuUI.Panel.QuickPlay:
			UI.ActivatePanel (MainMenuUI.Panel.MainMenu);
			break;
		case MainMenuUI.Panel.WeaponUnlock:
			UI.ActivatePanel (MainMenuUI.Panel.MainMenu);
			break;
		case MainMenuUI.Panel.Options:
			UI.ActivatePanel (MainMenuUI.Panel.MainMenu);
			break;
		case MainMenuUI.Panel.RoomList:
			UI.ActivatePanel (MainMenuUI.Panel.Custom);
			break;
		case MainMenuUI.Panel.CreateRoom:
			UI.ActivatePanel (MainMenuUI.Panel.Custom);
			break;
		case MainMenuUI.Panel.Custom:
			UI.ActivatePanel (MainMenuUI.Panel.QuickPlay);
			break;
		default:
			UI.ActivatePanel (MainMenuUI.Panel.MainMenu);
			break;
		}
	}

	void StopLoading_BackToQuickPlayPanel(){
		SoundManager.Instance.PlayClickSound ();
		// StopAllCoroutines ends RefreshRooms or JoinOrCreateRoom, and CancelInvoke drops a
		// pending RoomNameConnect or UpdateUnlockPanelAfterVideo, which StopAllCoroutines does not
		// reach.
		StopAllCoroutines ();
		CancelInvoke ();
		// Leaves a room only if the join had already gone through.
		if (PhotonNetwork.room != null) {
			PhotonNetwork.LeaveRoom ();
		}
		GameSettings.errorText = string.Empty;
		UI.UpdatePlayerProfilePanel ();
		UI.ActivatePanel (MainMenuUI.Panel.QuickPlay);
	}
	//End--------------------

	//RoomList
	public void Click_Custom_RoomList(){
		SoundManager.Instance.PlayClickSound ();
		UI.ActivatePanel (MainMenuUI.Panel.RoomList);
		UI.SetText_RoomListInfo (true, LocalizationStrings.Instance.SearchRoomPleaseWait, Color.green);
		// Old items are destroyed before the refresh starts.
		Clear_RoomListItems ();
		StopAllCoroutines ();
		// RefreshRooms must start before ListRooms: it sets refreshingRooms to true before its
		// first yield, so ListRooms sees the flag and waits for the new list instead of listing
		// the old cache at once.
		StartCoroutine (RefreshRooms ());
		StartCoroutine (ListRooms ());
	}

	public void Click_Custom_CreateNewRoom(){
		
		SoundManager.Instance.PlayClickSound ();
		// A new random name each time the panel opens; the player can still edit it, since
		// Click_CreateRoom_Create reads the input field.
		roomName = "Room"+UnityEngine.Random.Range (11111,99999).ToString();
		// Rebuilt before any UI update because selectedGameMode indexes this filtered array.
		UpdateGameModeSelectionArray ();
		UI.UpdateText_CreateRoom_RoomName (roomName);
		UI.UpdateText_CreateRoom_Map (availableMaps [selectedMap].mapName);
		UI.UpdateImage_CreateRoom_Map (availableMaps [selectedMap].mapPreview);
		// Each Previous or Next button is enabled only while its index can still move that way;
		// for example, the map's Previous button is off at index 0.
		UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Previous, selectedMap>0);
		UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Next, selectedMap<availableMaps.Length-1);
		UI.UpdateText_CreateRoom_PlayerLimit (playerLimits [selectedPlayerLimit]);
		UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Previous, selectedPlayerLimit>0);
		UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Next, selectedPlayerLimit<playerLimits.Length-1);
		UI.UpdateText_CreateRoom_GameMode (gameModeSelectionArray[selectedGameMode].Name);
		UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Previous, selectedGameMode>0);
		UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Next, selectedGameMode<gameModeSelectionArray.Length-1);
		UI.UpdateText_CreateRoom_PrivateRoom (specRoom[selectedSpecRoom]);
		UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Previous, selectedSpecRoom>0);
		UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Next, selectedSpecRoom<specRoom.Length-1);
		UI.ActivatePanel (MainMenuUI.Panel.CreateRoom);
	}

	//RefreshRooms
	public void Click_RoomList_Refresh(){
		SoundManager.Instance.PlayClickSound ();
		// Same sequence as opening the room list, with a refreshing message.
		UI.SetText_RoomListInfo (true, LocalizationStrings.Instance.Refreshing, Color.green);
		Clear_RoomListItems ();
		StopAllCoroutines ();
		StartCoroutine (RefreshRooms ());
		StartCoroutine (ListRooms ());
	}
	//End

	//JoinRooms
	public void Click_RoomListItem_JoinRoom(string roomName){
		SoundManager.Instance.PlayClickSound ();
		//Get room list
		for (int i = 0; i < 10; i++) {
			// Reads the room list up to 10 times within this frame, stopping at the first
			// non-empty result.
			availableRooms = PhotonNetwork.GetRoomList ();
			if (availableRooms.Length > 0) {
				break;
			}
		}

		// The clicked room is looked up by name; if it has left the list, selectedRoom stays -1
		// and nothing happens.
		selectedRoom = -1;
		for (int i = 0; i < availableRooms.Length; i++) {
			if (availableRooms [i].Name == roomName) {
				selectedRoom = i;
				break;
			}
		}

		if (selectedRoom != -1) {
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
			UI.ActivatePanel (MainMenuUI.Panel.Loading);
			// Joining an existing room doubles the start money to 1600.
			PlayerPrefs.SetInt ("StartMoney", startMoney*2);
			StartCoroutine (JoinOrCreateRoom (availableRooms [selectedRoom].Name, (string)availableRooms [selectedRoom].CustomProperties ["MapName"], availableRooms [selectedRoom].MaxPlayers, (string)availableRooms [selectedRoom].CustomProperties ["GameMode"], (string)availableRooms [selectedRoom].CustomProperties ["SpecMode"], (float)availableRooms [selectedRoom].CustomProperties ["RoundDuration"], (availableRooms [selectedRoom].CustomProperties ["KillLimit"]!=null)?(int)availableRooms [selectedRoom].CustomProperties ["KillLimit"]:-1));
		}
	}
	public void Click_RoomList_Search(){
		
		SoundManager.Instance.PlayClickSound ();
		 
		// The name is captured now and compared three seconds later in RoomNameConnect, after
		// RefreshRooms has had time to update availableRooms.
		tmpRoomName = UI.GetInput_SearchRoom_RoomName ();
		UI.UpdateText_RoomList_SearchInfoText (LocalizationStrings.Instance.SearchRoomPleaseWait, Color.green);
		StopAllCoroutines ();
		StartCoroutine(RefreshRooms());
		// Unlike the coroutines, an Invoke survives StopAllCoroutines; only CancelInvoke in
		// StopLoading_BackToQuickPlayPanel cancels it.
		Invoke ("RoomNameConnect", 3f);
	}

	void RoomNameConnect(){
		
		int roomStatus = 0; //0: invaild or empty name || 1: found && available ||  2. found && full. Connect to room with selected name
		// With an empty list no message is shown. For example, searching Room12345 with 10 of 10
		// players sets status 2 and shows the room-full text, while 9 of 10 joins the room.
		if (availableRooms.Length > 0) {
			for (int i = 0; i < availableRooms.Length; i++) {
				if(availableRooms[i].Name==tmpRoomName && availableRooms[i].PlayerCount<availableRooms[i].MaxPlayers){
					roomStatus = 1;
					UI.UpdateText_RoomList_SearchInfoText (LocalizationStrings.Instance.ConnectingPleaseWait, Color.green);
					UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.green);
					UI.ActivatePanel (MainMenuUI.Panel.Loading);
					StartCoroutine (JoinOrCreateRoom (availableRooms [i].Name, (string)availableRooms [i].CustomProperties ["MapName"], availableRooms [i].MaxPlayers, (string)availableRooms [i].CustomProperties ["GameMode"], (string)availableRooms [i].CustomProperties ["SpecMode"], (float)availableRooms [i].CustomProperties ["RoundDuration"], (availableRooms [i].CustomProperties ["KillLimit"]!=null)?(int)availableRooms [i].CustomProperties ["KillLimit"]:-1));
				}  else if(availableRooms[i].Name==tmpRoomName && availableRooms[i].PlayerCount>=availableRooms[i].MaxPlayers){
					roomStatus = 2;
				}
			}
			if(roomStatus==0){
				UI.UpdateText_RoomList_SearchInfoText (LocalizationStrings.Instance.RoomWasNotFoundByName, Color.red);
			}
			if (roomStatus == 2) {
				UI.UpdateText_RoomList_SearchInfoText (LocalizationStrings.Instance.RoomFoundButFull, Color.yellow);
			}
		} 
	}
	//End

	//ListRooms
	IEnumerator ListRooms(){
		// Polls every 0.1 s until RefreshRooms clears refreshingRooms.
		while (refreshingRooms) {
			yield return new WaitForSeconds (0.1f);
		}
		// An empty list is reported as no rooms when still connected, or as a connection problem
		// otherwise.
		if (availableRooms.Length == 0) {
			if (PhotonNetwork.connected) {
				UI.SetText_RoomListInfo (true, LocalizationStrings.Instance.NoRoomsCreated, Color.red);
			} else {
				UI.SetText_RoomListInfo (true, LocalizationStrings.Instance.ConnectionProblemTryAgain, Color.red);
			}
		} else {
			UI.SetText_RoomListInfo (false, " ", Color.white);
			for (int i = 0; i < availableRooms.Length; i++) {
				// Only rooms whose SpecMode is not "OPEN" and whose mode is unlocked get an item.
				if ((string)availableRooms[i].CustomProperties ["SpecMode"] != "OPEN" && IsGameModeUnlocked((string)availableRooms[i].CustomProperties ["GameMode"])) {
					GameObject item = Instantiate (roomListItemPrefab, roomListParent);
					item.GetComponent<RoomListItem> ().SetRoomNameText (availableRooms [i].Name);
					item.GetComponent<RoomListItem> ().SetGameModeText ((string)availableRooms [i].CustomProperties ["GameMode"]);
					item.GetComponent<RoomListItem> ().SetPlayersText (availableRooms [i].PlayerCount.ToString () + " / " + availableRooms [i].MaxPlayers.ToString ());
					item.GetComponent<RoomListItem> ().SetMapText ((string)availableRooms [i].CustomProperties ["MapName"]);
					item.GetComponent<RoomListItem> ().SetPingText (currentPing.ToString ());
					item.name = "Room " + i;

					// A full room stays listed, but its join button is disabled.
					if (availableRooms [i].PlayerCount == availableRooms [i].MaxPlayers) {
						item.GetComponent<RoomListItem> ().DeactivateJoinButton ();
					}
				}
			}
			// Every room can be filtered out above, so the child count decides whether the
			// no-rooms text comes back; the Destroy calls from Clear_RoomListItems took effect in
			// an earlier frame, because ListRooms has yielded since, so old items are not counted.
			if (roomListParent.childCount == 0) {
				UI.SetText_RoomListInfo (true, LocalizationStrings.Instance.NoRoomsCreated, Color.red);
			}
		}
		// The header counts every room in availableRooms, whether filtered or not, the players
		// summed over those rooms, and the preferred region code.
		UI.UpdateText_RoomListHeader (availableRooms.Length, GetTotalPlayersCount (), PhotonHandler.BestRegionCodeInPreferences.ToString());
	}

	void Clear_RoomListItems(){
		// Placeholders stay in the header until ListRooms fills it.
		UI.UpdateText_RoomListHeader (0, 0,"...");
		// Destroy removes each item at the end of the frame, not at once.
		RoomListItem[] items = roomListParent.gameObject.GetComponentsInChildren<RoomListItem> ();
		foreach (RoomListItem thisItem in items) {
			Destroy (thisItem.gameObject);
		}
	}
	//End

	//CreateRoom
	public void Click_CreateRoom_Map_Previous(){
		SoundManager.Instance.PlayClickSound ();
		// Moves one step only within bounds; stepping back always re-enables Next, and Previous
		// turns off on reaching index 0. The other Previous and Next handlers below follow the
		// same pattern.
		if (selectedMap > 0) {
			selectedMap--;
			UI.UpdateText_CreateRoom_Map (availableMaps [selectedMap].mapName);
			UI.UpdateImage_CreateRoom_Map (availableMaps [selectedMap].mapPreview);
			UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Previous, selectedMap > 0);
			UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Next,true);
		}
	}
	public void Click_CreateRoom_Map_Next(){
		SoundManager.Instance.PlayClickSound ();
		// Mirror of the Previous handler: Next turns off at the last map, and Previous is always
		// re-enabled.
		if (selectedMap < availableMaps.Length-1) {
			selectedMap++;
			UI.UpdateText_CreateRoom_Map (availableMaps [selectedMap].mapName);
			UI.UpdateImage_CreateRoom_Map (availableMaps [selectedMap].mapPreview);
			UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Next, selectedMap<availableMaps.Length-1);
			UI.UpdateButton_CreateRoom_Map (MainMenuUI.ButtonType.Previous,true);
		}
	}

	public void Click_CreateRoom_PlayerLimit_Previous(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedPlayerLimit > 0) {
			selectedPlayerLimit--;
			UI.UpdateText_CreateRoom_PlayerLimit (playerLimits [selectedPlayerLimit]);
			UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Previous, selectedPlayerLimit > 0);
			UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Next,true);
		}
	}
	public void Click_CreateRoom_PlayerLimit_Next(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedPlayerLimit < playerLimits.Length-1) {
			selectedPlayerLimit++;
			UI.UpdateText_CreateRoom_PlayerLimit (playerLimits [selectedPlayerLimit]);
			UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Next,  selectedPlayerLimit<playerLimits.Length-1);
			UI.UpdateButton_CreateRoom_PlayerLimit (MainMenuUI.ButtonType.Previous,true);
		}
	}

	public void Click_CreateRoom_GameMode_Previous(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedGameMode > 0) {
			selectedGameMode--;
			UI.UpdateText_CreateRoom_GameMode (gameModeSelectionArray [selectedGameMode].Name);
			UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Previous, selectedGameMode > 0);
			UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Next, true);

		}
	}
	public void Click_CreateRoom_GameMode_Next(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedGameMode < gameModeSelectionArray.Length-1) {
			selectedGameMode++;
			UI.UpdateText_CreateRoom_GameMode (gameModeSelectionArray [selectedGameMode].Name);
			UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Next, selectedGameMode<gameModeSelectionArray.Length-1);
			UI.UpdateButton_CreateRoom_GameMode (MainMenuUI.ButtonType.Previous, true);
		}
	}

	public void Click_CreateRoom_KillLimit_Previous(){
		SoundManager.Instance.PlayClickSound ();
		// Steps through killLimits (25 to 100); the chosen value is used only if the selected mode
		// is FFA.
		if (selectedKillLimit > 0) {
			selectedKillLimit--;
			UI.UpdateText_CreateRoom_KillLimit (killLimits [selectedKillLimit].ToString());
			UI.UpdateButton_CreateRoom_KillLimit (MainMenuUI.ButtonType.Previous, selectedKillLimit>0);
			UI.UpdateButton_CreateRoom_KillLimit (MainMenuUI.ButtonType.Next, true);
		}
	}
	public void Click_CreateRoom_KillLimit_Next(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedKillLimit < killLimits.Length-1) {
			selectedKillLimit++;
			UI.UpdateText_CreateRoom_KillLimit (killLimits [selectedKillLimit].ToString());
			UI.UpdateButton_CreateRoom_KillLimit (MainMenuUI.ButtonType.Next, selectedKillLimit<killLimits.Length-1);
			UI.UpdateButton_CreateRoom_KillLimit (MainMenuUI.ButtonType.Previous, true);
		}
	}

	public void Click_CreateRoom_PrivateRoom_Previous(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedSpecRoom > 0) {
			selectedSpecRoom--;
			UI.UpdateText_CreateRoom_PrivateRoom (specRoom [selectedSpecRoom]);
			UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Previous, selectedSpecRoom>0);
			UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Next, true);
		}
	}
	public void Click_CreateRoom_PrivateRoom_Next(){
		SoundManager.Instance.PlayClickSound ();
		if (selectedSpecRoom < specRoom.Length-1) {
			selectedSpecRoom++;
			UI.UpdateText_CreateRoom_PrivateRoom (specRoom [selectedSpecRoom]);
			UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Next, selectedSpecRoom<specRoom.Length-1);
			UI.UpdateButton_CreateRoom_PrivateRoom (MainMenuUI.ButtonType.Previous, true);
		}
	}

	public void Click_CreateRoom_Create(){
		
		SoundManager.Instance.PlayClickSound ();
		// The typed name is used as is, and JoinOrCreateRoom joins instead of creating if a room
		// with that name already exists.
		roomName = UI.GetInput_CreateRoom_RoomName ();
		UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectingPleaseWait, Color.white);
		UI.ActivatePanel (MainMenuUI.Panel.Loading);
		// Creating a custom room keeps the base start money of 800.
		PlayerPrefs.SetInt ("StartMoney", startMoney);
		// FFA rooms get the selected kill limit, and other modes get -1.
		StartCoroutine (JoinOrCreateRoom (roomName, availableMaps [selectedMap].mapName, playerLimits [selectedPlayerLimit], gameModeSelectionArray [selectedGameMode].Name, specRoom [selectedSpecRoom], gameModeSelectionArray [selectedGameMode].roundDuration, gameModeSelectionArray[selectedGameMode].gameMode== _GameMode.FFA ? killLimits[selectedKillLimit] : -1 ));
	}
	//End

	//Options
	public void Click_Options_Language_Previous(){
		SoundManager.Instance.PlayClickSound ();
		// Each change is saved and applied to the localization at once, and Next is re-enabled at
		// the end even when the index did not move.
		if (selectedLanguages > 0) {
			
			selectedLanguages--;
			UI.UpdateText_Options_Language (languagesNames [selectedLanguages]);
			PlayerPrefs.SetInt ("SelectedLanguages", selectedLanguages);
			SetLanguageByLocalization ();

			if (selectedLanguages > 0) {
				UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Previous, true);
			} else {
				UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Previous, false);
			}
		}
		UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Next, true);
	}
	public void Click_Options_Language_Next(){
		SoundManager.Instance.PlayClickSound ();
		// Mirrors Click_Options_Language_Previous in the other direction.
		if (selectedLanguages < languagesNames.Length-1) {
			UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Next, true);

			selectedLanguages++;
			UI.UpdateText_Options_Language (languagesNames [selectedLanguages]);
			PlayerPrefs.SetInt ("SelectedLanguages", selectedLanguages);
			SetLanguageByLocalization ();

			if (selectedLanguages < languagesNames.Length-1) {
				UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Next, true);
			} else {
				UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Next, false);
			}
		}
		UI.UpdateButton_Options_Language (MainMenuUI.ButtonType.Previous, true);
	}

	public void Change_Options_Quality(){
		int currQuality = UI.GetValue_Options_Quality ();
		// Slider positions 3, 4 and 5 become quality levels 0, 3 and 5, and any other position
		// becomes 0; for example, position 4 gives level 3 and then a 0.8 resolution scale.
		switch (currQuality) {
		case 3: 
			currQuality = 0;
			break;
		case 4: 
			currQuality = 3;
			break;
		case 5: 
			currQuality = 5;
			break;
		default: 
			currQuality = 0;
			break;
		}
		selectedQuality = currQuality;
		// The second argument also applies the expensive quality changes right away.
		QualitySettings.SetQualityLevel (selectedQuality, true);
		PlayerPrefs.SetInt ("Quality", selectedQuality);
		// The resolution depends on selectedQuality, so it must be set after the value is updated.
		ChangeResolution ();
	}

	public void Change_Options_TouchSpeed(){
		// Saved on every slider change.
		mouseSensitivity = UI.GetValue_Options_TouchSpeed ();
		GameSettings.mouseSensitivity = mouseSensitivity; 
		PlayerPrefs.SetFloat ("MouseSensitivity", mouseSensitivity);
	}

	public void Change_Options_MenuMusicVolume(){
		// The volume is applied to the theme source first, and the source's value is then saved.
		SoundManager.Instance.MainThemeSource.volume = UI.GetValue_Options_MenuMusic ();
		PlayerPrefs.SetFloat ("MenuMusicVolume", SoundManager.Instance.MainThemeSource.volume);
	}
	//End

	//Unlock Panel - For clicking locked game modes
	public void Click_UnlockPanel_ExitButton(){
		SoundManager.Instance.PlayClickSound ();
		UI.ExitLockedGameModePanel ();
	}

	public void Click_UnlockPanel_UnlockWithGoldButton(){
		SoundManager.Instance.PlayClickSound ();
		// Acts only when the profile has at least the mode's goldForUnlock and the mode is still
		// locked.
		if (PlayerProfile.Instance.CurrentGold >= GetGameModeByName (lastClickedGameMode).goldForUnlock && !GetGameModeByName (lastClickedGameMode).IsUnlocked) {
			// The button stays disabled until UpdateUnlockPanelAfterVideo runs one second later.
			UI.SetUnlockGameModeWithGoldButton (false);
			GetGameModeByName (lastClickedGameMode).UnlockThisGameMode ();
			PlayerProfile.Instance.SubGold (GetGameModeByName (lastClickedGameMode).goldForUnlock);
			Invoke ("UpdateUnlockPanelAfterVideo", 1f);
		}
	}

	void UpdateUnlockPanelAfterVideo(){
		// Re-enables the button, refreshes the mode buttons and profile, and closes the panel once
		// the mode reports itself unlocked.
		UI.SetUnlockGameModeWithGoldButton (true);
		UI.UpdateGameModeButtons (gameModes);
		UI.UpdatePlayerProfilePanel ();
		if (IsGameModeUnlocked (lastClickedGameMode)) {
			UI.ExitLockedGameModePanel ();
		}
	}

	bool IsGameModeUnlocked(string gameModeName){
		GameMode selectedMode = null;
		// Takes the first mode whose Name matches.
		foreach (GameMode thisMode in gameModes) {
			if (thisMode.Name == gameModeName) {
				selectedMode = thisMode;
				break;
			}
		}
		return selectedMode.IsUnlocked;
	}

	void UpdateGameModeSelectionArray(){
		// Keeps the order of gameModes, so index 0 is the first unlocked mode.
		List<GameMode> unlockedGameModes = new List<GameMode> ();
		for (int i = 0; i < gameModes.Length; i++) {
			if (gameModes [i].IsUnlocked) {
				unlockedGameModes.Add (gameModes [i]);
			}
		}
		gameModeSelectionArray = unlockedGameModes.ToArray ();
		unlockedGameModes.Clear ();
	}
	//End

	//WeaponMenu - For changing weapon menu (Pistol/Smg/Rifle/Shotgun/Sniper)
	public void Click_WeaponMenu_WeaponTypeButton(int weaponType){
		SoundManager.Instance.PlayClickSound ();
		UI.ActivateSelectedWeaponMenu (weaponType);
		// Runs after the switch because SetAllWeaponProperties only reaches the weapon items that
		// are active.
		SetAllWeaponProperties ();

	}

	public void SetAllWeaponProperties(){
		// GetComponentsInChildren without arguments skips inactive objects, so only items in the
		// shown weapon menu are updated.
		WeaponMenuItem[] availableWeaponMenuItems = UI.panel_weaponUnlock.GetComponentsInChildren<WeaponMenuItem> ();
		for (int i = 0; i < availableWeaponMenuItems.Length; i++) {
			availableWeaponMenuItems [i].SetWeaponProperties ();
			// Each unlocked item is added to the profile's unlocked list.
			if (availableWeaponMenuItems [i].IsUnlocked) {
				PlayerProfile.Instance.AddWeaponIntoUnlockedList (availableWeaponMenuItems [i]);
			}
		}
	}
	//End

	//LevelUpPanel
	public void Click_LevelUpPanel_ExitButton(){
		SoundManager.Instance.PlayClickSound ();
		UI.ExitLevelUpPanel ();
	}
	//End-------

	//Tutorial Scene
	void JoinTutorialRoom(){
		
		// In offline mode PhotonNetwork.connected is true, so JoinOrCreateRoom skips its connect
		// loop and the tutorial starts without a server, before DisableSplash would ever connect.
		PhotonNetwork.offlineMode = true;
		roomName = "TutorialRoom"+UnityEngine.Random.Range (11111,99999);
		// Tutorial start money is tripled to 2400.
		PlayerPrefs.SetInt ("StartMoney", startMoney*3);
		// One player, FFA, SpecMode "OPEN" and a kill limit of 100, on the map scene named
		// "Tutorial".
		StartCoroutine (JoinOrCreateRoom (roomName,"Tutorial", 1, "FFA", "OPEN", 18000f, 100));
	}


	#region Room Query Methods



	/**
	 * This function finds and returns the room that has available spots and the fewest free slots;
	 * among those, the room with the smallest player limit is taken.
	 * 
	 * Only rooms with an unlocked game mode (or the preferred one) and a spec mode other than "OPEN" are considered.
	 * With this method you are returning null if:
	 * 1. There are no rooms available
	 * 2. No room passes these checks (e.g. all rooms are full)
	 */

	RoomInfo NEW_GetBestAvailableRoom(string preferredGameMode="None"){
		
		RoomInfo selectedRoom = null;

		Dictionary<int,List<RoomInfo>> availableRoomsDictionary = new Dictionary<int, List<RoomInfo>> ();

		// Reads Photon's current room list directly instead of the availableRooms cache, and this
		// local array hides the field.
		RoomInfo[] availableRooms = GetRegionRooms ();

		if (availableRooms.Length == 0) {
			Debug.Log ("There are no rooms in the region");
			return selectedRoom;
		}

		//build dictionary containing all rooms which have available spot

		foreach (RoomInfo thisRoom in availableRooms) {
			// "None" stands for any unlocked mode, and any other value requires an exact mode
			// name.
			bool roomHasVacancy = thisRoom.MaxPlayers != thisRoom.PlayerCount;
			bool roomHasCorrectGameMode;
			if (preferredGameMode == "None") {
				roomHasCorrectGameMode = IsGameModeUnlocked (((string)thisRoom.CustomProperties ["GameMode"]));
			} else {
				roomHasCorrectGameMode = ((string)thisRoom.CustomProperties ["GameMode"]) == preferredGameMode;
			}
			// Rooms with SpecMode "OPEN", as used by the tutorial room, are skipped.
			bool roomIsPublic = (string)thisRoom.CustomProperties ["SpecMode"] != "OPEN";
			if (roomHasVacancy && roomHasCorrectGameMode && roomIsPublic) {
				// The number of free slots (MaxPlayers minus PlayerCount), so a lower key means a
				// fuller room. Example: 10 max with 7 players gives key 3.
				int freeSlots = thisRoom.MaxPlayers - thisRoom.PlayerCount;
				// Rooms are grouped by free-slot count, with one list per key.
				if (!availableRoomsDictionary.ContainsKey (freeSlots)) {
					availableRoomsDictionary.Add (freeSlots, new List<RoomInfo> ());
				}
				availableRoomsDictionary [freeSlots].Add (thisRoom);
			}
		}

		if (availableRoomsDictionary.Count == 0) {
			Debug.Log ("There are no rooms in the region with that game mode.");
			return selectedRoom;
		}

		// Takes the smallest key, then the room with the smallest MaxPlayers in that group, and
		// OrderBy is stable, so ties keep list order. Example: A (10 max, 7 in, key 3), B (4 max,
		// 3 in, key 1) and C (6 max, 5 in, key 1) give key 1, then B.
		selectedRoom =(
			from i in
				(from j in availableRoomsDictionary
					where j.Key == (from l in availableRoomsDictionary
									select l.Key).ToList().OrderBy(k=>k).First()
						   select j).ToList()
			select i.Value).ToList().First ().OrderBy(j=>j.MaxPlayers)
			.First();

		Debug.Log ("Best room found based on the new algorithm : " + selectedRoom);

		return selectedRoom;
	}

	RoomInfo[] GetRegionRooms(){
		
		// Returns the room list the Photon client currently holds.
		return PhotonNetwork.GetRoomList ();
	}

	/// <summary>
	/// Sorts qualifying rooms into fill-percentage buckets and picks a random room name from the
	/// most preferred bucket that is not empty.
	/// </summary>
	RoomInfo GetBestAvailableRoom(){
		List<string> listRoomNamesIn90to60PercentRange = new List<string> ();
		List<string> listRoomNamesIn60to35PercentRange = new List<string> ();
		List<string> listRoomNamesIn35to20PercentRange = new List<string> ();
		List<string> listRoomNamesIn30to10PercentRange = new List<string> ();
		RoomInfo selectedRoom = null;
		string selectedRoomName = string.Empty;

		for (int i = 0; i < 40; i++) {
			availableRooms = PhotonNetwork.GetRoomList ();
			if (availableRooms.Length > 0) {
				break;
			}
		}
		//Select the most available rooms, and count of rooms for each specified percent range
		for (int i = 0; i < availableRooms.Length; i++) {
			// A room needs at least two free slots: 8 of 10 passes, but 9 of 10 does not.
			if (availableRooms [i].PlayerCount < availableRooms [i].MaxPlayers-1) {
				// Integer percentage: 7 of 10 gives 70, which goes into the 60 to 90 bucket, and a
				// lone player in a 4-slot room gives 25, which goes into the 10 to 30 bucket.
				int roomFillPercent = 100 * availableRooms [i].PlayerCount / availableRooms [i].MaxPlayers;
				if (availableRooms [i].PlayerCount > 1 && IsGameModeUnlocked((string)availableRooms [i].CustomProperties ["GameMode"]) && (string)availableRooms [i].CustomProperties ["SpecMode"] != "OPEN") {
					if (roomFillPercent < 90 && roomFillPercent >= 60) {
						listRoomNamesIn90to60PercentRange.Add (availableRooms [i].Name);
					} else if (roomFillPercent < 60 && roomFillPercent >= 35) {
						listRoomNamesIn60to35PercentRange.Add (availableRooms [i].Name);
					}else if (roomFillPercent < 35 && roomFillPercent >= 20) {
						listRoomNamesIn35to20PercentRange.Add (availableRooms [i].Name);
					}
				} else if ( availableRooms [i].PlayerCount == 1 && IsGameModeUnlocked((string)availableRooms [i].CustomProperties ["GameMode"]) && (string)availableRooms [i].CustomProperties ["SpecMode"] != "OPEN") {
					if (roomFillPercent < 30 && roomFillPercent >= 10) {
						listRoomNamesIn30to10PercentRange.Add (availableRooms [i].Name);
					}
				}

			}
		}

		//Get random room from one of the available dynamic lists obove
		if (listRoomNamesIn30to10PercentRange.Count > 0) {
			// Each later non-empty bucket overwrites the choice, so 60 to 90 wins, then 35 to 60,
			// then 20 to 35, and 10 to 30 only when all others are empty.
			selectedRoomName = listRoomNamesIn30to10PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn30to10PercentRange.Count)];
		}
		if (listRoomNamesIn35to20PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn35to20PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn35to20PercentRange.Count)];
		}
		if (listRoomNamesIn60to35PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn60to35PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn60to35PercentRange.Count)];
		}
		if (listRoomNamesIn90to60PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn90to60PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn90to60PercentRange.Count)];
		}

		if (selectedRoomName != string.Empty) {
			for (int i = 0; i < availableRooms.Length; i++) {
				if (availableRooms [i].Name == selectedRoomName) {
					selectedRoom = availableRooms [i];
					break;
				}
			}

		} else {
			availableRoomTryCount++;
			if (availableRoomTryCount < 5) {
				GetBestAvailableRoom ();
			} else {
				selectedRoom = null;
			}
		}
		listRoomNamesIn30to10PercentRange.Clear ();
		listRoomNamesIn90to60PercentRange.Clear ();
		listRoomNamesIn60to35PercentRange.Clear ();
		listRoomNamesIn35to20PercentRange.Clear ();
		availableRoomTryCount = 0;
		print ("*** Best room selected : " + selectedRoomName + " Selected room : " + selectedRoom);
		return selectedRoom;
	}

	private int availableRoomTryCount = 0;

	/// <summary>
	/// Same bucketing as GetBestAvailableRoom, but a room qualifies only if its GameMode property
	/// equals gameMode.
	/// </summary>
	RoomInfo GetBestAvailableRoomByGameMode(string gameMode){
		List<string> listRoomNamesIn90to60PercentRange = new List<string> ();
		List<string> listRoomNamesIn60to35PercentRange = new List<string> ();
		List<string> listRoomNamesIn35to20PercentRange = new List<string> ();
		List<string> listRoomNamesIn30to10PercentRange = new List<string> ();
		RoomInfo selectedRoom = null;
		string selectedRoomName = string.Empty;

		for (int i = 0; i < 40; i++) {
			availableRooms = PhotonNetwork.GetRoomList ();
			if (availableRooms.Length > 0) {
				break;
			}
		}
		//Select the most available rooms, and count of rooms for each specified percent range
		for (int i = 0; i < availableRooms.Length; i++) {
			if (availableRooms [i].PlayerCount < availableRooms [i].MaxPlayers-1 ) {
				int roomFillPercent = 100 * availableRooms [i].PlayerCount / availableRooms [i].MaxPlayers;
				if (availableRooms [i].PlayerCount > 1 && (string)availableRooms [i].CustomProperties ["GameMode"] == gameMode && (string)availableRooms [i].CustomProperties ["SpecMode"] != "OPEN") {
					if (roomFillPercent < 90 && roomFillPercent >= 60) {
						listRoomNamesIn90to60PercentRange.Add (availableRooms [i].Name);
					} else if (roomFillPercent < 60 && roomFillPercent >= 35) {
						listRoomNamesIn60to35PercentRange.Add (availableRooms [i].Name);
					}else if (roomFillPercent < 35 && roomFillPercent >= 20) {
						listRoomNamesIn35to20PercentRange.Add (availableRooms [i].Name);
					}
				} else if ( availableRooms [i].PlayerCount == 1 && (string)availableRooms [i].CustomProperties ["GameMode"] == gameMode && (string)availableRooms [i].CustomProperties ["SpecMode"] != "OPEN") {
					if (roomFillPercent < 30 && roomFillPercent >= 10) {
						listRoomNamesIn30to10PercentRange.Add (availableRooms [i].Name);
					}
				}

			}
		}

		//Get random room from one of the available dynamic lists obove
		if (listRoomNamesIn30to10PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn30to10PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn30to10PercentRange.Count)];
		}
		if (listRoomNamesIn35to20PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn35to20PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn35to20PercentRange.Count)];
		}
		if (listRoomNamesIn60to35PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn60to35PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn60to35PercentRange.Count)];
		}
		if (listRoomNamesIn90to60PercentRange.Count > 0) {
			selectedRoomName = listRoomNamesIn90to60PercentRange [UnityEngine.Random.Range (0, listRoomNamesIn90to60PercentRange.Count)];
		}

		if (selectedRoomName != string.Empty) {
			for (int i = 0; i < availableRooms.Length; i++) {
				if (availableRooms [i].Name == selectedRoomName) {
					selectedRoom = availableRooms [i];
					break;
				}
			}

		} else {
			availableRoomTryCount++;
			if (availableRoomTryCount < 5) {
				GetBestAvailableRoomByGameMode (gameMode);
			} else {
				selectedRoom = null;
			}
		}
		listRoomNamesIn30to10PercentRange.Clear ();
		listRoomNamesIn90to60PercentRange.Clear ();
		listRoomNamesIn60to35PercentRange.Clear ();
		listRoomNamesIn35to20PercentRange.Clear ();
		availableRoomTryCount = 0;
		print ("*** Best room selected : " + selectedRoomName + " Selected room : " + selectedRoom);
		return selectedRoom;
	}

	GameMode GetRandomUnlockedGameMode(){
		List<GameMode> unlockedGameModes = new List<GameMode> ();
		for (int i = 0; i < gameModes.Length; i++) {
			if (gameModes [i].IsUnlocked) {
				unlockedGameModes.Add (gameModes [i]);
			}
		}
		// Picks uniformly from the unlocked modes, and int Random.Range excludes Count, so every
		// index is reachable.
		return unlockedGameModes [UnityEngine.Random.Range (0, unlockedGameModes.Count)];
	}

	GameMode GetGameModeByName(string gameModeName){
		// Returns the first mode with that Name, or null when none matches.
		GameMode selectedMode = null;
		for (int i = 0; i < gameModes.Length; i++) {
			if (gameModes [i].Name == gameModeName) {
				selectedMode = gameModes [i];
				break;
			}
		}
		return selectedMode;
	}

	_GameMode ToGameModeEnum(string gameMode){

		// Maps a mode name to its _GameMode value, giving _GameMode.NULL for an unknown name.
		_GameMode selectedGameMode = _GameMode.NULL;

		for (int i = 0; i < gameModes.Length; i++) {
			if (gameModes [i].Name == gameMode) {
				selectedGameMode = gameModes [i].gameMode;
				break;
			}
		}
		return selectedGameMode;
	}

	#endregion Room Query Methods

	//Initial funcs
	int GetSystemLanguage(){
		// Return values follow the languagesNames order, and any other device language falls back
		// to 0, English.
		if (Application.systemLanguage == SystemLanguage.English) {
			return 0;
		} else if (Application.systemLanguage == SystemLanguage.Turkish) {
			return 1;
		} else if (Application.systemLanguage == SystemLanguage.German) {
			return 2;
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			return 3;
		} else if (Application.systemLanguage == SystemLanguage.French) {
			return 4;
		} else if (Application.systemLanguage == SystemLanguage.Swedish) {
			return 5;
		}  else if (Application.systemLanguage == SystemLanguage.Arabic) {
			return 6;
		}
			
		return 0;
	}

	void SetLanguageByLocalization(){
		// Falls back to languagesNames[0] when the localization data has no language by that name.
		LocalizationManager.CurrentLanguage = LocalizationManager.HasLanguage(languagesNames [selectedLanguages]) ? languagesNames [selectedLanguages] : languagesNames[0];
	}

	#region Network Details

	private int GetTotalPlayersCount(){
		// Counts only the players inside the listed rooms.
		int total=0;
		for(int i=0;i<availableRooms.Length;i++){
			total += availableRooms [i].PlayerCount;
		}
		return total;
	}

	private IEnumerator RefreshRooms(){
		// Set before the first yield, so a ListRooms started right after this sees it already
		// true.
		refreshingRooms = true;

		// reset room selection
		selectedRoom = -1;

		// disconnect from master
		while (PhotonNetwork.connected) {
			// Disconnects first to force a fresh room list, calling Disconnect each frame until
			// the state becomes Disconnecting, then waiting.
			if (PhotonNetwork.connectionState != ConnectionState.Disconnecting) PhotonNetwork.Disconnect ();
			yield return null;
		}

		// while not connected to master, try reconnecting
		while (!PhotonNetwork.connected) {
			// Reconnects only from an idle state, so a connect already in progress is not
			// restarted, and yields each frame until connected.
			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication && PhotonNetwork.connectionState != ConnectionState.Connecting
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting && PhotonNetwork.connectionState != ConnectionState.Connected) {
				PhotonNetwork.ConnectUsingSettings (networkVersion);
			}
			yield return null;
		}

		// after first connect, wait some seconds to download fresh room list
		yield return new WaitForSeconds (1.5f);

		// The ping is shown on each room item built by ListRooms.
		currentPing = PhotonNetwork.GetPing();

		// try to get fresh room list for 1 second
		int attemptsGetRooms = 0;
		// Up to 10 tries 0.1 s apart, about one second in all, stopping at the first non-empty
		// list.
		while (attemptsGetRooms < 10) {
			availableRooms = PhotonNetwork.GetRoomList ();
			if (availableRooms.Length > 0)
				break;
			yield return new WaitForSeconds (0.1f);
			attemptsGetRooms++;
		}
		totalPlayers = PhotonNetwork.countOfPlayers;
		totalRooms = availableRooms.Length;
		// Lets a waiting ListRooms continue.
		refreshingRooms = false;	
	}

	//Create Game-Room & Load the game
	public IEnumerator JoinOrCreateRoom(string newRoomName, string newMapName, int newMaxPlayers, string newGameMode, string newSpecMode, float roundDuration, int newKillLimit) {

		// Every join and create path ends here: it waits until connected, then asks Photon to join
		// the named room or create it with these settings, and the callbacks below handle the
		// rest.
		Debug.Log ("AT JoinCreateRoom(" + newRoomName + ", " + newMapName + ", " + newMaxPlayers + ", " + newGameMode + ", " + newSpecMode + ", " + roundDuration + ", " + newKillLimit);
		// if not connected, try connecting with the network version
		while (!PhotonNetwork.connected) {
		
			// Same idle-state check as RefreshRooms, so an ongoing connect is waited out, not
			// restarted.
			if (PhotonNetwork.connectionState != ConnectionState.InitializingApplication && PhotonNetwork.connectionState != ConnectionState.Connecting
				&& PhotonNetwork.connectionState != ConnectionState.Disconnecting && PhotonNetwork.connectionState != ConnectionState.Connected) {
				PhotonNetwork.ConnectUsingSettings (networkVersion);	
			}
			yield return null;
		}

		// little gap before creating or joining room
		yield return new WaitForSeconds (0.5f);

		// The name is set without the spaces added in Start and ChangeEnd_MainMenu_PlayerName.
		PhotonNetwork.playerName = playerName;

		// The else branch is reached only if the connection drops during the 0.5 s wait.
		if (PhotonNetwork.connected) {
			Hashtable props = new Hashtable ();
			props ["MapName"] = newMapName;
			props ["GameMode"] = newGameMode;
			props ["SpecMode"] = newSpecMode;
			props ["RoundDuration"] = roundDuration;
			// KillLimit is set only for positive values, so -1 leaves it out, and the join paths
			// read its absence back as -1.
			if (newKillLimit > 0)
				props ["KillLimit"] = newKillLimit;

			// The lobby list decides which properties RoomInfo carries in the room list, and the
			// join paths read MapName, GameMode, SpecMode, RoundDuration and KillLimit from it;
			// the array has 5 entries with a kill limit and 4 without.
			string[] customPropsForLobby = new string[newKillLimit>0? 5 : 4];
			customPropsForLobby [0] = "MapName";
			customPropsForLobby [1] = "GameMode";
			customPropsForLobby [2] = "SpecMode";
			customPropsForLobby [3] = "RoundDuration";
			if (newKillLimit > 0)
				customPropsForLobby [4] = "KillLimit";
			
			// These options take effect only when the room is created, since joining keeps the
			// existing room's settings; the sizes passed (1 to 10) fit the byte cast.
			RoomOptions roomOptions = new RoomOptions () { 
				CleanupCacheOnLeave = true, 
				IsOpen = true, 
				IsVisible = true,
				MaxPlayers = (byte)newMaxPlayers,
				CustomRoomProperties = props,
				CustomRoomPropertiesForLobby = customPropsForLobby
			};
			PhotonNetwork.JoinOrCreateRoom (newRoomName, roomOptions, null);
		} else {
			UI.SetText_LoadingInfo (LocalizationStrings.Instance.UnableConnectToServer, Color.red);
			yield return null;
		}
	}

	void OnJoinedRoom(){
		Debug.Log ("AT OnJoinedRoom");
		// Pausing the message queue keeps incoming network messages from being handled while the
		// map scene loads, and the scene name is the room's MapName.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ((string)PhotonNetwork.room.CustomProperties ["MapName"]);
	}

	void OnPhotonCreateGameFailed(){
		Debug.Log ("AT OnPhotonCreateGameFailed");
		// Shows the error on the loading text and stops every coroutine, ending any running
		// refresh or join.
		UI.SetText_LoadingInfo (LocalizationStrings.Instance.UnableConnectToServer, Color.red);
		StopAllCoroutines ();
	}

	void OnPhotonJoinRoomFailed(){
		Debug.Log ("AT OnPhotonJoinRoomFailed");
		// Same handling as a failed create, for a failed join.
		UI.SetText_LoadingInfo (LocalizationStrings.Instance.UnableConnectToServer, Color.red);
		StopAllCoroutines ();
	}

	void OnFailedToConnectToPhoton(){
		Debug.Log ("AT OnFailedToConnectToPhoton");
		// A failed connection shows the try-again text and stops every coroutine.
		UI.SetText_LoadingInfo (LocalizationStrings.Instance.ConnectionProblemTryAgain, Color.red);
		StopAllCoroutines ();
	}

	#endregion Network Details

	void OnLevelWasLoaded(int index){
		Debug.Log ("OnLevelWasLoaded : " + index);
		// Build index 0 is left alone, and any other scene is set up as a level.
		if (index > 0) {
			
			// The level must contain a _ReferencePoints object with WelcomeCamera, Hegrenades and
			// spawn point children.
			Transform _refPointsOnNewLevel = GameObject.Find ("_ReferencePoints").transform;
			Transform welcomeCamera = _refPointsOnNewLevel.Find("WelcomeCamera");
			// The RoomController spawns at the WelcomeCamera pose and gets the mode list, and the
			// current mode comes from the room's GameMode property.
			GameObject rcPrefab = Instantiate (roomControllerPrefab, welcomeCamera.position, welcomeCamera.rotation);
			RoomController rc = rcPrefab.GetComponent<RoomController> ();
			rc.gameModes = gameModes;
			GameSettings.currentGameMode = GetGameModeByName ((string)PhotonNetwork.room.CustomProperties ["GameMode"]);

			Transform _grenadeSpots = _refPointsOnNewLevel.Find ("Hegrenades");
			// Weapon modes delete the grenade spots and hide their parent, while other modes place
			// a GrenadeSpot at each one, linked to the RoomController.
			if (GameSettings.currentGameMode.isWeaponMode) {
				foreach (Transform child in _grenadeSpots) {
					Destroy (child.gameObject);
				}
				_grenadeSpots.gameObject.SetActive (false);
			} else {
				foreach (Transform child in _grenadeSpots) {
					GameObject obj = Instantiate (GrenadeSpotPrefab, child.position, child.rotation);
					GrenadeSpot gs = obj.GetComponent<GrenadeSpot> ();
					gs.rc = rc;
				}
			}

			// In normal play, modes other than DEFUSE hide one active object tagged A and one
			// tagged B. Spawn points come from SpawnPointsDefuse in DEFUSE and from SpawnPoints
			// otherwise, and are sorted by the TeamASpawn and TeamBSpawn name prefixes.
			if (!firstBoot) {
				if(GameSettings.currentGameMode.gameMode!= _GameMode.DEFUSE){
					if(GameObject.FindWithTag ("A")){
						GameObject.FindWithTag ("A").SetActive (false);
					}
					if(GameObject.FindWithTag ("B")){
						GameObject.FindWithTag ("B").SetActive (false);
					}
				}
				Transform _spawnPoint = (GameSettings.currentGameMode.gameMode == _GameMode.DEFUSE) ? _refPointsOnNewLevel.Find("SpawnPointsDefuse") : _refPointsOnNewLevel.Find("SpawnPoints");
				foreach(Transform child in _spawnPoint){
					if (child.name.StartsWith ("TeamASpawn")) {
						rc.teamASpawnPoints.Add (child);
					}
					if (child.name.StartsWith ("TeamBSpawn")) {
						rc.teamBSpawnPoints.Add (child);
					}
				}
			} else {
				// The tutorial uses the single SpawnPoint, and both the RoomController and
				// GameSettings are flagged as tutorial.
				Transform _tutorialSpawnPoint = _refPointsOnNewLevel.Find("SpawnPoint");
				rc.tutorialSpawnPoint = _tutorialSpawnPoint;
				rc.IsTutorialRoom = true;
				GameSettings.tutorial = true;
			}

			// Ends the DontDestroyOnLoad lifetime begun in Start, once the level is set up.
			Destroy(gameObject);
		}
	}
}
