/*
 * Plays the in-room weapon features from the menu: buying and its cash checks, throwables,
 * switching, firing, reloading, aiming, moving, and the test scene's tools. Spawn gets each test
 * into a room on the counter team with a spawned player. Held reads the weapon in hand from that
 * player, so it needs Spawn to have run first. Most checks read the RoomController's fields
 * directly or match the "show" text against "name: value" lines.
 */
using CriticalStrike;
using UnityEngine;
using Xunit;

// The buy menu, the weapons in hand and the weapon test scene, played from the menu.
public class WeaponTests
{
	// Quick play of the mode (joining "Other" when the server has it), counter team, spawned.
	static RoomController Spawn(string mode)
	{
		// The waits cover joining, the respawn countdown and the spawn itself, so the returned
		// controller already has ourPlayer set.
		Launch.Do("call MainMenu Click_QuickPlay_GameModes " + mode, "wait 4", "call Scoreboard Click_TeamSelect_Counter", "wait 4",
			"call Test_SpawnButton Click_SpawnPlayerButton", "wait 1");
		return RoomController.Instance;
	}

	static string Held(RoomController rc)
	{
		return rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponName;
	}

	[Fact]
	public void BuyMenuSellsWeaponsGrenadeAndFlashForCash()
	{
		Launch.Later("PREFS_WEAPON_GRENADE s Unlocked", "PREFS_WEAPON_FLASH s Unlocked");
		// A room named Other made first is joined as a guest. Here cash starts at 1600, while in
		// the master's own room in the next test it is 800.
		Launch.Do("room Other Desert TDM CLOSE 2 10");
		RoomController rc = Spawn("TDM");
		BuyMenu bm = rc.bm;
		Assert.Equal(1600, rc.totalCash);

		// Opening the buy menu hides the banner, and button 2 shows list 2 alone. Cost colours
		// follow the cash: green for 1500 ≤ 1600, red for 1700 > 1600, gray when locked.
		Launch.Do("call BuyMenu Click_OpenBuyMenu", "call BuyMenu Click_WeaponTypeButton 2");
		Assert.False(AdManager.Instance.inGameAdManager.bannerVisible);
		Assert.True(bm.weaponListsPanels[2].activeSelf);
		Assert.False(bm.weaponListsPanels[0].activeSelf);
		Assert.Equal(Color.green, bm.primaryWeaponCostTexts[4].color);   // MP5 1500
		Assert.Equal(Color.red, bm.primaryWeaponCostTexts[9].color);     // M3 1700
		Assert.Equal(Color.gray, bm.primaryWeaponCostTexts[2].color);    // MAC10 locked

		// A guest's free dollars, once.
		Launch.Do("call BuyMenu Click_FreeDollarButton", "call BuyMenu Click_FreeDollarButton");
		Assert.Equal(2600, rc.totalCash);

		// Only one free-dollar click counts (1600 + 1000 = 2600). The MP5 then leaves 2600 − 1500
		// = 1100, closes the panel and brings the banner back.
		Launch.Do("call BuyMenu Click_Buy_PrimaryWeapon 4");
		Assert.Equal(1100, rc.totalCash);
		Assert.False(bm.buyMenuPanel.activeSelf);
		Assert.True(AdManager.Instance.inGameAdManager.bannerVisible);
		Launch.Do("wait 0.1");
		Assert.Equal("MP5", Held(rc));
		Assert.Contains("ammoText: 30 / 120", Launch.Do("show"));

		// Grenade 300 (1100 → 800), then flash 200 (800 → 600). The flash button then takes the
		// grenade button's place.
		Launch.Do("call BuyMenu Click_OpenBuyMenu", "call BuyMenu Click_Buy_Grenade", "wait 0.1");
		Assert.Equal(800, rc.totalCash);
		Assert.True(rc.ru.grenadeButton.activeSelf);
		Launch.Do("call BuyMenu Click_Buy_Flash", "wait 0.1");
		Assert.Equal(600, rc.totalCash);
		Assert.True(rc.ru.flashButton.activeSelf);
		Assert.False(rc.ru.grenadeButton.activeSelf);

		// Thrown: used up, the other one's button comes back, slot 1 once the fire button is let go.
		Launch.Do("call BuyMenu Close_BuyMenuButton", "call RoomUI Press_FlashButton", "wait 0.1");
		Assert.Equal("FLASH", Held(rc));
		// The flash count drops to 0 while Fire1 is still held. The grenade is used on release,
		// after which the MP5 comes back with 30 / 120 unchanged.
		Launch.Do("axis Fire1 1", "wait 0.2");
		Assert.Equal(0, rc.ourPlayer.playerWeapons.selectedFlash);
		Assert.True(rc.ru.grenadeButton.activeSelf);
		Launch.Do("axis Fire1 0", "wait 0.1", "call RoomUI Press_GrenadeButton", "wait 0.1");
		Assert.Equal("GRENADE", Held(rc));
		Launch.Do("axis Fire1 1", "wait 0.2", "axis Fire1 0", "wait 0.1");
		Assert.Equal(0, rc.ourPlayer.playerWeapons.selectedGrenade);
		Assert.False(rc.ru.grenadeButton.activeSelf);
		Assert.Equal("MP5", Held(rc));
		Assert.Contains("ammoText: 30 / 120", Launch.Do("show"));
	}

	[Fact]
	public void BuyMenuRefusesShortCashLockedWeaponsAndTheMastersFreeDollars()
	{
		// With no prefs seeded nothing extra is unlocked, and as master the free-dollar click
		// leaves the 800 as it is.
		Launch.Later();
		RoomController rc = Spawn("TDM");
		Assert.True(PhotonNetwork.isMasterClient);
		Launch.Do("call BuyMenu Click_OpenBuyMenu", "call BuyMenu Click_FreeDollarButton");
		Assert.Equal(800, rc.totalCash);

		// MP5 1500 > 800; FIVESEVEN 750 and FLASH 200 affordable but locked.
		Launch.Do("call BuyMenu Click_Buy_PrimaryWeapon 4", "call BuyMenu Click_Buy_SecondaryWeapon 2", "call BuyMenu Click_Buy_Flash", "wait 0.1");
		// Each refused buy leaves the cash, the USP45 in hand and the open panel unchanged.
		Assert.Equal(800, rc.totalCash);
		Assert.Equal("USP45", Held(rc));
		Assert.Equal(0, rc.ourPlayer.playerWeapons.selectedFlash);
		Assert.True(rc.bm.buyMenuPanel.activeSelf);
		Assert.Equal("Unlock at main menu", rc.bm.secondaryWeaponCostTexts[2].text);
	}

	[Fact]
	public void WeaponsSwitchFireReloadAimAndTheBodyMoves()
	{
		Launch.Later("PREFS_GAMEMODE_AWP s Unlocked");
		Launch.Do("room Other Desert AWP CLOSE 2 10");
		RoomController rc = Spawn("AWP");
		FPSController body = rc.ourPlayer.GetComponent<FPSController>();
		Assert.Equal("AWP", Held(rc));

		Launch.Do("call RoomUI Press_AimButton", "wait 0.1");
		Assert.True(rc.ru.sniperScope.gameObject.activeSelf);

		// Slots AWP, USP45, knife; both ways past the ends, by button and by swipe.
		Launch.Do("call RoomUI Press_NextWeaponButton", "wait 0.1");
		Assert.Equal("USP45", Held(rc));
		Assert.False(rc.ru.sniperScope.gameObject.activeSelf);
		// A swipe of 100 moves like the next button and −100 like the previous one. Past the knife
		// comes the AWP, and before the AWP comes the knife.
		Launch.Do("swipe 100", "wait 0.1");
		Assert.Equal("KNIFE", Held(rc));
		Launch.Do("call RoomUI Press_NextWeaponButton", "wait 0.1");
		Assert.Equal("AWP", Held(rc));
		Launch.Do("call RoomUI Press_PreviousWeaponButton", "wait 0.1");
		Assert.Equal("KNIFE", Held(rc));
		Launch.Do("swipe -100", "wait 0.1");
		Assert.Equal("USP45", Held(rc));

		// Twelve shots at the wall ahead, then the empty clip stays empty until reloaded.
		Launch.Do("axis Fire1 1", "wait 0.5");
		// After 0.5 s of held fire, 4 of the 12 rounds are spent (8 / 100). Three more seconds
		// empty the clip, and a reload refills it from the reserve: 100 − 12 = 88.
		Assert.Contains("ammoText: 8 / 100", Launch.Do("show"));
		Launch.Do("wait 3");
		Assert.Contains("ammoText: 0 / 100", Launch.Do("axis Fire1 0", "show"));
		Assert.Contains("ammoText: 12 / 88", Launch.Do("call RoomUI Press_ReloadButton", "show"));
		// The pooled hit effect must sit exactly at the screen-centre raycast point on WallNorth.
		RaycastHit wall = RaycastManager.instance.centerOfScreenRaycast.Value;
		Assert.Equal("WallNorth", wall.collider.name);
		Assert.Contains(Object.FindObjectsOfType<PoolObject>(), particle => particle.transform.position == wall.point);

		Vector3 start = rc.ourPlayer.transform.position;
		// Within 0.2 s the body rises, moves along +x and turns past yaw 0. Crouching puts the
		// camera below FollowCam[0] and lowers the collider under 1.8 and the head under 1.65.
		Launch.Do("call RoomUI Press_JumpButton", "call RoomUI Press_CrounchButton", "axis Horizontal 1", "axis Mouse X 1", "wait 0.2");
		Assert.True(rc.ourPlayer.transform.position.y > start.y);
		Assert.True(body.playerCamera.position.y < rc.FollowCam[0].position.y);
		Assert.True(body.GetComponent<BoxCollider>().size.y < 1.8f && rc.ourPlayer.headCollider.transform.localPosition.y < 1.65f);
		Assert.True(rc.ourPlayer.transform.position.x > start.x);
		Assert.True(rc.ourPlayer.transform.eulerAngles.y > 0);

		// After 0.4 s the body has landed at its start height, the camera button has moved the
		// view to FollowCam[1], and the collider is 1.8 high again.
		Launch.Do("axis Horizontal 0", "axis Mouse X 0", "call RoomUI Press_CrounchButton", "call RoomUI Click_CameraButton", "wait 0.4");
		Assert.Equal(start.y, rc.ourPlayer.transform.position.y);
		Assert.Equal(rc.FollowCam[1].position, body.playerCamera.position);
		Assert.Equal(1.8f, body.GetComponent<BoxCollider>().size.y, 3);
	}

	[Fact]
	public void WeaponTestSceneShowsAndSavesItsTools()
	{
		Launch.Later();
		Launch.Do("call TestMainMenu Click_TestMode", "wait 3", "call RoomUI Click_PauseButton", "call RoomUI Click_PauseMenu_FFAJoinGameButton",
			"wait 4", "call Test_SpawnButton Click_SpawnPlayerButton", "wait 1");
		Assert.Contains("weaponName: USP45", Launch.Do("show"));

		// Two presses move the primary index to 2 (MAC10). The secondary steps forward to P228 and
		// back to USP45.
		string shown = Launch.Do("call TestNextWeapon OnChangePrimaryWeapon true", "call TestNextWeapon OnChangePrimaryWeapon true", "wait 0.1", "show");
		Assert.Contains("weaponIndex: 2", shown);
		Assert.Contains("weaponName: MAC10", shown);
		Assert.Contains("weaponType: Primary", shown);
		Assert.Contains("weaponName: P228", Launch.Do("call TestNextWeapon OnChangeSecondaryWeapon true", "wait 0.1", "show"));
		Assert.Contains("weaponName: USP45", Launch.Do("call TestNextWeapon OnChangeSecondaryWeapon false", "wait 0.1", "show"));
		Assert.Contains("weaponName: KNIFE", Launch.Do("call TestNextWeapon GetKnife", "wait 0.1", "show"));
		Assert.Contains("weaponName: GRENADE", Launch.Do("call TestNextWeapon GetGrenade", "wait 0.1", "show"));
		Assert.Contains("weaponName: FLASH", Launch.Do("call TestNextWeapon GetFlash", "wait 0.1", "show"));
		Assert.Contains("weaponType: C4", Launch.Do("call TestNextWeapon GetC4", "wait 0.1", "show"));

		Assert.Contains("sensitivityValue: 1.5", Launch.Do("slider TestNextWeapon sensitivitySlider 1.5", "show"));
		Assert.Equal(1.5f, GameSettings.mouseSensitivity);
		Launch.Do("call TestNextWeapon OnButtonClicked 3");
		TestNextWeapon test = Object.FindObjectOfType<TestNextWeapon>();
		Assert.Equal(Color.green, test.thresholdButton3.GetComponent<UnityEngine.UI.Image>().color);
		Assert.Equal(3, RoomController.Instance.eventSystem.pixelDragThreshold);

		// Sensitivity and drag threshold are in PlayerPrefs once the room is left and the menu is
		// back, and a new TDM room applies the saved threshold of 3.
		Launch.Do("call RoomUI Click_PauseButton", "call RoomUI Click_PauseMenu_LeaveRoomButton", "call RoomUI Click_PauseMenu_LeaveRoomButton", "wait 11");
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("MouseSensitivity"));
		Assert.Equal(3, PlayerPrefs.GetInt("DragThreshold"));

		Launch.Do("call MainMenu Click_QuickPlay_GameModes TDM", "wait 4");
		Assert.Equal(3, RoomController.Instance.eventSystem.pixelDragThreshold);
	}
}
