/*
 * Holds the menu scene's references and gives MainMenu one setter or getter per control, so
 * MainMenu never handles a Text, Button or Slider itself. The eight main panels are exclusive:
 * ActivatePanel turns on the one whose Panel value matches its position in a fixed array and
 * records it in currentActivePanel. The splash, level up, locked game mode and native ad panels
 * are overlays that are switched on their own and left as they are by ActivatePanel. Every
 * Previous/Next pair goes through SetButton, and the quality slider uses its own positions rather
 * than the quality index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene's UI beside MainMenu: panels, texts, buttons, sliders and inputs that MainMenu
/// shows and reads. Every field is wired in the scene.
/// </summary>
public class MainMenuUI : MonoBehaviour {

	/// <summary>
	/// The order of these eight values must match the array in ActivatePanel, because a value's int
	/// is used as its array index.
	/// </summary>
	public enum Panel {MainMenu, QuickPlay, Custom, RoomList, CreateRoom, Loading, WeaponUnlock, Options}
	/// <summary>
	/// Picks which button of a Previous/Next pair SetButton changes.
	/// </summary>
	public enum ButtonType {Previous, Next}

	/// <summary>
	/// Written only by ActivatePanel, so it names the last exclusive panel shown and never an
	/// overlay.
	/// </summary>
	[HideInInspector]
	public Panel currentActivePanel;

	/// <summary>
	/// Only the first eight panels take part in ActivatePanel; the last four are toggled by their
	/// own methods.
	/// </summary>
	[Header("Panels")]
	public GameObject panel_mainMenu;
	public GameObject panel_quickPlay;
	public GameObject panel_custom;
	public GameObject panel_roomList;
	public GameObject panel_createRoom;
	public GameObject panel_loading;
	public GameObject panel_weaponUnlock;
	public GameObject panel_options;
	public GameObject panel_splash;
	public GameObject panel_levelUp;
	public GameObject panel_lockedGameMode;
	public GameObject panel_nativeAd;

	[Header("Main Menu")]
	public Text text_mainMenu_playerName;
	public InputField input_mainMenu_playerName;
	public Text text_mainMenu_level;
	public Text text_mainMenu_cash;
	public Text text_mainMenu_gold;
	public Button button_mainMenu_freeGold;

	[Header("Level Up")]
	public Text text_levelUp_level;

	[Header("Locked Game Mode")]
	public Text text_lockedGameMode_name;
	public Text text_lockedGameMode_level;
	public Text text_lockedGameMode_gold;
	public Button button_lockedGameMode_unlockWithGold;

	[Header("Loading")]
	public Text text_loadingInfo;

	[Header("Room List")]
	public Text text_roomList_info;
	public Text text_roomList_searchInfo;
	public InputField input_roomList_searchRoomName;
	public Text text_roomList_rooms;
	public Text text_roomList_players;
	public Text text_roomList_region;

	[Header("Create Room")]
	public InputField input_createRoom_roomName;
	public Text text_createRoom_map;
	public Image image_createRoom_map;
	public Button button_createRoom_mapPrevious, button_createRoom_mapNext;
	public Text text_createRoom_playerLimit;
	public Button button_createRoom_playerLimitPrevious, button_createRoom_playerLimitNext;
	public Text text_createRoom_gameMode;
	public Button button_createRoom_gameModePrevious, button_createRoom_gameModeNext;
	public Text text_createRoom_killLimit;
	public Button button_createRoom_killLimitPrevious, button_createRoom_killLimitNext;
	public Text text_createRoom_privateRoom;
	public Button button_createRoom_privateRoomPrevious, button_createRoom_privateRoomNext;

	[Header("Weapon Unlock")]
	public GameObject[] weaponMenus;

	[Header("Options")]
	public Text text_options_language;
	public Button button_options_languagePrevious, button_options_languageNext;
	public Slider slider_options_quality;
	public Slider slider_options_touchSpeed;
	public Slider slider_options_menuMusic;

	//Panels
	public void ActivatePanel(Panel panel){
		// The array follows the Panel enum order: mainMenu 0 through options 7.
		GameObject[] panels = { panel_mainMenu, panel_quickPlay, panel_custom, panel_roomList, panel_createRoom, panel_loading, panel_weaponUnlock, panel_options };
		for (int i = 0; i < panels.Length; i++) {
			// For example Panel.RoomList is 3, so only panel_roomList stays active and the other
			// seven are turned off.
			panels [i].SetActive (i == (int)panel);
		}
		currentActivePanel = panel;
	}

	public void SetSplashPanel(bool active){
		panel_splash.SetActive (active);
	}

	public void SetNativeAdPanel(bool active){
		panel_nativeAd.SetActive (active);
	}

	public void ShowLevelUpPanel(){
		// The level shown is read from PlayerProfile at the moment the panel opens.
		text_levelUp_level.text = PlayerProfile.Instance.CurrentLevel.ToString ();
		panel_levelUp.SetActive (true);
	}

	public void ExitLevelUpPanel(){
		panel_levelUp.SetActive (false);
	}

	public void ShowLockedGameModePanel(GameMode gameMode){
		// The texts are filled before the panel is shown, so it never appears with the previous
		// mode's values.
		text_lockedGameMode_name.text = gameMode.Name;
		text_lockedGameMode_level.text = gameMode.levelForUnlock.ToString ();
		text_lockedGameMode_gold.text = gameMode.goldForUnlock.ToString ();
		panel_lockedGameMode.SetActive (true);
	}

	public void ExitLockedGameModePanel(){
		panel_lockedGameMode.SetActive (false);
	}

	public void SetUnlockGameModeWithGoldButton(bool interactable){
		button_lockedGameMode_unlockWithGold.interactable = interactable;
	}
	//End

	//Main Menu
	public void SetText_MainMenu_PlayerName(string playerName){
		// Sets both the label and the input, so editing starts from the current name.
		text_mainMenu_playerName.text = playerName;
		input_mainMenu_playerName.text = playerName;
	}

	public string GetValue_MainMenu_PlayerName(){
		// Returns the typed text as it is, which may be empty.
		return input_mainMenu_playerName.text;
	}

	public void UpdatePlayerProfilePanel(){
		text_mainMenu_playerName.text = PlayerProfile.Instance.Name;
		text_mainMenu_level.text = PlayerProfile.Instance.CurrentLevel.ToString ();
		text_mainMenu_cash.text = PlayerProfile.Instance.CurrentCash.ToString ();
		text_mainMenu_gold.text = PlayerProfile.Instance.CurrentGold.ToString ();
	}

	public void SetFreeGoldButton(bool active){
		button_mainMenu_freeGold.gameObject.SetActive (active);
	}

	/// <summary>
	/// Each mode shows its name, its lock image while locked and, while locked, the games still
	/// needed to reach its unlock level.
	/// </summary>
	public void UpdateGameModeButtons(GameMode[] gameModes){
		foreach (GameMode thisMode in gameModes) {
			bool unlocked = thisMode.IsUnlocked;
			// Each UI piece is checked for null, so a mode without a name text, lock image or
			// remaining-rounds text is still handled.
			if (thisMode.GameModeNameText != null) {
				thisMode.GameModeNameText.text = thisMode.Name;
			}
			if (thisMode.LockImage != null) {
				thisMode.LockImage.gameObject.SetActive (!unlocked);
			}
			if (thisMode.RemainedRoundText != null) {
				// Negative when the player already has the XP for the unlock level.
				int xpGap = LevelSystem.Get_XP_From_Level (thisMode.levelForUnlock) - PlayerProfile.Instance.CurrentXP;
				int xpPerGame = LevelSystem.Get_XP_From_GameCount (1);
				// Ceiling division: a gap of 250 XP at 100 XP per game gives (250 + 99) / 100 = 3
				// games; a negative gap is raised to 0.
				int gamesNeeded = Mathf.Max (0, (xpGap + xpPerGame - 1) / xpPerGame);
				// An unlocked mode shows no count.
				thisMode.RemainedRoundText.text = unlocked ? string.Empty : gamesNeeded.ToString ();
			}
		}
	}
	//End

	//Loading
	public void SetText_LoadingInfo(string info){
		// The one-argument form always shows the text in white.
		SetText_LoadingInfo (info, Color.white);
	}

	public void SetText_LoadingInfo(string info, Color color){
		text_loadingInfo.text = info;
		text_loadingInfo.color = color;
	}
	//End

	//Room List
	public void SetText_RoomListInfo(bool active, string info, Color color){
		// The text and colour are set even when the text is hidden, so they are ready when it is
		// shown again.
		text_roomList_info.gameObject.SetActive (active);
		text_roomList_info.text = info;
		text_roomList_info.color = color;
	}

	public void UpdateText_RoomListHeader(int rooms, int players, string region){
		text_roomList_rooms.text = rooms.ToString ();
		text_roomList_players.text = players.ToString ();
		text_roomList_region.text = region;
	}

	public void UpdateText_RoomList_SearchInfoText(string info, Color color){
		text_roomList_searchInfo.text = info;
		text_roomList_searchInfo.color = color;
	}

	public string GetInput_SearchRoom_RoomName(){
		return input_roomList_searchRoomName.text;
	}
	//End

	//Create Room
	public void UpdateText_CreateRoom_RoomName(string roomName){
		input_createRoom_roomName.text = roomName;
	}

	public string GetInput_CreateRoom_RoomName(){
		return input_createRoom_roomName.text;
	}

	public void UpdateText_CreateRoom_Map(string mapName){
		text_createRoom_map.text = mapName;
	}

	public void UpdateImage_CreateRoom_Map(Sprite mapPreview){
		image_createRoom_map.sprite = mapPreview;
	}

	public void UpdateButton_CreateRoom_Map(ButtonType type, bool interactable){
		// Each Update_Button method passes its own pair of buttons to SetButton.
		SetButton (button_createRoom_mapPrevious, button_createRoom_mapNext, type, interactable);
	}

	public void UpdateText_CreateRoom_PlayerLimit(int playerLimit){
		text_createRoom_playerLimit.text = playerLimit.ToString ();
	}

	public void UpdateButton_CreateRoom_PlayerLimit(ButtonType type, bool interactable){
		SetButton (button_createRoom_playerLimitPrevious, button_createRoom_playerLimitNext, type, interactable);
	}

	public void UpdateText_CreateRoom_GameMode(string gameMode){
		text_createRoom_gameMode.text = gameMode;
	}

	public void UpdateButton_CreateRoom_GameMode(ButtonType type, bool interactable){
		SetButton (button_createRoom_gameModePrevious, button_createRoom_gameModeNext, type, interactable);
	}

	public void UpdateText_CreateRoom_KillLimit(string killLimit){
		text_createRoom_killLimit.text = killLimit;
	}

	public void UpdateButton_CreateRoom_KillLimit(ButtonType type, bool interactable){
		SetButton (button_createRoom_killLimitPrevious, button_createRoom_killLimitNext, type, interactable);
	}

	public void UpdateText_CreateRoom_PrivateRoom(string specRoom){
		text_createRoom_privateRoom.text = specRoom;
	}

	public void UpdateButton_CreateRoom_PrivateRoom(ButtonType type, bool interactable){
		SetButton (button_createRoom_privateRoomPrevious, button_createRoom_privateRoomNext, type, interactable);
	}
	//End

	//Weapon Unlock
	public void ActivateSelectedWeaponMenu(int index){
		// An index outside 0 to Length - 1, such as -1, hides every weapon menu.
		for (int i = 0; i < weaponMenus.Length; i++) {
			weaponMenus [i].SetActive (i == index);
		}
	}
	//End

	//Options
	public void UpdateText_Options_Language(string language){
		text_options_language.text = language;
	}

	public void UpdateButton_Options_Language(ButtonType type, bool interactable){
		SetButton (button_options_languagePrevious, button_options_languageNext, type, interactable);
	}

	/// <summary>
	/// Shows the slider position that MainMenu.Change_Options_Quality maps back to this quality.
	/// </summary>
	public void SetSliderValue_Options_Quality(int quality){
		// Quality 0 and any quality not listed map to slider 3, quality 3 to slider 4 and quality
		// 5 to slider 5.
		switch (quality) {
		case 0:
			slider_options_quality.value = 3;
			break;
		case 3:
			slider_options_quality.value = 4;
			break;
		case 5:
			slider_options_quality.value = 5;
			break;
		default:
			slider_options_quality.value = 3;
			break;
		}
	}

	public int GetValue_Options_Quality(){
		// The cast drops any fraction of the slider value.
		return (int)slider_options_quality.value;
	}

	public void SetSliderValue_TouchSpeed(float value){
		slider_options_touchSpeed.value = value;
	}

	public float GetValue_Options_TouchSpeed(){
		return slider_options_touchSpeed.value;
	}

	public void SetSliderValue_MenuMusic(float value){
		slider_options_menuMusic.value = value;
	}

	public float GetValue_Options_MenuMusic(){
		return slider_options_menuMusic.value;
	}
	//End

	void SetButton(Button previous, Button next, ButtonType type, bool interactable){
		// Any value other than Previous changes the Next button.
		if (type == ButtonType.Previous) {
			previous.interactable = interactable;
		} else {
			next.interactable = interactable;
		}
	}
}
