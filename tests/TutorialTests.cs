/*
 * Checks the first launch, which puts the player in an offline tutorial room, and then plays the
 * tutorial step by step. After each input, Shows checks that Tutorial_Manager's current step, its
 * info text and its RoomUI highlight agree. The last steps follow the game back to the menu and
 * through a second launch, which must skip the tutorial and connect online.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first launch and the tutorial it plays.
public class TutorialTests
{
	[Fact]
	public void FirstLaunchUnlocksTheFreeWeaponsAndLoadsTheTutorial()
	{
		Launch.First();
		Assert.Equal(1, PlayerPrefs.GetInt("FirstBoot"));
		Assert.Equal(1, PlayerPrefs.GetInt("WeaponShopTutorial"));
		foreach (string weapon in new[] { "USP45", "P228", "MP5", "FAMAS", "M3", "SCOUT" })
			Assert.Equal("Unlocked", PlayerPrefs.GetString("PREFS_WEAPON_" + weapon));
		Assert.True(PhotonNetwork.offlineMode);
		Assert.StartsWith("TutorialRoom", PhotonNetwork.room.Name);
		Assert.Equal("Tutorial", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(RoomController.Instance.IsTutorialRoom);
		Assert.NotNull(Tutorial_Manager.Instance);
	}

	// The step shown now: its info text, and RoomUI's highlight of it.
	static void Shows(Tutorial_Manager.ButtonType step, string text)
	{
		RoomUI ru = RoomController.Instance.ru;
		Assert.Equal(step, Tutorial_Manager.Instance.currentStep);
		Assert.Equal(text, ru.tutorialInfoText.text);
		Assert.True(ru.tutorialInfoText.transform.parent.gameObject.activeInHierarchy);
		// The look, move, swipe and reload steps have their own RoomUI tip images. Any other
		// step's highlight comes from GetTutorialButton, and a highlight counts only if it is
		// active and not fully transparent.
		Image highlight = step == Tutorial_Manager.ButtonType.LookAround ? ru.tutorialLookAroundPanel
			: step == Tutorial_Manager.ButtonType.MoveJoystick ? ru.tutorialMovementPanel
			: step == Tutorial_Manager.ButtonType.WeaponSwipe ? ru.tutorialWeaponSwipeTip
			: step == Tutorial_Manager.ButtonType.Reload ? ru.tutorialReloadTip : ru.GetTutorialButton(step);
		Assert.True(highlight.gameObject.activeInHierarchy && highlight.color.a > 0);
	}

	[Fact]
	public void TutorialStepsRunInOrderThenTheMenuOpens()
	{
		Launch.First();
		Launch.Do("wait 5");
		Shows(Tutorial_Manager.ButtonType.LookAround, "Swipe the right side of the screen to look around");
		// Each step must have moved on within the 1.5 s wait after its input, before the next
		// Shows check.
		Launch.Do("axis Mouse X 1", "wait 0.2", "axis Mouse X 0", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.MoveJoystick, "Use the joystick to move");
		Launch.Do("axis Vertical 1", "wait 0.2", "axis Vertical 0", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.Buy, "Open the buy menu and buy a pistol");
		// the tutorial sells a pistol that is not unlocked yet
		Launch.Do("call BuyMenu Click_OpenBuyMenu", "call BuyMenu Click_Buy_SecondaryWeapon 3", "wait 1.5");
		Assert.Equal("DEAGLE", RoomController.Instance.ourPlayer.playerWeapons.currentSelectedWeapon.weaponName);
		Shows(Tutorial_Manager.ButtonType.Fire, "Fire your pistol");

		// A reload before the pistol kill does not count.
		Launch.Do("call RoomUI Press_ReloadButton", "wait 0.5");
		Assert.False(Tutorial_Manager.Instance.IsButtonPressed(Tutorial_Manager.ButtonType.Reload));
		Shows(Tutorial_Manager.ButtonType.Fire, "Fire your pistol");
		Launch.Do("axis Fire1 1", "wait 0.2", "axis Fire1 0", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.Reload, "Reload your weapon");
		Launch.Do("call RoomUI Press_ReloadButton", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.WeaponSwipe, "Swipe the weapon to change it");
		Launch.Do("swipe 100", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.Jump, "Jump");
		Launch.Do("call RoomUI Press_JumpButton", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.Crouch, "Crouch");
		Launch.Do("call RoomUI Press_CrounchButton", "wait 1.5");
		Shows(Tutorial_Manager.ButtonType.Defuse, "Defuse the bomb");

		// An 8.5 s defuse hold completes the tutorial, yet FirstBoot stays 1. Only after six more
		// seconds does it turn 0, with the scene at build index 0 back and the weapon shop
		// tutorial panel showing.
		string shown = Launch.Do("call RoomUI Press_DiffuseButton true", "wait 8.5", "show");
		Assert.Contains("The bomb has been defused", shown);
		Assert.Contains("tutorialInfoText: Tutorial completed!", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstBoot"));

		shown = Launch.Do("wait 6", "show");
		Assert.Equal(0, PlayerPrefs.GetInt("FirstBoot"));
		Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Assert.Contains("[WeaponShopTutorial/tutorialPanel]", shown);

		// Quitting and launching again shows that, with FirstBoot at 0, the game opens the main
		// menu online and no Tutorial_Manager exists.
		Launch.Do("quit");
		Launch.Again();
		Assert.Contains("[MainMenu/panel_mainMenu]", Launch.Do("show"));
		Assert.True(Object.FindObjectOfType<Tutorial_Manager>() == null);
		Assert.True(PhotonNetwork.connected && !PhotonNetwork.offlineMode);
	}
}
