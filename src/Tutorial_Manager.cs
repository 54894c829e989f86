using UnityEngine;
using System.Collections;
using ControlFreak2;

/// <summary>
/// Tutorial scene: spawns our player, then runs the steps in order (look, move, buy, fire the
/// pistol, reload, swipe, jump, crouch, defuse), each highlighted by RoomUI with an info text. The
/// end stores FirstBoot = 0 and leaves the room, which loads the menu.
/// </summary>
public class Tutorial_Manager : MonoBehaviour {

	public enum ButtonType {MoveJoystick, Fire, Buy, Jump, Crouch, Defuse, WeaponSwipe, Reload, LookAround}
	public enum Triggers {LookedAround, WeaponReloaded, WeaponSwiped, BoughtWeapon}

	public static Tutorial_Manager Instance;

	// Seconds between one step's end and the next step's highlight.
	public float stepDelay = 1f;

	[HideInInspector]
	public ButtonType currentStep = ButtonType.LookAround;
	[HideInInspector]
	public bool killedWithPistol;
	[HideInInspector]
	public bool weaponBought;
	[HideInInspector]
	public bool bombDefused;

	private static readonly ButtonType[] steps = {ButtonType.LookAround, ButtonType.MoveJoystick, ButtonType.Buy,
		ButtonType.Fire, ButtonType.Reload, ButtonType.WeaponSwipe, ButtonType.Jump, ButtonType.Crouch, ButtonType.Defuse};

	private bool[] pressed = new bool[9];
	private RoomController rc;

	void Awake () {
		Instance = this;
	}

	void Start () {
		StartCoroutine (RunTutorial ());
	}

	public bool IsButtonPressed(ButtonType buttonType){
		return pressed[(int)buttonType];
	}

	// A press counts from its step on. Only the buy press counts at any time, because the buy menu
	// hides its button after the first opening.
	public void SetButtonPressedTrue(ButtonType buttonType){
		if (buttonType == ButtonType.Buy || StepIndex (buttonType) <= StepIndex (currentStep)) {
			pressed[(int)buttonType] = true;
		}
	}

	public void TriggerControl(Triggers trigger){
		switch (trigger) {
		case Triggers.LookedAround: SetButtonPressedTrue (ButtonType.LookAround); break;
		case Triggers.WeaponReloaded: SetButtonPressedTrue (ButtonType.Reload); break;
		case Triggers.WeaponSwiped: SetButtonPressedTrue (ButtonType.WeaponSwipe); break;
		case Triggers.BoughtWeapon: weaponBought = true; break;
		}
	}

	// FPSWeapon calls this on each pistol shot in the tutorial room (there are no bots to kill).
	public void PistolFired(){
		if (StepIndex (currentStep) >= StepIndex (ButtonType.Fire)) {
			killedWithPistol = true;
			pressed[(int)ButtonType.Fire] = true;
		}
	}

	// Tutorial_C4 calls this when the bar is full.
	public void DefuseCompleted(){
		bombDefused = true;
	}

	int StepIndex(ButtonType buttonType){
		return System.Array.IndexOf (steps, buttonType);
	}

	IEnumerator RunTutorial(){
		while (RoomController.Instance == null) {
			yield return null;
		}
		rc = RoomController.Instance;
		if (!rc.IsTutorialRoom) {
			yield break;
		}
		// One frame for the room's own Start.
		yield return null;

		// Our player spawns at rc.tutorialSpawnPoint through the spawn button.
		if (rc.ourPlayer == null) {
			rc.PrepareRespawn (1, true, false);
		}
		while (rc.ourPlayer == null) {
			if (rc.ru.SpawnButton.gameObject.activeInHierarchy) {
				rc.GetComponent<Test_SpawnButton> ().Click_SpawnPlayerButton ();
			}
			yield return null;
		}

		foreach (ButtonType step in steps) {
			currentStep = step;
			yield return new WaitForSeconds (stepDelay);
			ShowStep (step);
			while (!IsStepDone (step)) {
				yield return null;
			}
		}

		rc.ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialCompleted);
		yield return new WaitForSeconds (3f);
		yield return StartCoroutine (rc.ru.FadeScreen (true, 2, 0));

		PlayerPrefs.SetInt (Constants.FIRST_BOOT, 0);
		PlayerPrefs.Save ();
		GameSettings.tutorial = false;
		// RoomController.OnLeftRoom loads the menu scene.
		PhotonNetwork.LeaveRoom ();
	}

	void ShowStep(ButtonType step){
		RoomUI ru = rc.ru;
		switch (step) {
		case ButtonType.LookAround:
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialLookAround);
			ru.StartCoroutine (ru.Highlight_LookAroundTipImage ());
			break;
		case ButtonType.MoveJoystick:
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialMove);
			ru.StartCoroutine (ru.Highlight_MovementTipImage ());
			break;
		case ButtonType.Buy:
			ru.ActivateButtons (10, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialBuy);
			ru.StartCoroutine (ru.Highlight_Button (ButtonType.Buy));
			break;
		case ButtonType.Fire:
			ru.ActivateButtons (0, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialFirePistol);
			ru.StartCoroutine (ru.Highlight_Button (ButtonType.Fire));
			break;
		case ButtonType.Reload:
			ru.ActivateButtons (4, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialReload);
			ru.StartCoroutine (ru.Highlight_WeaponReload ());
			break;
		case ButtonType.WeaponSwipe:
			ru.ActivateButtons (4, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialSwipe);
			ru.StartCoroutine (ru.Highlight_WeaponSwipeTip ());
			break;
		case ButtonType.Jump:
			ru.ActivateButtons (1, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialJump);
			ru.StartCoroutine (ru.Highlight_Button (ButtonType.Jump));
			break;
		case ButtonType.Crouch:
			ru.ActivateButtons (2, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialCrouch);
			ru.StartCoroutine (ru.Highlight_Button (ButtonType.Crouch));
			break;
		case ButtonType.Defuse:
			ru.ActivateButtons (8, true);
			ru.ShowTutorialActionInfoText (LocalizationStrings.Instance.TutorialDefuse);
			ru.StartCoroutine (ru.Highlight_Button (ButtonType.Defuse));
			break;
		}
	}

	bool IsStepDone(ButtonType step){
		switch (step) {
		case ButtonType.LookAround:
			if (CF2Input.GetAxis ("Mouse X") != 0 || CF2Input.GetAxis ("Mouse Y") != 0) {
				TriggerControl (Triggers.LookedAround);
			}
			break;
		case ButtonType.MoveJoystick:
			if (CF2Input.GetAxis ("Horizontal") != 0 || CF2Input.GetAxis ("Vertical") != 0) {
				SetButtonPressedTrue (ButtonType.MoveJoystick);
			}
			break;
		case ButtonType.Buy:
			return weaponBought;
		case ButtonType.Fire:
			return killedWithPistol;
		case ButtonType.Defuse:
			return bombDefused;
		}
		return IsButtonPressed (step);
	}
}
