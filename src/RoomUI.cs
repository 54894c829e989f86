/*
 * Drives the in-match heads-up display and mobile controls of a first-person team shooter, as one
 * Unity component that reads and writes shared state on RoomController and the static
 * GameSettings. Each frame, Update polls ControlFreak2 axes into GameSettings movement, look and
 * fire fields, refreshes ammo and scope while the local player lives, and hides the controls once
 * that player is gone. Public Press_ and Click_ methods are UI button callbacks that set
 * GameSettings flags or call RoomController, while many public methods and coroutines are called
 * from outside to show round results, bomb messages, fading text and C4 or defuse progress bars. A
 * tutorial region runs self-restarting highlight coroutines that loop until Tutorial_Manager
 * reports the matching button as pressed. Start must run before the rest, because it caches the
 * RoomController that nearly every other method reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using ControlFreak2;
using Facebook.Unity;

/// <summary>
/// Fields are mostly inspector-assigned scene references, so swapping or reordering child objects
/// in the prefab can break the GetChild(index) lookups used throughout.
/// </summary>
public class RoomUI : MonoBehaviour {

	/// <summary>
	/// State of the one touch that steers the camera, filled by LookAround and cleared by
	/// StopLookAround.
	/// </summary>
	[System.Serializable]
	public class TouchMovements {
		/// <summary>
		/// Touch position when the look began, with y already flipped to top-left origin.
		/// </summary>
		public Vector2 touchOffset;
		public Vector2 currentTouchPos;
		/// <summary>
		/// Id of the touch that owns the look; StopLookAround sets it to -1 when released.
		/// </summary>
		public int touchID;
		/// <summary>
		/// True while a touch owns the look, so a second touch cannot take it over.
		/// </summary>
		public bool isActive;
	}

	/// <summary>
	/// Its pixelRect sizes the full-screen red hit overlay in UpdateUI_HitDetector.
	/// </summary>
	public Canvas mainCanvas;

	public GameObject moveJoystick;
	public GameObject lookPad;
	public WeaponSwipe weaponSwipe;

	/// <summary>
	/// Team colours; only killSayTextColor is read in the shown code, by KilledShowTextCoroutine.
	/// </summary>
	public Color counterColor;
	public Color teroristColor;
	public Color ffaPlayerColor;
	public Color killSayTextColor;

	//hud buttons
	public GameObject fireButton;
	/// <summary>
	/// The button fields below are toggled by ActivateButtons by index and hidden together by
	/// DisableControllers.
	/// </summary>
	public GameObject jumpButton;
	public GameObject crouchButton;
	public GameObject aimButton;
	public GameObject switchWeaponButton;
	public GameObject grenadeButton;
	public GameObject flashButton;
	public GameObject c4Button;
	public GameObject diffuseButton;
	public GameObject cameraButton;
	public GameObject buyMenuButton;
	public GameObject shieldArea;
    public GameObject radarArea;
	public GameObject pauseButton;
	public GameObject chatButton;

	/// <summary>
	/// Pause panel; its visibility and pauseMenuIsOpen change together through SetPauseMenuPanel.
	/// </summary>
	public GameObject pausePanel;
	public Button pausePanelButton_Counter;
	public Button pausePanelButton_Terrorist;
    public Button pausePanelButton_JoinGame;
    public Button pausePanelButton_Spectator;
	public GameObject leavingRoomPanel;

	//exit menu
	public GameObject leaveRoomAttentionPanel;
	public Text leaveRoomAttentionCash;
	/// <summary>
	/// While true, Update refreshes pause button interactivity every frame.
	/// </summary>
	private bool pauseMenuIsOpen = false;


	//tutorial
	public GameObject tutorialPanel;
	/// <summary>
	/// Full-screen image that FadeScreen fades in or out.
	/// </summary>
	public Image tutorialLoadingPanel;
	public Image tutorialLookAroundPanel;
	public Image tutorialMovementPanel;
	public Image tutorialLookAroundTip;
	public Image tutorialMovementTip;
	public Image tutorialWeaponSwipeTip;
	public Image tutorialReloadTip;
	/// <summary>
	/// Indexed by GetTutorialButton; the order of this array must match the switch there, eight
	/// entries from the move joystick to reload.
	/// </summary>
	public Image[] tutorialButtons;
	public Image tutorialIndicatorOn;
	public Image tutorialIndicatorOff;
	public Image tutorialBlackPanel;
	public Text tutorialInfoText;


	//infos
	public Text ammoText;
	public Image weaponImage;
    /// <summary>
    /// The initializer only sizes the array; Unity replaces it with whatever the inspector
    /// serialized.
    /// </summary>
    public Image[] crosshairSet = new Image[8];

	public Image redScreen;
	public Image roundPanel;
	public Image roundBombIcon;
	/// <summary>
	/// Progress bar fill shared by C4 planting and defusing, so only one of the two can be shown at
	/// a time.
	/// </summary>
	public Image BombI;
	public Image BombBorderI;

	public GameObject roundScoresPanel;
	public Text roundTimeText;
	public Text roundCounterScoreText;
	public Text roundTerorScoreText;
	public Text respawnTimeText;
	public Text HPText;
	public Text cashText;
	public Text addMoreCashText;
	public Text killedShowText;
	public Text ffaWinText;
	/// <summary>
	/// Scope overlay that CheckSniperScope shows or hides.
	/// </summary>
	public Image sniperScope;
	public Image winImage;
	public Sprite CounterWinSprite;
	public Sprite TeroristWinSprite;
    public Sprite fireIcon;
    public Sprite knifeIcon;

	public GameObject crosshairRoot;
	public GameObject hitDetectorSet;
	public GameObject teamChangedText;
	public GameObject bombHaveText;
	public GameObject bombPlantedText;
	public GameObject bombDiffusedText;

    /// <summary>
    /// Holds the last scope sprite seen, so CheckSniperScope only acts when
    /// GameSettings.currentScopeTexture changes.
    /// </summary>
    public Sprite scopeTextureTmp;
	private float scopeTextureRatio;

	//kill/win reward panel
	public GameObject rewardPanel;
	/// <summary>
	/// Two variants of the reward panel; SetRewardInfoWithKillCash and SetRewardInfoWithoutKillCash
	/// each show one and hide the other.
	/// </summary>
	public GameObject rewardPanelWithKillCash;
	public GameObject rewardPanelWithoutKillCash;
	public Text teamRewardCashText;
	public Text killRewardCashText;
	public Text killCountInfoText;
	public Text totalRewardText;
	public Text totalRewardTextNoKillCash;

    //UnityAds NativeAd
	public GameObject panel_NativeAd_RespawnScreen;

	/// <summary>
	/// Buttons on the respawn screen, driven from outside through the SetFreeDollar and SetSpawn
	/// methods at the end.
	/// </summary>
	public Button freeDollarButton;
	public Button SpawnButton;
	public Sprite spawnButtonDeactive;
    public Sprite spawnButtonHighlighted;

	/// <summary>
	/// Set by UpdateUI_HitDetector so Reset_HitDetector clears the hit overlay only once after hits
	/// stop.
	/// </summary>
	private bool previousHitDetector = false;

	//default mobile controller settings
	private float swipeTime = 0;
	private float keepRotatingTime = 0;
	private float previousTouchDirX;
    private int defuseSoundPlayed = 0;
    /// <summary>
    /// Planting progress from 0 upward, advanced by UpdateUI_C4_BombI and reset to 0 by
    /// Reset_BombI_C4.
    /// </summary>
    [HideInInspector]
    public float C4Create = 0.0f;
    /// <summary>
    /// Defuse progress, advanced by UpdateUI_Diffuse_BombI and reset by Reset_BombI_Defuse.
    /// </summary>
    [HideInInspector]
    public float DefuseCreate = 0.0f;

	/// <summary>
	/// Cached in Start; other scripts calling public methods before Start has run would find it
	/// unset.
	/// </summary>
	private RoomController rc;

	/// <summary>
	/// Text handed from UpdateText_KilledShow to the coroutine it starts.
	/// </summary>
	private string tmpKilledShowText;
	private bool showingKillText;
	private Coroutine killTextCoroutine;

	/// <summary>
	/// Tracks the two-step leave confirmation; Click_PauseButton clears it so reopening the pause
	/// menu asks again.
	/// </summary>
	private bool isLeaveRoomAttentionPanelOpen;

	/// <summary>
	/// Screen-space start of the look touch, y measured from the top.
	/// </summary>
	private Vector2 initialTouchPos = Vector3.zero;
	private TouchMovements fpsLookTouch = new TouchMovements ();

	/// <summary>
	/// Caches RoomController and sets up the cash display and tutorial panel according to mode and
	/// room type.
	/// </summary>
	void Start(){
		rc = RoomController.Instance;
		// Weapon mode shows an infinity sign instead of cash and turns off showCashText, which
		// blocks UpdateText_TotalCash and UpdateText_Cash afterwards.
		if (GameSettings.currentGameMode.isWeaponMode) {
			cashText.text = " ∞ ";
			showCashText = false;
		}

		// Outside the tutorial room the whole tutorial panel is destroyed, so tutorial image
		// fields must not be used there.
		if (!rc.IsTutorialRoom) {
			Destroy (tutorialPanel.gameObject);
		} else {
			tutorialPanel.SetActive (true);
		}
	}

	//UI text variables
    private bool showCashText = true;
    /// <summary>
    /// Cleared by other scripts to stop both the on-screen and the axis-driven fire input from
    /// setting mobileFiring.
    /// </summary>
    [HideInInspector]
    public bool isFireButtonActive = true;

    /// <summary>
    /// Per-frame driver: HUD refresh depends on whether the local player exists and lives, then
    /// input is polled on every frame regardless.
    /// </summary>
    void Update () {

		//ammo panel update
		if (rc.ourPlayer != null && !rc.ourPlayer.playerKilled) {
			CheckSniperScope ();
			// The ammo label is only rebuilt while firing or reloading, when the counts can
			// change, rather than every frame.
			if (GameSettings.mobileFiring || GameSettings.mobileReloading) {
				UpdateText_Ammo ();
			}
		} else {
			// Runs once after death or while no player exists: hides the controls and stops
			// firing, then isControllersDisabled keeps it from repeating each frame.
			if (!isControllersDisabled) {
				DisableControllers ();
				GameSettings.mobileFiring = false;
				isControllersDisabled = true;
			}
		}

		// Pause button states are polled because team availability can change while the menu is
		// open.
		if (pauseMenuIsOpen) {
			UpdatePauseMenuButtons ();
		}

		// Movement, look and fire are copied to GameSettings each frame, where the player scripts
		// pick them up.
		HandlePlayerMovement ();
		HandleCameraRotation ();
        HandleFireButton();
	}

    /// <summary>
    /// Joystick axes, each in the range ControlFreak2 reports, become the x and y of
    /// GameSettings.moveDirection.
    /// </summary>
    private void HandlePlayerMovement()
    {
        GameSettings.moveDirection.x = CF2Input.GetAxis("Horizontal");
        GameSettings.moveDirection.y = CF2Input.GetAxis("Vertical");
    }

    /// <summary>
    /// Look pad axes become GameSettings.lookDirection.
    /// </summary>
    private void HandleCameraRotation()
    {
        GameSettings.lookDirection.x = CF2Input.GetAxis("Mouse X");
        GameSettings.lookDirection.y = CF2Input.GetAxis("Mouse Y");
    }

    /// <summary>
    /// Maps the Fire1 axis to firing flags; it needs a spawned player because it reads the selected
    /// weapon.
    /// </summary>
    private void HandleFireButton()
    {
        if (isFireButtonActive && rc.ourPlayer != null)
        {
            // Only an axis value of exactly 1 counts as pressed; anything else, including partial
            // values, releases firing.
            if (CF2Input.GetAxis("Fire1") == 1)
            {
                // C4 is excluded here because planting starts mobileFiring through Press_C4Button
                // instead.
                if (rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.fireType != PlayerWeapons.FireType.C4)
                {
                    GameSettings.mobileFiring = true;
                }
                // selectedGrenade of 1 and selectedFlash of 2 mark that a grenade or flash is
                // held; the throw flag is only set when the matching fire type is equipped.
                if (rc.ourPlayer.playerWeapons.selectedGrenade == 1 && rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.fireType == PlayerWeapons.FireType.GRENADE_LAUNCHER)
                {
                    GameSettings.grenadeShoot = true;
                }
                else if (rc.ourPlayer.playerWeapons.selectedFlash == 2 && rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.fireType == PlayerWeapons.FireType.FlashBang)
                {
                    GameSettings.flashShoot = true;
                }
            }
            else
            {
                GameSettings.mobileFiring = false;
            }
        }
    }

    //update fps panel elements
    public void UpdateText_HP(string text){
		// Shows the text exactly as given; formatting is up to the caller.
		HPText.text = text;
	}

	/// <summary>
	/// Does nothing in weapon mode, where Start has put the infinity sign in place.
	/// </summary>
	public void UpdateText_TotalCash(){
		if (showCashText) {
			cashText.text = RoomController.Instance.totalCash.ToString ();
		}
	}

	/// <summary>
	/// Builds clip / reserve, for example 12 in the clip and 36 in reserve gives "12 / 36"; weapons
	/// without ammo get an empty label.
	/// </summary>
	public void UpdateText_Ammo(){
		if (ShowAmmoText ()) {
			ammoText.text = rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.bulletsPerClip.ToString () + " / " + rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.reserveBullets.ToString ();

		} else {
			ammoText.text = string.Empty;
		}
	}

	//check weapon type for update ammo text
	bool ShowAmmoText(){
		// False when no weapon is selected, and for grenade, flash, special and C4 weapon types,
		// which have no clip to show.
		if (rc.ourPlayer.playerWeapons.currentSelectedWeapon == null) {
			return false;
		} else {
			if (rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponType == FPSWeapon.WeaponType.Grenade || rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponType == FPSWeapon.WeaponType.Flash ||
				rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponType == FPSWeapon.WeaponType.Special || rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponType == FPSWeapon.WeaponType.C4) {
				return false;
			} else {
				return true;
			}
		}
	}

	//update weapon image
	public void UpdateImage_SwipeWeapon(){
		// Refreshes the weapon image and the fire button icon after a switch; with no weapon the
		// image is just hidden.
		if (rc.ourPlayer.playerWeapons.currentSelectedWeapon != null) {
			weaponImage.enabled = true;
			weaponImage.sprite = rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponImage;

            // Knife weapons swap the fire button to the knife icon, every other fire type gets the
            // fire icon back.
            if (rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.fireType == PlayerWeapons.FireType.Knife)
            {
                ChangeFireButtonSpriteToKnife(true);
            }
            else
            {
                ChangeFireButtonSpriteToKnife(false);
            }
		} else {
			weaponImage.enabled = false;
		}
	}

	//update round winner panel
	public void UpdateImage_WinScreen(int gameStatus){
		// gameStatus 0 starts a round, 1 and 2 show the counter or terrorist win sprite, 3 a draw
		// and 4 the free-for-all winner; any other value changes nothing.
		if (gameStatus == 0) {
            //Game started
			winImage.gameObject.SetActive(false);
			ffaWinText.gameObject.SetActive(false);

			// Starting a round also closes the scoreboard and reward panel left from the previous
			// round end.
			rc.sb.Close_ScoreboardPanel ();

			SetRewardPanel (false);
			roundScoresPanel.SetActive (true);

        } else if (gameStatus == 1) {
            // Every end state hides the live round scores and, outside the tutorial room, opens
            // the round end scoreboard and reward panel.
            winImage.sprite = CounterWinSprite;
			winImage.gameObject.SetActive(true);
            roundScoresPanel.SetActive(false);
            if (!rc.IsTutorialRoom)
            {
                rc.sb.ShowRoundEndScoreboardAndRewardPanel();
            }
        } else if (gameStatus == 2) {
            winImage.sprite = TeroristWinSprite;
			winImage.gameObject.SetActive(true);
            roundScoresPanel.SetActive(false);
            if (!rc.IsTutorialRoom)
            {
                rc.sb.ShowRoundEndScoreboardAndRewardPanel();
            }
        } else if (gameStatus == 3) {
            // Draw and free-for-all results use text instead of a sprite, so the sprite is cleared
            // and hidden.
            winImage.sprite = null;
			winImage.gameObject.SetActive(false);
			ffaWinText.text = LocalizationStrings.Instance.Draw;
			ffaWinText.gameObject.SetActive(true);
            roundScoresPanel.SetActive(false);
            if (!rc.IsTutorialRoom)
            {
                rc.sb.ShowRoundEndScoreboardAndRewardPanel();
            }
        } else if (gameStatus == 4) {
            winImage.sprite = null;
			winImage.gameObject.SetActive(false);
			// With no winningPlayer the no-winner string is shown; otherwise the nickname, the
			// localized "won" word and two blank lines.
			ffaWinText.text = rc.winningPlayer == null ? LocalizationStrings.Instance.NoWinningPlayer : rc.winningPlayer.NickName + " " + LocalizationStrings.Instance.Won + "\n\n";
			ffaWinText.gameObject.SetActive (true);
            roundScoresPanel.SetActive(false);
            if (!rc.IsTutorialRoom)
            {
                rc.sb.ShowRoundEndScoreboardAndRewardPanel();
            }

        }
	}

	//update round time texts
	public void UpdateText_RoundTime(string text){
		roundTimeText.text = text;
	}

	//button panel activation
	public void ActivateButtons(int buttonNo, bool activate){
		// Index 11 toggles the move joystick and look pad together; numbers outside 0 to 12 are
		// ignored.
		switch (buttonNo) {
		case 0: fireButton.SetActive (activate); break;
		case 1: jumpButton.SetActive(activate); break;
		case 2: crouchButton.SetActive(activate); break;
		case 3: aimButton.SetActive(activate); break;
		case 4: switchWeaponButton.SetActive(activate); break;
		case 5: grenadeButton.SetActive(activate); break;
		case 6: flashButton.SetActive(activate); break;
		case 7: c4Button.SetActive(activate); break;
		case 8: diffuseButton.SetActive(activate); break;
		case 9: cameraButton.SetActive(activate); break;
		case 10: buyMenuButton.SetActive(activate); break;
		case 11: moveJoystick.SetActive(activate); lookPad.SetActive(activate); break;
		case 12: radarArea.SetActive(activate); break;
		}
	}

	//C4 color update
	public IEnumerator UpdateUI_C4_ColorLoop(){

		// Flashes the C4 button icon green for 0.2 s, then white for 0.2 s, and only then clears
		// rc.colorC4.
		c4Button.transform.GetChild (0).gameObject.GetComponent<Image> ().color = Color.green;
		yield return new WaitForSeconds (0.2f);
		c4Button.transform.GetChild(0).gameObject.GetComponent<Image> ().color = Color.white;
		yield return new WaitForSeconds (0.2f);
		// Clearing the flag after the full 0.4 s cycle lets RoomController know the flash has
		// ended.
		rc.colorC4 = false;
	}

	/// <summary>
	/// Same 0.4 s green and white flash for the defuse button, ending by clearing rc.colorDiffuse.
	/// </summary>
	public IEnumerator UpdateUI_Diffuse_ColorLoop(){
		
		diffuseButton.transform.GetChild (0).gameObject.GetComponent<Image> ().color = Color.green;
		yield return new WaitForSeconds (0.2f);
		diffuseButton.transform.GetChild (0).gameObject.GetComponent<Image> ().color = Color.white;
		yield return new WaitForSeconds (0.2f);
		rc.colorDiffuse = false;
	}

	//C4 progress update
	public void UpdateUI_C4_BombI(){
		// Call once per frame while planting; each call advances the bar by that frame's share of
		// a five-second fill.
		BombI.gameObject.SetActive (true);
		BombBorderI.gameObject.SetActive (true);
		// Dividing deltaTime by 5 makes C4Create reach 1 after about five seconds of held
		// planting.
		C4Create += Time.deltaTime / 5.0f;
		// Bar width scales to a full 282.5 at progress 1, for example progress 0.5 gives 141.25
		// wide and 7.5 high.
		BombI.rectTransform.sizeDelta = new Vector2 (C4Create * 282.5f, 7.5f);
		// Completion is checked at just over 0.99, about 4.95 s, and hands off to the player
		// through C4Fire and mobileFiringC4 while ending the planting UI.
		if (C4Create > 0.99f) {
			GameSettings.C4Fire = true;
			GameSettings.mobileFiringC4 = true;
			GameSettings.C4CreateUI = false;
			GameSettings.C4idle = false;
			GameSettings.mobileJumping = true;
			BombI.gameObject.SetActive (false);
			BombBorderI.gameObject.SetActive (false);
		}
	}

	//Defuse progress update
	public void UpdateUI_Diffuse_BombI(){
		// Per-frame defuse progress, same bar as planting but filling over eight seconds.
		BombI.gameObject.SetActive (true);
		BombBorderI.gameObject.SetActive (true);
		// deltaTime / 8 reaches 0.99 after roughly 7.9 seconds of held defusing.
		DefuseCreate += Time.deltaTime / 8.0f;

		BombI.rectTransform.sizeDelta = new Vector2 (DefuseCreate * 282.5f, 7.5f);
		// On completion the real player defuses, or in the tutorial room the Tutorial_C4 scene
		// object does; then rc.DiffuseCreateUI is cleared so the per-frame calls stop.
		if (DefuseCreate > 0.99f) {
            if (!rc.IsTutorialRoom)
            {
                rc.ourPlayer.DiffuseC4();
            }
            else
            {
                FindObjectOfType<Tutorial_C4>().DiffuseC4();
            }
			rc.DiffuseCreateUI = false;
			BombI.gameObject.SetActive (false);
			BombBorderI.gameObject.SetActive (false);
		}
	}

	//update round panel CT/T scores
	public void UpdateUI_RoundPanel(int teamAscore, int teamBscore){
		// Team A is written to the counter score and team B to the terrorist score.
		roundCounterScoreText.text = teamAscore.ToString ();
		roundTerorScoreText.text = teamBscore.ToString ();
	}

	//updates hit ditecting feautre
	public void UpdateUI_HitDetector(){
        // Resizes the red overlay to the canvas pixels each call so it covers the screen at any
        // resolution.
        redScreen.rectTransform.sizeDelta = new Vector3(this.mainCanvas.pixelRect.width, this.mainCanvas.pixelRect.height, 0);
        // Red alpha is redScreenFade divided by 7, for example 3.5 gives 0.5.
        redScreen.color = new Color (1, 0, 0, (rc.redScreenFade / 7));

		// Children 0 to 3 of hitDetectorSet are the top, bottom, left and right indicators, each
		// faded by its own rc value.
		hitDetectorSet.transform.GetChild (0).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, rc.hitTopFade);
		hitDetectorSet.transform.GetChild (1).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, rc.hitBottomFade);
		hitDetectorSet.transform.GetChild (2).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, rc.hitLeftFade);
		hitDetectorSet.transform.GetChild (3).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, rc.hitRightFade);

		// Marks that the overlay has been drawn, so the next Reset_HitDetector has work to do.
		previousHitDetector = true;
	}

	/// <summary>
	/// Clears the overlay and all four indicators to transparent, but only once after
	/// UpdateUI_HitDetector has run.
	/// </summary>
	public void Reset_HitDetector(){
		if(previousHitDetector){
			previousHitDetector = false;
			redScreen.color = new Color (1, 1, 1, 0);
			hitDetectorSet.transform.GetChild (0).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, 0);;
			hitDetectorSet.transform.GetChild (1).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, 0);;
			hitDetectorSet.transform.GetChild (2).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, 0);;
			hitDetectorSet.transform.GetChild (3).gameObject.GetComponent<Image> ().color = new Color (1, 1, 1, 0);;
		}
	}

	//update cash
	public IEnumerator UpdateText_Cash(string cashText, float fadeTime){
		// In weapon mode no cash popup is shown at all.
		if (!showCashText) { yield break; }
		addMoreCashText.text = cashText;
		// The popup starts opaque and loses one alpha unit per second, so it fades over about one
		// second.
		float alphaColor = 1;
		while (alphaColor >= 0) {
			addMoreCashText.color = new Color (addMoreCashText.color.r, addMoreCashText.color.g, addMoreCashText.color.b, alphaColor);
			yield return null;
			alphaColor = alphaColor - (Time.deltaTime);
		}
		addMoreCashText.text = string.Empty;
		yield return null;
	}

	//update killed text
	public void UpdateText_KilledShow(string text){
		// A new kill message stops the running one first, so the new text restarts the timer
		// instead of being cleared early by the old coroutine.
		if (showingKillText && killTextCoroutine != null) {
			StopCoroutine (killTextCoroutine);
		}
		tmpKilledShowText = text;
		killTextCoroutine = StartCoroutine (KilledShowTextCoroutine());
	}

	private IEnumerator KilledShowTextCoroutine(){
		showingKillText = true;
		killedShowText.color = killSayTextColor;
		killedShowText.text = tmpKilledShowText;
		killedShowText.gameObject.SetActive (true);
		// Starting at 3 and falling one unit per second keeps the message up about three seconds,
		// fully opaque until the value drops below 1.
		float alphaColor = 3;
		while (alphaColor >= 0) {
			killedShowText.color = new Color (killedShowText.color.r, killedShowText.color.g, killedShowText.color.b, alphaColor);
			yield return null;
			alphaColor = alphaColor - (Time.deltaTime);
		}
		// Clearing showingKillText at the end tells UpdateText_KilledShow no coroutine needs
		// stopping.
		killedShowText.text = string.Empty;
		killedShowText.gameObject.SetActive (false);
		showingKillText = false;
		yield return null;
	}

	//team changed
	public IEnumerator UpdateText_TeamChanged(float showTime){
		// showTime counts down in seconds; the text and activation are reapplied every frame until
		// it goes below 0.
		float alphaColor = showTime;
		while (alphaColor >= 0) {
			teamChangedText.GetComponentInChildren<Text>().text = LocalizationStrings.Instance.TeamsChangedLocation;
			teamChangedText.gameObject.SetActive (true);
			yield return null;
			alphaColor = alphaColor - Time.deltaTime;
		}
		teamChangedText.GetComponentInChildren<Text>().text = string.Empty;
		teamChangedText.gameObject.SetActive (false);
	}

	//have bomb text
	public IEnumerator UpdateText_HaveBomb(float showTime){
		// Only runs while ShowMessageBombMe is set and clears it at the end, so each setting of
		// the flag shows the message once.
		if(GameSettings.ShowMessageBombMe){
			float alphaColor = showTime;
			while (alphaColor >= 0) {
				bombHaveText.GetComponentInChildren<Text>().text = LocalizationStrings.Instance.YouHaveABomb;
				bombHaveText.gameObject.SetActive (true);
				// The three bomb messages share screen space, so each one hides the other two
				// every frame it is shown.
				bombDiffusedText.gameObject.SetActive (false);
				bombPlantedText.gameObject.SetActive (false);
				yield return null;
				alphaColor = alphaColor - Time.deltaTime;
			}
			bombHaveText.GetComponentInChildren<Text>().text = string.Empty;
			bombHaveText.gameObject.SetActive (false);
			GameSettings.ShowMessageBombMe = false;
			yield return null;
		}
	}

	//bomb diffused
	public IEnumerator UpdateText_Defused(float showTime){
        // defuseSoundPlayed makes the sound play and the defuse button hide only once while the
        // message shows. It is reset to 0 after the message ends.
        if(defuseSoundPlayed == 0){
			SoundManager.Instance.PlayDefuseSound ();
            defuseSoundPlayed = 1;
            diffuseButton.SetActive(false);
        }
      
		// Counts down showTime seconds while the defused message is on screen.
		float alphaColor = showTime;
		while (alphaColor >= 0) {
			bombDiffusedText.GetComponentInChildren<Text>().text = LocalizationStrings.Instance.BombDefused;
			bombDiffusedText.gameObject.SetActive (true);
			bombHaveText.gameObject.SetActive (false);
			bombPlantedText.gameObject.SetActive (false);
			yield return null;
			alphaColor = alphaColor - Time.deltaTime;
		}
		bombDiffusedText.GetComponentInChildren<Text>().text = string.Empty;
		bombDiffusedText.gameObject.SetActive (false);
        defuseSoundPlayed = 0;
        // Clearing GameSettings.Diffuse after the message marks the defuse as handled.
        GameSettings.Diffuse = false;
		yield return null;
	}

	//bomb planted
	public IEnumerator UpdateText_BombPlanted(float showTime){
		// Shows the planted message for showTime seconds, hiding the have-bomb and defused
		// messages meanwhile.
		float alphaColor = showTime;
		while (alphaColor >= 0) {
			bombPlantedText.GetComponentInChildren<Text>().text = LocalizationStrings.Instance.BombPlanted;
			bombPlantedText.gameObject.SetActive (true);
			bombDiffusedText.gameObject.SetActive (false);
			bombHaveText.gameObject.SetActive (false);
			yield return null;
			alphaColor = alphaColor - Time.deltaTime;
		}
		bombPlantedText.GetComponentInChildren<Text>().text = string.Empty;
		bombPlantedText.gameObject.SetActive (false);
		yield return null;
	}

	//reset UI texts
	public void Reset_UITexts(){
		// Clears and hides all four centre messages at once; coroutines still running would show
		// their message again on their next frame.
		teamChangedText.GetComponentInChildren<Text>().text = string.Empty;
		teamChangedText.gameObject.SetActive (false);

		bombHaveText.GetComponentInChildren<Text>().text = string.Empty;
		bombHaveText.gameObject.SetActive (false);

		bombDiffusedText.GetComponentInChildren<Text>().text = string.Empty;
		bombDiffusedText.gameObject.SetActive (false);

		bombPlantedText.GetComponentInChildren<Text>().text = string.Empty;
		bombPlantedText.gameObject.SetActive (false);
	}

	//C4 icon

	public void UpdateImage_Time_BombIcon(bool toBombIcon){
		// true replaces the round timer with the bomb icon, false brings the timer back.
		if (toBombIcon) {
			roundTimeText.gameObject.SetActive (false);
			roundBombIcon.gameObject.SetActive (true);
		} else {
			roundBombIcon.gameObject.SetActive (false);
			roundTimeText.gameObject.SetActive (true);
		}
	}

	public void UpdateImage_BombIconColor(Color color){
		roundBombIcon.color = color;
	}

	//Shield Timer

	public void UpdateText_ShieldTimer(string text){
		// An empty string hides the shield area; any other text is shown in it.
		if (text != string.Empty) {
			shieldArea.GetComponentInChildren<Text>().text = text;
			shieldArea.SetActive(true);
		} else {
			shieldArea.GetComponentInChildren<Text>().text = string.Empty;
			shieldArea.SetActive(false);
		}
	}

	//respawn time
	public void UpdateText_RespawnTime(int time){
		// A positive time replaces the round timer with the respawn countdown; 0 or less hides the
		// countdown and shows the timer again.
		if (time > 0) {
			roundTimeText.gameObject.SetActive (false);
			respawnTimeText.text = time.ToString ();
			respawnTimeText.gameObject.SetActive (true);
		} else {
			respawnTimeText.text = string.Empty;
			respawnTimeText.gameObject.SetActive (false);
			roundTimeText.gameObject.SetActive (true);
		}
	}

	//check sniper weapon zoom texture
	private void CheckSniperScope(){
		// Acts only when the scope sprite in GameSettings has changed since the last check.
		if (scopeTextureTmp != GameSettings.currentScopeTexture) {
			scopeTextureTmp = GameSettings.currentScopeTexture;

			// The overlay needs a sprite and a weapon whose aimFOV is not exactly 35; in every
			// other case it is hidden.
			if (scopeTextureTmp != null && rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.aimFOV != 35) {
				sniperScope.sprite = scopeTextureTmp;
				
				sniperScope.gameObject.SetActive(true);
			} else {
				sniperScope.gameObject.SetActive(false);
			}
		}
	}

    //controlling controllers on mobile UI
    [HideInInspector]
	public bool isControllersDisabled;
	/// <summary>
	/// Hides movement, combat and bomb controls, the scope, progress bar, crosshair and radar;
	/// camera, buy, pause and chat buttons are left as they are.
	/// </summary>
	public void DisableControllers(){
		jumpButton.SetActive (false);
		switchWeaponButton.SetActive (false);
		crouchButton.SetActive (false);
		c4Button.SetActive (false);
		diffuseButton.SetActive (false);
		aimButton.SetActive (false);
		fireButton.SetActive (false);
		grenadeButton.SetActive (false);
		flashButton.SetActive (false);
		sniperScope.gameObject.SetActive (false);
		BombI.gameObject.SetActive (false);
		BombBorderI.gameObject.SetActive (false);
		moveJoystick.SetActive (false);
		lookPad.SetActive (false);
		crosshairRoot.SetActive (false);  
        radarArea.SetActive(false);
	}

	//look around method of mobile screen
	void LookAround(Vector2 touchPos, int touchID){

		// Only touches with x above 250 pixels can start looking, keeping the left side of the
		// screen for the joystick.
		if (touchPos.x > 250) {

			if (!fpsLookTouch.isActive) {
				// Unity touch y grows upward, so it is flipped to measure from the top of the
				// screen.
				initialTouchPos = new Vector2 (touchPos.x, Screen.height - touchPos.y);
				swipeTime = 0;
				fpsLookTouch.isActive = true;
				fpsLookTouch.touchID = touchID;
				fpsLookTouch.touchOffset = initialTouchPos;
				fpsLookTouch.currentTouchPos = initialTouchPos;


				// In the tutorial, the first look while the look-around panel is up reports
				// LookedAround to the tutorial manager.
				if (rc.IsTutorialRoom && !Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.LookAround) &&
					tutorialLookAroundPanel.gameObject.activeSelf) {
					Tutorial_Manager.Instance.TriggerControl (Tutorial_Manager.Triggers.LookedAround);
				}
			}
		} 
	}

	/// <summary>
	/// Releases the look only when the lifted touch is the one that owns it; other touches are
	/// ignored.
	/// </summary>
	void StopLookAround(int touchID){
		if (fpsLookTouch.isActive && fpsLookTouch.touchID == touchID) {
			fpsLookTouch.isActive = false;
			fpsLookTouch.touchOffset = Vector2.zero;
			fpsLookTouch.touchID = -1;
		}
	}

	//trigger fire button for mobile
	public void Press_FireButton(bool pointerDown){
        // pointerDown starts firing except with C4 selected; pointer up always stops it, as long
        // as the fire button is enabled.
        if (isFireButtonActive)
        {
            if (pointerDown)
            {
                // Assumes a spawned player with a selected weapon, since it reads the weapon
                // settings without checks.
                if (rc.ourPlayer.playerWeapons.currentSelectedWeapon.wSettings.fireType != PlayerWeapons.FireType.C4)
                {
                    GameSettings.mobileFiring = true;
                }
            }
            else
            {
                GameSettings.mobileFiring = false;
            }
        }
    }

	//trigger reload button for mobile
	public void Press_ReloadButton(){
		// The flag is picked up elsewhere to perform the reload.
		GameSettings.mobileReloading = true;

		// In the tutorial, reload only counts once the pistol kill step is done; then the dimming
		// panel is removed.
		if (GameSettings.tutorial && !Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.Reload) && Tutorial_Manager.Instance.killedWithPistol) {
			Tutorial_Manager.Instance.TriggerControl (Tutorial_Manager.Triggers.WeaponReloaded);
			tutorialBlackPanel.gameObject.SetActive (false);
		}
	}

	//trigger aim button for mobile
	public void Press_AimButton(){
		GameSettings.mobileAiming = true;
	}

	//trigger jump button for mobile
	public void Press_JumpButton(){
		GameSettings.mobileJumping = true;
	}

	//trigger crouch button for mobile
	public void Press_CrounchButton(){
		GameSettings.mobileCrounch = true;
	}

	//trigger c4 button for mobile
	public void Press_C4Button(bool pointerDown){
		// Pointer down may start planting or arm the bomb; pointer up always resets the planting
		// bar.
		if(pointerDown){
			if(rc.ourPlayer != null){
				// Allowed for the bomb carrier named in GameSettings.C4Who, on team 2, in defuse
				// mode, alive, before time runs out and while no bomb is active.
				if(rc.ourPlayer.MeName == GameSettings.C4Who && rc.ourPlayer.playerTeam == 2 && !GameSettings.C4on && rc.currentGameMode.gameMode == _GameMode.DEFUSE && !rc.ourPlayer.playerKilled && !GameSettings.TimeOff) {
					// rc.C4Tag set starts the planting bar, crouches and holds fire; otherwise,
					// unless the have-bomb message is showing, only GameSettings.AB is raised.
					if (rc.C4Tag){
						GameSettings.C4CreateUI = true;
						GameSettings.C4idle = false;
						GameSettings.mobileFiring = true;
						GameSettings.mobileCrounch = true;
					} else if(!rc.C4Tag && !GameSettings.ShowMessageBombMe){
						GameSettings.AB = true;
					}
					if(!rc.C4Tag){
						GameSettings.C4idle = false;
					}
					// Every accepted press also switches the player to the C4 weapon.
					rc.ourPlayer.playerWeapons.SwitchWeaponC4 ();
				} else if(rc.C4XTag && rc.ourPlayer.playerTeam == 2 && !GameSettings.C4on && rc.currentGameMode.gameMode == _GameMode.DEFUSE && !rc.ourPlayer.playerKilled && !GameSettings.TimeOff) {
					if (rc.C4Tag){
						// Unlike the carrier branch, this one also turns off AnimOn while
						// planting.
						GameSettings.AnimOn = false;
						GameSettings.C4CreateUI = true;
						GameSettings.C4idle = false;
						GameSettings.mobileFiring = true;
						GameSettings.mobileCrounch = true;
					} else if(!rc.C4Tag && !GameSettings.ShowMessageBombMe){
						GameSettings.AB = true;
					}
					if(!rc.C4Tag){
						GameSettings.C4idle = false;
					}
					rc.ourPlayer.playerWeapons.SwitchWeaponC4 ();
				}
			}
		} else {
			Reset_BombI_C4 ();
		}
	}

	//reset C4 progress bar
	public void Reset_BombI_C4(){
		// Returns planting progress to 0 and shrinks the bar to its 4-wide starting size.
		C4Create = 0;
		BombI.rectTransform.sizeDelta = new Vector2 (4f, 7.5f);
		BombI.gameObject.SetActive (false);
		BombBorderI.gameObject.SetActive (false);
		// When rc.C4Tag is set, firing stops and the idle state and animation return; crouch stays
		// on.
		if (rc.C4Tag){
			GameSettings.C4idle = true;
			GameSettings.C4CreateUI = false;
			GameSettings.mobileFiring = false;
			GameSettings.mobileCrounch = true;
			GameSettings.AnimOn = true;
		}
	}

    //trigger defuse button for mobile
    public void Press_DiffuseButton (bool pointerDown)
    {
		// Outside the tutorial, defusing needs a live team 1 player, an active bomb, rc.DiffuseTag
		// and defuse mode.
		if (!rc.IsTutorialRoom) {
			if (pointerDown) {
				// Setting rc.DiffuseCreateUI lets UpdateUI_Diffuse_BombI be driven each frame
				// until done or reset.
				if (rc.ourPlayer != null && rc.ourPlayer.playerTeam == 1 && GameSettings.C4on && rc.DiffuseTag && rc.currentGameMode.gameMode == _GameMode.DEFUSE && !rc.ourPlayer.playerKilled && rc.DiffuseTag) {
					rc.DiffuseCreateUI = true;
					GameSettings.mobileCrounch = true;
				}
			} else {
				Reset_BombI_Defuse ();
			}
		} else {
			// In the tutorial the scene's Tutorial_C4 object runs the bar, and the first press is
			// recorded for the tutorial manager.
			if (pointerDown) {
				FindObjectOfType<Tutorial_C4> ().startBombI = true;
				if (!Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.Defuse)) {
					Tutorial_Manager.Instance.SetButtonPressedTrue (Tutorial_Manager.ButtonType.Defuse);
				}
			}
			else{
				FindObjectOfType<Tutorial_C4> ().Reset_Diffuse_BombI ();
			}
		}
    }

    //reset defuse progress bar
    public void Reset_BombI_Defuse(){
		// Returns defuse progress to 0 and shrinks the bar back to its starting size.
		DefuseCreate = 0;
		BombI.rectTransform.sizeDelta = new Vector2 (4f, 7.5f);
		BombI.gameObject.SetActive (false);
		BombBorderI.gameObject.SetActive (false);
		// Only with rc.DiffuseTag set does it also end the defuse UI state.
		if (rc.DiffuseTag) {
			rc.DiffuseCreateUI = false;
			GameSettings.mobileCrounch = true;
		}
	}

	//trigger switch weapon button for mobile
	public void Press_NextWeaponButton(){
		// The index is only increased here; which weapon it selects is resolved elsewhere.
		GameSettings.switchWeaponIndex++;

		// Exactly one of the grenade and flash buttons stays visible; flash wins when both are
		// held, since its check runs second.
		if (rc.ourPlayer.playerWeapons.selectedGrenade == 1) {
			grenadeButton.SetActive(true);
			flashButton.SetActive(false);
		}
		if (rc.ourPlayer.playerWeapons.selectedFlash == 2) {
			flashButton.SetActive(true);
			grenadeButton.SetActive(false);
		}

		if (GameSettings.tutorial && !Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.WeaponSwipe)) {
			Tutorial_Manager.Instance.TriggerControl (Tutorial_Manager.Triggers.WeaponSwiped);
			tutorialBlackPanel.gameObject.SetActive (false);
		}
	}

	public void Press_PreviousWeaponButton(){
		// Steps back while above 1; from 1 or lower it wraps to 3 when selectedPrimary is above 1,
		// otherwise to 2, for example index 1 and primary 2 gives 3.
		if (GameSettings.switchWeaponIndex > 1) {
			GameSettings.switchWeaponIndex--;
		} else {
			if (rc.ourPlayer.playerWeapons.selectedPrimary > 1) {
				GameSettings.switchWeaponIndex = 3;
			} else {
				GameSettings.switchWeaponIndex = 2;
			}
		}

		if (rc.ourPlayer.playerWeapons.selectedGrenade == 1) {
			grenadeButton.SetActive(true);
			flashButton.SetActive(false);
		}
		if (rc.ourPlayer.playerWeapons.selectedFlash == 2) {
			flashButton.SetActive(true);
			grenadeButton.SetActive(false);
		}

		if (GameSettings.tutorial && !Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.WeaponSwipe)) {
			Tutorial_Manager.Instance.TriggerControl (Tutorial_Manager.Triggers.WeaponSwiped);
			tutorialBlackPanel.gameObject.SetActive (false);
		}
	}

	//trigger grenade button for mobile
	public void Press_GrenadeButton(){ 
		// Equips the grenade and hides its button, then shows the flash button if a flash is held.
		if (rc.ourPlayer != null && rc.ourPlayer.playerWeapons.selectedGrenade == 1) {
			rc.ourPlayer.playerWeapons.SwitchWeaponGrenade ();
			grenadeButton.SetActive(false);
			if (rc.ourPlayer.playerWeapons.selectedFlash == 2) {
				flashButton.SetActive (true);
			}
		}
	}

	//trigger flash button for mobile
	public void Press_FlashButton(){
		// Mirror of Press_GrenadeButton: equips the flash, hides its button and shows the grenade
		// button if one is held.
		if (rc.ourPlayer != null && rc.ourPlayer.playerWeapons.selectedFlash == 2) {
			rc.ourPlayer.playerWeapons.SwitchWeaponFlash ();
			flashButton.SetActive(false);
			if (rc.ourPlayer.playerWeapons.selectedGrenade == 1) {
				grenadeButton.SetActive (true);
			}
		}
	}

	//disable previous/next weapon buttons
	public void Set_WeaponNextPreviousButtons(bool active){
		// Children 1 and 2 of the switch weapon button are the next and previous arrows.
		switchWeaponButton.transform.GetChild(1).gameObject.SetActive(active);
		switchWeaponButton.transform.GetChild(2).gameObject.SetActive(active);
	}

    //trigger ingame camera changing
    public void Click_CameraButton()
    {
        // Cycles through FollowCam by index, for example with three cameras 0, 1, 2 then back to
        // 0; with none it stays at 0.
        rc.cameraFollow = rc.cameraFollow + 1 > rc.FollowCam.Count - 1 ? 0 : rc.cameraFollow + 1;
    }

    /// <summary>
    /// Swaps the icon on child 0 of the fire button between knife and fire.
    /// </summary>
    public void ChangeFireButtonSpriteToKnife(bool change)
    {
        if (change)
        {
            fireButton.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = knifeIcon;
        }
        else
        {
            fireButton.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = fireIcon;
        }
    }

    #region Tutorial
    /// <summary>
    /// Fades the button's red highlight in over about a second, checks for a press, waits 0.5 s,
    /// fades out, then checks again.
    /// </summary>
    public IEnumerator Highlight_Button(Tutorial_Manager.ButtonType buttonType){
		Image btn = GetTutorialButton(buttonType);

		// Only the alpha of the red highlight changes across the fades.
		Color buttonColor = Color.red;
		float alphaColor = 0;
		while(alphaColor <= 1){
			btn.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alphaColor);
			yield return null;
			alphaColor += Time.deltaTime;
		}
		// This mid-point check only ends the highlight if already pressed; it never restarts it.
		Check_Pressed_Button (buttonType, false);

		yield return new WaitForSeconds (0.5f);
		alphaColor = 1;
		while(alphaColor >= 0){
			btn.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alphaColor);
			yield return null;
			alphaColor -= Time.deltaTime;
		}
		// The final check restarts the whole coroutine if the button is still unpressed, so the
		// highlight repeats until the player presses it.
		Check_Pressed_Button (buttonType, true);
		yield return new WaitForSeconds (0.5f);

		yield return null;
	}

	/// <summary>
	/// Pressed buttons fade out and deactivate; unpressed ones only get a new highlight cycle on
	/// the final check.
	/// </summary>
	private void Check_Pressed_Button(Tutorial_Manager.ButtonType buttonType, bool finalCheck){
		if (Tutorial_Manager.Instance.IsButtonPressed (buttonType)) {
			StartCoroutine (DisablePressedButtons (GetTutorialButton(buttonType)));
		} else if(finalCheck){
			StartCoroutine (Highlight_Button (buttonType));
		}
	}

	/// <summary>
	/// Dims the screen and moves the swipe button above the dimming, then animates a sliding tip
	/// across the switch weapon button.
	/// </summary>
	public IEnumerator Highlight_WeaponSwipeTip(){
		Image swipeButton = GetTutorialButton(Tutorial_Manager.ButtonType.WeaponSwipe);
		Outline swipeButtonOutline = swipeButton.GetComponent<Outline>();

		// Scene setup runs only on the first cycle; repeats start with the tip already active and
		// skip straight to the animation.
		if (!tutorialWeaponSwipeTip.gameObject.activeSelf) {
			tutorialWeaponSwipeTip.gameObject.SetActive (true);
			// The black panel is put just below the switch weapon button in its parent so that
			// everything above it stays visible.
			tutorialBlackPanel.rectTransform.parent = switchWeaponButton.transform.parent;
			tutorialBlackPanel.rectTransform.SetSiblingIndex (switchWeaponButton.transform.GetSiblingIndex () - 1);
			tutorialBlackPanel.gameObject.SetActive (true);
			tutorialInfoText.rectTransform.parent.gameObject.transform.parent = tutorialBlackPanel.rectTransform.parent;

			float alphaColor = 0;
			while (alphaColor <= 0.75f) {
				tutorialBlackPanel.color = new Color (Color.black.r, Color.black.g, Color.black.b, alphaColor);
				yield return null;
				alphaColor += Time.deltaTime;
			}
			// After dimming to 0.75 alpha, the swipe button is moved right above the panel so it
			// shows through the dimming.
			swipeButton.rectTransform.parent = tutorialBlackPanel.rectTransform.parent;
			swipeButton.rectTransform.SetSiblingIndex (tutorialBlackPanel.rectTransform.GetSiblingIndex () + 1);
			tutorialWeaponSwipeTip.rectTransform.parent = switchWeaponButton.transform;
		}

		float alpha_WeaponSwipeTip = 0;
		while (alpha_WeaponSwipeTip <= 1) {
			tutorialWeaponSwipeTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, alpha_WeaponSwipeTip);
			swipeButton.color = new Color (Color.red.r, Color.red.g, Color.red.b, alpha_WeaponSwipeTip);
			swipeButtonOutline.effectColor = new Color (Color.white.r, Color.white.g, Color.white.b, alpha_WeaponSwipeTip);
			yield return null;
			alpha_WeaponSwipeTip += Time.deltaTime;
		}
		Check_Pressed_WeaponSwipe (false);
		yield return new WaitForSeconds (0.1f);

		// The tip slides from x -100 to 35 at 50 units per second, about 2.7 seconds.
		float x = -100;
		while(x <= 35){
			tutorialWeaponSwipeTip.rectTransform.localPosition = new Vector3 (x, 45);
			yield return null;
			x += Time.deltaTime * 50;
		}
		Check_Pressed_WeaponSwipe (false);
		yield return new WaitForSeconds (0.1f);

		alpha_WeaponSwipeTip = 1;
		while (alpha_WeaponSwipeTip >= 0) {
			tutorialWeaponSwipeTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, alpha_WeaponSwipeTip);
			swipeButton.color = new Color (Color.red.r, Color.red.g, Color.red.b, alpha_WeaponSwipeTip);
			swipeButtonOutline.effectColor = new Color (Color.white.r, Color.white.g, Color.white.b, alpha_WeaponSwipeTip);
			yield return null;
			alpha_WeaponSwipeTip -= Time.deltaTime;
		}
		tutorialWeaponSwipeTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, 0);
		tutorialWeaponSwipeTip.rectTransform.localPosition = new Vector3 (-100f, 45f, 0);

		Check_Pressed_WeaponSwipe (true);
		yield return new WaitForSeconds (0.25f);

		yield return null;
	}

	/// <summary>
	/// A completed swipe fades out both the swipe button highlight and the tip; otherwise the final
	/// check starts another cycle.
	/// </summary>
	private void Check_Pressed_WeaponSwipe(bool finalCheck){
		if (Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.WeaponSwipe)) {
			StartCoroutine (DisablePressedButtons (GetTutorialButton(Tutorial_Manager.ButtonType.WeaponSwipe)));
			StartCoroutine (DisablePressedButtons (tutorialWeaponSwipeTip));
		} else {
			if(finalCheck){
				StartCoroutine (Highlight_WeaponSwipeTip ());
			}
		}
	}

	/// <summary>
	/// Highlights the weapon image, which acts as the reload button, with a red tint and a white
	/// outline until reload is pressed.
	/// </summary>
	public IEnumerator Highlight_WeaponReload(){
		Image reloadButton = GetTutorialButton(Tutorial_Manager.ButtonType.Reload);
		// A fresh Outline is added on each cycle and destroyed at its end, so repeated cycles do
		// not stack outlines.
		Outline reloadButtonOutline = weaponImage.gameObject.AddComponent<Outline>();
		reloadButtonOutline.effectColor = new Color(1, 1, 1, 0);
		reloadButtonOutline.effectDistance = new Vector3(3, 3);

		// First-cycle only setup: dims the screen and fades in the reload tip and the tutorial
		// reload button.
		if (!tutorialReloadTip.gameObject.activeSelf) {
			tutorialReloadTip.gameObject.SetActive (true);
			tutorialBlackPanel.rectTransform.parent = switchWeaponButton.transform.parent;
			tutorialBlackPanel.rectTransform.SetSiblingIndex (switchWeaponButton.transform.GetSiblingIndex () - 1);
			tutorialBlackPanel.gameObject.SetActive (true);
			tutorialInfoText.rectTransform.parent.gameObject.transform.parent = tutorialBlackPanel.rectTransform.parent;

			float alphaColor = 0;
			while (alphaColor <= 0.75f) {
				tutorialBlackPanel.color = new Color (Color.black.r, Color.black.g, Color.black.b, alphaColor);
				yield return null;
				alphaColor += Time.deltaTime;
			}

			Check_Pressed_Reload (false);

			tutorialReloadTip.rectTransform.parent = switchWeaponButton.transform;
			alphaColor = 0;
			while (alphaColor <= 1) {
				tutorialReloadTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, alphaColor);
				reloadButton.color = new Color (Color.red.r, Color.red.g, Color.red.b, alphaColor);
				yield return null;
				alphaColor += Time.deltaTime;
			}
			Check_Pressed_Reload (false);
		}

		// Each cycle fades the tint in over about a second, holds for a second, and fades out
		// twice as fast.
		yield return new WaitForSeconds (0.25f);

		float alphaReloadTip = 0;
		while (alphaReloadTip <= 1) {
			tutorialReloadTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, alphaReloadTip);
			weaponImage.color = new Color (Color.red.r, Color.red.g, Color.red.b, alphaReloadTip);
			reloadButtonOutline.effectColor = new Color (Color.white.r, Color.white.g, Color.white.b, alphaReloadTip);
			yield return null;
			alphaReloadTip += Time.deltaTime;
		}
		Check_Pressed_Reload (false);

		yield return new WaitForSeconds (1f);
		alphaReloadTip = 1;
		while (alphaReloadTip >= 0) {
			tutorialReloadTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, alphaReloadTip);
			weaponImage.color = new Color (Color.red.r, Color.red.g, Color.red.b, alphaReloadTip);
			reloadButtonOutline.effectColor = new Color (Color.white.r, Color.white.g, Color.white.b, alphaReloadTip);
			yield return null;
			alphaReloadTip -= Time.deltaTime * 2f;
		}
		// The outline is removed before the final check so a restarted cycle can add its own.
		Destroy (reloadButtonOutline);

		Check_Pressed_Reload (true);

		yield return null;
	}

	/// <summary>
	/// On a press the tip fades away and the weapon image gets its normal white colour back.
	/// </summary>
	private void Check_Pressed_Reload(bool finalCheck){
		if (Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.Reload)) {
			StartCoroutine (DisablePressedButtons (tutorialReloadTip));
			weaponImage.color = new Color (Color.white.r, Color.white.g, Color.white.b, 1);
		} else {
			if(finalCheck){
				StartCoroutine (Highlight_WeaponReload ());
			}
		}
	}

	/// <summary>
	/// Dims the screen lightly once, then repeatedly fades in an arrow, slides it, and fades it out
	/// until looking around is done.
	/// </summary>
	public IEnumerator Highlight_LookAroundTipImage(){

		if (!tutorialLookAroundPanel.gameObject.activeSelf) {
			tutorialLookAroundPanel.gameObject.SetActive (true);

			//lookAroundPanel color fade up
			float alphaColor = 0;
			// Half-speed fade, so reaching 0.25 alpha takes about half a second.
			while (alphaColor <= 0.25f) {
				tutorialLookAroundPanel.color = new Color (Color.black.r, Color.black.g, Color.black.b, alphaColor);
				yield return null;
				alphaColor = alphaColor + (Time.deltaTime/2);
			}
			yield return new WaitForSeconds (0.1f);
		}

		tutorialLookAroundTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, 0);
		tutorialLookAroundTip.gameObject.SetActive (true);

		float alphaColorArrow = 0;
		while (alphaColorArrow <= 1) {
			tutorialLookAroundTip.color = new Color(Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			yield return null;
			alphaColorArrow = alphaColorArrow + (Time.deltaTime * 2);
		}
		Check_Pressed_LookAround (false);

		// The arrow slides from x -150 to 150 at 250 units per second, about 1.2 seconds, after a
		// half-second fade in.
		float x = -150;
		while(x <= 150){
			tutorialLookAroundTip.rectTransform.localPosition = new Vector3 (x, 50);
			yield return null;
			x += Time.deltaTime * 250;
		}

		yield return new WaitForSeconds (0.25f);
		Check_Pressed_LookAround (false);

		alphaColorArrow = 1;
		while (alphaColorArrow >= 0) {
			tutorialLookAroundTip.color = new Color(Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			yield return null;
			alphaColorArrow = alphaColorArrow - (Time.deltaTime * 2);
		}
		tutorialLookAroundTip.gameObject.SetActive (false);
		tutorialLookAroundTip.rectTransform.localPosition = new Vector3 (-150f, 50f);
		yield return new WaitForSeconds (0.25f);
		Check_Pressed_LookAround (true);
		yield return null;
	}

	/// <summary>
	/// When looking around is done, the dimming panel fades out and is deactivated.
	/// </summary>
	private void Check_Pressed_LookAround(bool finalCheck){
		if (Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.LookAround)) {
			StartCoroutine (DisablePressedButtons (tutorialLookAroundPanel));
		} else {
			if(finalCheck){
				StartCoroutine (Highlight_LookAroundTipImage ());
			}
		}
	}

	/// <summary>
	/// Shows the movement panel and joystick once, then fades a tip above the joystick in and out
	/// until movement is detected.
	/// </summary>
	public IEnumerator Highlight_MovementTipImage(){
		
		if (!tutorialMovementPanel.gameObject.activeSelf) {
			// Tip placement happens only on the first cycle: it is made a child of the joystick
			// image, 200 units above it.
			GetTutorialButton(Tutorial_Manager.ButtonType.MoveJoystick).gameObject.SetActive(true);
			tutorialMovementPanel.gameObject.SetActive (true);

			tutorialMovementTip.rectTransform.parent = GetTutorialButton(Tutorial_Manager.ButtonType.MoveJoystick).rectTransform;
			tutorialMovementTip.rectTransform.localPosition = new Vector3 (0, 200, 0);

			float moveTutAlpha = 0;
			while (moveTutAlpha <= 0.25f) {
				tutorialMovementPanel.color = new Color (Color.black.r, Color.black.g, Color.black.b, moveTutAlpha);
				yield return null;
				moveTutAlpha = moveTutAlpha + (Time.deltaTime/2);
			}
			yield return new WaitForSeconds (0.1f);
		}

		tutorialMovementTip.color = new Color (Color.white.r, Color.white.g, Color.white.b, 0);
		tutorialMovementTip.gameObject.SetActive (true);

		float alphaColorArrow = 0;
		while (alphaColorArrow <= 1) {
			tutorialMovementTip.color = new Color(Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			GetTutorialButton(Tutorial_Manager.ButtonType.MoveJoystick).color = new Color (Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			yield return null;
			alphaColorArrow += Time.deltaTime;
		}

		yield return new WaitForSeconds (1f);
		Check_Pressed_MoveJoystick (false);
		alphaColorArrow = 1;
		while (alphaColorArrow >= 0) {
			tutorialMovementTip.color = new Color(Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			GetTutorialButton(Tutorial_Manager.ButtonType.MoveJoystick).color = new Color (Color.white.r, Color.white.g, Color.white.b, alphaColorArrow);
			yield return null;
			alphaColorArrow -= Time.deltaTime;
		}

		yield return new WaitForSeconds (0.5f);
		Check_Pressed_MoveJoystick (true);
		yield return null;
	}

	/// <summary>
	/// Once moved, both the dimming panel and the tutorial joystick image fade out and deactivate.
	/// </summary>
	private void Check_Pressed_MoveJoystick(bool finalCheck){
		if (Tutorial_Manager.Instance.IsButtonPressed (Tutorial_Manager.ButtonType.MoveJoystick)) {
			StartCoroutine (DisablePressedButtons (tutorialMovementPanel));
			StartCoroutine (DisablePressedButtons (GetTutorialButton(Tutorial_Manager.ButtonType.MoveJoystick)));
		} else {
			if(finalCheck){
				StartCoroutine (Highlight_MovementTipImage ());
			}
		}
	}

	/// <summary>
	/// Fades from the current alpha at one unit per second, for example 0.75 takes about 0.75 s,
	/// then deactivates the object.
	/// </summary>
	public IEnumerator DisablePressedButtons(Image btnImage){
		float alpha = btnImage.color.a;

		while (alpha >= 0) {
			btnImage.color = new Color(btnImage.color.r, btnImage.color.g, btnImage.color.b, alpha);
			yield return null;
			alpha -= Time.deltaTime;
		}
		btnImage.gameObject.SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Waits delayTime, then fades the loading panel to opaque when fadeOut is true or to
	/// transparent otherwise, over time seconds.
	/// </summary>
	public IEnumerator FadeScreen(bool fadeOut, float time, float delayTime){
		yield return new WaitForSeconds(delayTime);
		if (fadeOut) {
			tutorialLoadingPanel.color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
			tutorialLoadingPanel.gameObject.SetActive (true);
			float alpha = 0;
			while (alpha <= 1) {
				tutorialLoadingPanel.color = new Color(Color.white.r, Color.white.g, Color.white.b, alpha);
				yield return null;
				// A time of 0 makes the step infinite, so the fade finishes after one frame.
				alpha += Time.deltaTime/time;
			}

		} else {
			tutorialLoadingPanel.color = new Color (Color.white.r, Color.white.g, Color.white.b, 1);
			tutorialLoadingPanel.gameObject.SetActive (true);
			float alpha = 1;
			while (alpha >= 0) {
				tutorialLoadingPanel.color = new Color(Color.white.r, Color.white.g, Color.white.b, alpha);
				yield return null;
				alpha -= Time.deltaTime/time;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Returns null for button types without an entry, such as any type not listed here.
	/// </summary>
	public Image GetTutorialButton(Tutorial_Manager.ButtonType buttonType){
		switch (buttonType) {
		case Tutorial_Manager.ButtonType.MoveJoystick:
			return tutorialButtons[0];
		case Tutorial_Manager.ButtonType.Fire:
			return tutorialButtons[1];
		case Tutorial_Manager.ButtonType.Buy:
			return tutorialButtons[2];
		case Tutorial_Manager.ButtonType.Jump:
			return tutorialButtons[3];
		case Tutorial_Manager.ButtonType.Crouch:
			return tutorialButtons[4];
		case Tutorial_Manager.ButtonType.Defuse:
			return tutorialButtons[5];
		case Tutorial_Manager.ButtonType.WeaponSwipe:
			return tutorialButtons[6];
		case Tutorial_Manager.ButtonType.Reload:
			return tutorialButtons[7];
		default:
			return null;
		}
	}

	/// <summary>
	/// Shows the text through the parent object of tutorialInfoText, which holds the label.
	/// </summary>
	public void ShowTutorialActionInfoText(string infoText){
		tutorialInfoText.text = infoText;
		tutorialInfoText.transform.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Clears the text and hides its parent again.
	/// </summary>
	public void DisableInfoText(){
		tutorialInfoText.text = string.Empty;
		tutorialInfoText.transform.parent.gameObject.SetActive (false);
	}
	#endregion

	/// <summary>
	/// Team numbers passed to PrepareRespawn: 1 counter, 2 terrorist, 0 spectator.
	/// </summary>
	public void Click_PauseMenu_CounterButton(){
		SoundManager.Instance.PlayClickSound ();

		rc.PrepareRespawn (1, true, false);
		SetPauseMenuPanel(false);
	}

	public void Click_PauseMenu_TeroristButton(){
		SoundManager.Instance.PlayClickSound ();

		rc.PrepareRespawn (2, true, false);
		SetPauseMenuPanel(false);
	}

	/// <summary>
	/// Free-for-all joining uses team 1, the same call as the counter button.
	/// </summary>
	public void Click_PauseMenu_FFAJoinGameButton(){
		SoundManager.Instance.PlayClickSound ();

		rc.PrepareRespawn (1, true, false);
		SetPauseMenuPanel(false);
	}

    public void Click_PauseMenu_SpectatorButton()
    {
        SoundManager.Instance.PlayClickSound();

        rc.PrepareRespawn(0, true, false);
        SetPauseMenuPanel(false);
    }

    /// <summary>
    /// First press only opens the confirmation panel with its cash figure; the second press leaves
    /// the room.
    /// </summary>
    public void Click_PauseMenu_LeaveRoomButton(){
		SoundManager.Instance.PlayClickSound ();

		if (!isLeaveRoomAttentionPanelOpen) {
			SetLeaveRoomAttentionPanel (true);
			isLeaveRoomAttentionPanelOpen = true;

		} else if (isLeaveRoomAttentionPanelOpen) {
			// The player's C4 state is handled before leaving so the room is left without it.
			if (rc.ourPlayer != null) {
				rc.ourPlayer.ControlC4Box ();
			}
			rc.sb.Close_ScoreboardPanel ();
			SetPauseMenuPanel (false);
			SetLeaveRoomAttentionPanel (false);
			leavingRoomPanel.SetActive (true);

			// Leaving goes through Photon; leavingRoomPanel stays up until the room change
			// finishes.
			PhotonNetwork.LeaveRoom ();

			// An interstitial ad is shown only if Unity Ads reports one ready; otherwise nothing
			// extra happens.
			if (UnityAdManager.Instance.IsUnityInterstitialReady ()) {
				UnityAdManager.Instance.UnityAds_ShowInterstitial ();
			}
		}
	}

	private void UpdatePauseMenuButtons(){
        // Team modes enable the counter and terrorist buttons by availability; free-for-all only
        // has the join button.
        if (rc.currentGameMode.gameMode != _GameMode.FFA)
        {
            pausePanelButton_Counter.interactable = rc.IsCounterTeamSelectable();
            pausePanelButton_Terrorist.interactable = rc.IsTerroristTeamSelectable();

            // Unavailable choices keep their icon at half alpha so the disabled state is visible.
            pausePanelButton_Counter.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, rc.IsCounterTeamSelectable() ? 1 : 0.5f);
            pausePanelButton_Terrorist.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, rc.IsTerroristTeamSelectable() ? 1 : 0.5f);
        }
        else
        {
            pausePanelButton_JoinGame.interactable = rc.IsFFAJoinGameInteractible();
            pausePanelButton_JoinGame.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, rc.IsFFAJoinGameInteractible() ? 1 : 0.5f);
        }
    }

	/// <summary>
	/// In team modes the team select panel opens instead until a team is chosen.
	/// </summary>
	public void Click_PauseButton(){

        // Mixes GameSettings.currentGameMode and rc.currentGameMode; both are read as the mode of
        // this room.
        if(GameSettings.currentGameMode.gameMode != _GameMode.FFA && !RoomController.Instance.sb.teamSelected)
        {
            RoomController.Instance.sb.ShowTeamSelectPanel();
        }
        else
        {
            pausePanelButton_Counter.gameObject.SetActive(!(rc.currentGameMode.gameMode == _GameMode.FFA));
            pausePanelButton_Terrorist.gameObject.SetActive(!(rc.currentGameMode.gameMode == _GameMode.FFA));
            pausePanelButton_JoinGame.gameObject.SetActive(rc.currentGameMode.gameMode == _GameMode.FFA);
            pausePanelButton_Spectator.gameObject.SetActive(false);

            // Any open leave confirmation is closed so the next leave press asks again.
            if (isLeaveRoomAttentionPanelOpen)
            {
                SetLeaveRoomAttentionPanel(false);
                isLeaveRoomAttentionPanelOpen = false;
            }

            SetPauseMenuPanel(true);
        }
    }

	/// <summary>
	/// Closes both the confirmation and the pause panel without leaving the room.
	/// </summary>
	public void Click_PauseMenu_ExitButton(){
		SetLeaveRoomAttentionPanel(false);
		SetPauseMenuPanel(false);
	}

	/// <summary>
	/// Keeps pauseMenuIsOpen matched to the panel so Update only polls buttons while it is shown.
	/// </summary>
	private void SetPauseMenuPanel(bool value){
		pauseMenuIsOpen = value;
		pausePanel.SetActive(value);
	}

	/// <summary>
	/// Opening recomputes the reward first, so the shown cash matches the current state.
	/// </summary>
	private void SetLeaveRoomAttentionPanel(bool value){
		if (value == true) {
			// The draw cash is passed to SetRewardCash. The panel then shows rc.totalRewardCash, which
			// may differ from it.
			rc.SetRewardCash(CashSystem.DrawCash);
			leaveRoomAttentionCash.text = (rc.totalRewardCash).ToString ();
		}

		leaveRoomAttentionPanel.SetActive (value);
	}

	public void SetRewardInfoWithKillCash(int teamCash){
		// Kill count comes from the local Photon player's custom properties under "Kills" and is
		// cast to int.
		int kills = (int)PhotonNetwork.player.CustomProperties["Kills"];

		teamRewardCashText.text = teamCash.ToString ();
		// Each kill pays KillCash, 50. For example, 4 kills with team cash 300 gives a kill cash of
		// 200 and a total of 500.
		int killCashValue = kills * CashSystem.KillCash;
		killRewardCashText.text = killCashValue.ToString ();
		// The kill line reads as the localized kill word, " x ", then the count, such as "Kill x
		// 4".
		killCountInfoText.text = LocalizationStrings.Instance.Kill + " x " + kills.ToString ();
		totalRewardText.text = (teamCash + killCashValue).ToString ();

		rewardPanelWithoutKillCash.SetActive (false);
		rewardPanelWithKillCash.SetActive (true);
	}

	/// <summary>
	/// Shows only rc.totalRewardCash, with no split into team and kill cash.
	/// </summary>
	public void SetRewardInfoWithoutKillCash(){
		totalRewardTextNoKillCash.text = rc.totalRewardCash.ToString ();

		rewardPanelWithKillCash.SetActive (false);
		rewardPanelWithoutKillCash.SetActive (true);
	}

	/// <summary>
	/// Only shows or hides the outer panel; which variant appears inside is set by the two methods
	/// above.
	/// </summary>
	public void SetRewardPanel(bool active){
        rewardPanel.SetActive(active);
	}

	/// <summary>
	/// Makes the free dollar button clickable or not while leaving it on screen.
	/// </summary>
	public void SetFreeDollarButtonInteractivity(bool isInteractive){
		freeDollarButton.interactable = isInteractive;
	}

	/// <summary>
	/// Shows or hides the free dollar button completely.
	/// </summary>
	public void SetFreeDollarButtonActivity(bool isActive){
		freeDollarButton.gameObject.SetActive (isActive);
	}
	/// <summary>
	/// Sprite and interactable state change together, so an inactive button also looks inactive.
	/// </summary>
	public void SetSpawnButtonInteractivity(bool isInteractive){
		SpawnButton.image.sprite = isInteractive ? spawnButtonHighlighted : spawnButtonDeactive;
        
        SpawnButton.interactable = isInteractive;
	}

	public void SetSpawnButtonActivity(bool isActive){
		SpawnButton.gameObject.SetActive (isActive);
	}
}
