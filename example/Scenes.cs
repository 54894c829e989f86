// Stands in for the Unity project's scene and prefab files (not part of the game): builds the menu
// scene, the maps and the prefabs as their objects would stand there, with the game's data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab as plain object trees in code. Register must run before any scene
/// loads, because BuildMenu reads the prefabs that Register stores in the static fields. Host.Start
/// calls Register just before SceneManager.LoadScene(0).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order of this array sets the build indexes. Desert gets index 1 and Depot gets index 2,
	/// because Register gives each map its position plus one.
	/// </summary>
	public static readonly string[] MapNames = { "Desert", "Depot" };

	// name, round duration, level for unlock, gold for unlock
	static readonly (_GameMode mode, int duration, int level, int gold)[] modeData = {
		(_GameMode.TDM, 300, 1, 0), (_GameMode.FFA, 300, 1, 0), (_GameMode.DEFUSE, 180, 2, 1),
		(_GameMode.AK47, 300, 3, 4), (_GameMode.KNIFE, 300, 4, 5), (_GameMode.AWP, 300, 5, 6) };

	// name, cost, clip, reserve, seconds between shots, aim field of view (35: no scope), damage
	static readonly (string name, int cost, int clip, int reserve, float rate, float fov, int damage)[] primaryData = {
		("MAC10", 1400, 30, 100, 0.07f, 35, 29), ("P90", 2350, 50, 100, 0.07f, 35, 26), ("MP5", 1500, 30, 120, 0.08f, 35, 26),
		("AK47", 2700, 30, 90, 0.1f, 35, 36), ("M4A1", 3100, 30, 90, 0.09f, 35, 33), ("SG552", 3500, 30, 90, 0.09f, 35, 33),
		("AUG", 3500, 30, 90, 0.09f, 35, 32), ("M3", 1700, 8, 32, 0.9f, 35, 80), ("XM1014", 3000, 7, 32, 0.25f, 35, 60),
		("SCOUT", 2750, 10, 90, 1.25f, 20, 75), ("SG550", 4200, 30, 90, 0.25f, 20, 70), ("AWP", 4750, 10, 30, 1.5f, 15, 115),
		("M249", 5750, 100, 200, 0.08f, 35, 32), ("FAMAS", 2250, 25, 90, 0.09f, 35, 30) };
	/// <summary>
	/// Each name in this table and in primaryData must match a SecondaryWeapon or PrimaryWeapon
	/// member. PlayerPrefab passes the names to Enum.Parse, which throws on any name with no
	/// matching member. The kill feed's sprite array also follows the order of these two tables.
	/// </summary>
	static readonly (string name, int cost, int clip, int reserve, float rate, float fov, int damage)[] secondaryData = {
		("USP45", 500, 12, 100, 0.15f, 35, 34), ("P228", 600, 13, 52, 0.15f, 35, 32), ("FIVESEVEN", 750, 20, 100, 0.15f, 35, 25),
		("DEAGLE", 650, 7, 35, 0.25f, 35, 54), ("ELITE", 800, 30, 120, 0.12f, 35, 36) };

	// the main menu's weapon shop: one tab a weapon type, each weapon with its unlock cost
	static readonly (string tab, (string weapon, int cost)[] items)[] shopData = {
		("Pistol", new[] { ("USP45", 0), ("P228", 0), ("FIVESEVEN", 1500), ("DEAGLE", 1800), ("ELITE", 2000) }),
		("Smg", new[] { ("MAC10", 1200), ("P90", 2500), ("MP5", 0), ("M249", 4000) }),
		("Rifle", new[] { ("AK47", 3000), ("M4A1", 3000), ("SG552", 3500), ("AUG", 3500), ("FAMAS", 0) }),
		("Shotgun", new[] { ("M3", 0), ("XM1014", 2000) }),
		("Sniper", new[] { ("SCOUT", 0), ("SG550", 4000), ("AWP", 5000) }),
		("Equipment", new[] { ("GRENADE", 500), ("FLASH", 500) }) };

	/// <summary>
	/// These fields are null until Register fills them. BuildMenu copies all three onto MainMenu,
	/// so building the menu before Register would leave MainMenu with null prefabs.
	/// </summary>
	static GameObject roomControllerPrefab, roomListItemPrefab, grenadeSpotPrefab;

	public static int RoundDuration(string modeName)
	{
		// The match is case-sensitive against the enum name, so "DEFUSE" gives 180 and "TDM" gives
		// 300. An unknown name makes First throw InvalidOperationException; the room command in
		// Host reaches this with its MODE word.
		return modeData.First(m => m.mode.ToString() == modeName).duration;
	}

	/// <summary>The prefabs (assets) and the build settings' scenes: the menu is index 0.</summary>
	public static void Register()
	{
		GameObject player = PlayerPrefab();
		// The player prefab is registered under its own name, "Player". A lookup by that name,
		// such as PhotonNetwork.InstantiateFor with playerPrefab.name, can then find it.
		Resources.Register(player.name, player);
		// The room controller prefab keeps a reference to the player prefab in rc.playerPrefab, so
		// the player must be built first.
		roomControllerPrefab = RoomControllerPrefab(player);
		roomListItemPrefab = Asset("RoomListItem");
		// Fill runs after AddComponent, so the RoomListItem's unset public UI fields become
		// children of the prefab itself.
		Fill(roomListItemPrefab.AddComponent<RoomListItem>());
		grenadeSpotPrefab = Asset("GrenadeSpot");
		grenadeSpotPrefab.AddComponent<GrenadeSpot>();

		// Scene index 0 is the menu, and the maps take 1 and up. The indexes 3 to 5 below are
		// fixed, so they only follow the maps while MapNames holds exactly two entries.
		SceneManager.RegisterScene("MainMenu", 0, BuildMenu);
		for (int i = 0; i < MapNames.Length; i++)
		{
			// The name is copied into a variable declared inside the loop body. Each lambda then
			// captures its own map name, instead of sharing the loop counter, which would read 2
			// by the time any scene loads.
			string map = MapNames[i];
			SceneManager.RegisterScene(map, i + 1, () => BuildMap(map));
		}
		SceneManager.RegisterScene("Tutorial", 3, BuildTutorial);
		SceneManager.RegisterScene("WeaponTestScene", 4, BuildWeaponTestScene);
		SceneManager.RegisterScene("AdmobTest", 5, () => new GameObject("AdmobTest"));
	}

	#region Menu scene

	static void BuildMenu()
	{
		GameObject menuObject = new GameObject("MainMenu");
		MainMenuUI ui = menuObject.AddComponent<MainMenuUI>();
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		// Fill must run before the reparenting loop. Until then each UI field is null, and
		// GetValue would hand the loop nothing to move.
		Fill(ui);
		// each text, input, button and slider sits on the panel its section names
		foreach (FieldInfo field in typeof(MainMenuUI).GetFields().Where(f => f.Name.Split('_').Length > 2 && !f.Name.StartsWith("panel_")))
		{
			// The second part of the field name picks the panel. For example,
			// "text_createRoom_killLimit" splits into three parts, giving the section "createRoom"
			// and the panel field panel_createRoom. Fields with no matching panel field stay
			// directly under the MainMenu object.
			string section = field.Name.Split('_')[1];
			FieldInfo panel = typeof(MainMenuUI).GetField("panel_" + section);
			if (panel != null)
				((Component)field.GetValue(ui)).transform.SetParent(((GameObject)panel.GetValue(ui)).transform, false);
		}
		// text_loadingInfo has only one underscore, so the loop's filter (more than two parts)
		// skips it. It is moved onto the loading panel by hand here.
		ui.text_loadingInfo.transform.SetParent(ui.panel_loading.transform, false);
		// Every panel starts inactive. Host's show command walks only active objects, so a panel
		// and its contents appear only once something activates it.
		foreach (FieldInfo field in typeof(MainMenuUI).GetFields().Where(f => f.Name.StartsWith("panel_")))
			((GameObject)field.GetValue(ui)).SetActive(false);

		menu.roomControllerPrefab = roomControllerPrefab;
		menu.roomListItemPrefab = roomListItemPrefab;
		menu.GrenadeSpotPrefab = grenadeSpotPrefab;
		menu.roomListParent = New("RoomListContent", ui.panel_roomList.transform).transform;
		// Each map gets a preview sprite named after it with "Preview" appended, such as
		// "DesertPreview".
		menu.availableMaps = MapNames.Select(name => new Map { mapName = name, mapPreview = new Sprite(name + "Preview") }).ToArray();
		// There is one GameMode entry per modeData row, in table order. Each entry's button is
		// placed under the quick play panel.
		menu.gameModes = modeData.Select(data => GameModeEntry(data.mode, data.duration, data.level, data.gold, ui.panel_quickPlay.transform)).ToArray();

		ui.weaponMenus = shopData.Select(tab => WeaponTab(tab.tab, tab.items, ui.panel_weaponUnlock.transform)).ToArray();
		ui.text_createRoom_killLimit.text = "50";

		// Quality runs from 3 to 5 in whole steps and starts at 3. Touch speed runs from 0.1 to 2
		// and starts at 0.4. Menu music runs from 0 to 1 and starts at full volume.
		Setup(ui.slider_options_quality, 3, 5, 3, true, menu.Change_Options_Quality);
		Setup(ui.slider_options_touchSpeed, 0.1f, 2f, 0.4f, false, menu.Change_Options_TouchSpeed);
		Setup(ui.slider_options_menuMusic, 0f, 1f, 1f, false, menu.Change_Options_MenuMusicVolume);
		// Host's type command invokes onValueChanged and then onEndEdit. These two listeners
		// discard the text and call the menu's own handlers, which read the field themselves.
		ui.input_mainMenu_playerName.onValueChanged.AddListener(text => menu.Change_MainMenu_PlayerName());
		ui.input_mainMenu_playerName.onEndEdit.AddListener(text => menu.ChangeEnd_MainMenu_PlayerName());

		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		// Both audio sources are assigned before Fill. Fill skips fields that are already set, so
		// these sources are kept.
		soundManager.MainThemeSource = New("MainTheme", sound.transform).AddComponent<AudioSource>();
		soundManager.MainThemeSource.clip = new AudioClip("MainTheme");
		soundManager.MainThemeSource.loop = true;
		soundManager.effectsSource = New("Effects", sound.transform).AddComponent<AudioSource>();
		soundManager.effectsSource.playOnAwake = false;
		Fill(soundManager);

		GameObject shopTutorialObject = new GameObject("WeaponShopTutorial");
		Tutorial_WeaponShop shopTutorial = shopTutorialObject.AddComponent<Tutorial_WeaponShop>();
		shopTutorial.tutorialPanel = New("tutorialPanel", shopTutorialObject.transform);
		shopTutorial.Highlight_WeaponShopButton = Make<Image>("WeaponShopButton", shopTutorial.tutorialPanel.transform);
		// The tutorial panel is hidden along with its highlight image, which sits under it.
		shopTutorial.tutorialPanel.SetActive(false);

		GameObject testTools = new GameObject("TestTools");
		// TestMainMenu and TestVersion get their UI fields from Fill. TestAdmob and UniRate are
		// added bare.
		Fill(testTools.AddComponent<TestMainMenu>());
		Fill(testTools.AddComponent<TestVersion>());
		testTools.AddComponent<TestAdmob>();
		new GameObject("UniRate").AddComponent<UniRate>();
	}

	static GameMode GameModeEntry(_GameMode mode, int duration, int level, int gold, Transform parent)
	{
		GameObject button = New("GameMode_" + mode, parent);
		// Only AK47, KNIFE and AWP count as weapon modes. weaponGameMode is still filled for every
		// mode: KNIFE gets WeaponType.Special, AWP gets Primary with PrimaryWeapon.AWP, and every
		// other mode gets Primary with AK47.
		bool weaponMode = mode == _GameMode.AK47 || mode == _GameMode.KNIFE || mode == _GameMode.AWP;
		return new GameMode {
			gameMode = mode, roundDuration = duration, levelForUnlock = level, goldForUnlock = gold,
			GameModeImage = button.AddComponent<Image>(), GameModeButton = button.AddComponent<Button>(),
			GameModeNameText = Make<Text>("Name", button.transform), LockImage = Make<Image>("Lock", button.transform),
			RemainedRoundText = Make<Text>("RemainedRounds", button.transform), isWeaponMode = weaponMode,
			weaponGameMode = new WeaponGameMode {
				weaponModeType = mode == _GameMode.KNIFE ? WeaponType.Special : WeaponType.Primary,
				primaryWeaponMode = mode == _GameMode.AWP ? PrimaryWeapon.AWP : PrimaryWeapon.AK47,
				secondaryWeaponMode = SecondaryWeapon.USP45, specialWeaponMode = SpecialWeapon.KNIFE } };
	}

	static GameObject WeaponTab(string tabName, (string weapon, int cost)[] items, Transform parent)
	{
		// The tab object is named after its shop tab, for example "WeaponTab_Rifle". Each weapon
		// becomes a child "Weapon_NAME" carrying its unlock cost from shopData.
		GameObject tab = New("WeaponTab_" + tabName, parent);
		foreach (var item in items)
		{
			WeaponMenuItem menuItem = New("Weapon_" + item.weapon, tab.transform).AddComponent<WeaponMenuItem>();
			menuItem.weaponName = item.weapon;
			menuItem.unlockCost = item.cost;
			// Fill comes after the name and cost are set. Its generated children then sit under
			// this weapon's object.
			Fill(menuItem);
		}
		return tab;
	}

	/// <summary>
	/// Setup sets the range and wholeNumbers before the value, so the start value is taken within
	/// the new range. It adds the listener last, so setting the start value runs no change handler.
	/// </summary>
	static void Setup(Slider slider, float min, float max, float value, bool wholeNumbers, Action changed)
	{
		slider.minValue = min;
		slider.maxValue = max;
		slider.wholeNumbers = wholeNumbers;
		slider.value = value;
		// The slider's new value is dropped; each handler reads the slider itself.
		slider.onValueChanged.AddListener(v => changed());
	}

	#endregion

	#region Maps

	/// <summary>
	/// Builds one flat arena used by every map. Spawn sets "SpawnPoints" and "SpawnPointsDefuse"
	/// each put team A at x 2 and 4 with z -20, and team B at the same x with z 20. Grenade points
	/// sit at x ±5, and the welcome camera at (0, 8, -25).
	/// </summary>
	static Transform BuildMap(string mapName)
	{
		Transform points = New("_ReferencePoints", null).transform;
		Place(New("WelcomeCamera", points), 0, 8, -25);
		GameObject grenades = New("Hegrenades", points);
		Place(New("Hegrenade1", grenades.transform), 5, 0, 0);
		Place(New("Hegrenade2", grenades.transform), -5, 0, 0);
		foreach (string setName in new[] { "SpawnPoints", "SpawnPointsDefuse" })
		{
			GameObject set = New(setName, points);
			for (int i = 1; i <= 2; i++)
			{
				Place(New("TeamASpawn" + i, set.transform), i * 2, 0, -20);
				Place(New("TeamBSpawn" + i, set.transform), i * 2, 0, 20);
			}
		}
		Place(New("SpawnPoint", points), 0, 0, 0);
		// the floor, and the walls around it
		Box(New("Floor", null), 0, -0.5f, 0, 60, 1, 60);
		Box(New("WallNorth", null), 0, 2, 30, 60, 4, 1);
		Box(New("WallSouth", null), 0, 2, -30, 60, 4, 1);
		Box(New("WallEast", null), 30, 2, 0, 1, 4, 60);
		Box(New("WallWest", null), -30, 2, 0, 1, 4, 60);
		foreach (string site in new[] { "A", "B" })
		{
			GameObject bombSite = New(site, null);
			// Each bomb site is tagged with its own name, so a lookup by tag "A" or "B" finds it.
			// Site A is at x 10 and site B at x -10, both at z 10.
			bombSite.tag = site;
			Place(bombSite, site == "A" ? 10 : -10, 0, 10);
		}
		// Returns the _ReferencePoints root. The registered scene lambdas discard it.
		return points;
	}

	static void BuildTutorial()
	{
		// The tutorial reuses the arena, adding a tutorial manager and a bomb 5 units ahead of the
		// origin.
		BuildMap("Tutorial");
		new GameObject("TutorialManager").AddComponent<Tutorial_Manager>();
		Place(New("TutorialBomb", null), 0, 0, 5).AddComponent<Tutorial_C4>();
	}

	static void BuildWeaponTestScene()
	{
		BuildMap("WeaponTestScene");
		TestNextWeapon test = new GameObject("TestNextWeapon").AddComponent<TestNextWeapon>();
		// Fill creates sensitivitySlider first, which Setup then configures with the same range as
		// the menu's touch speed slider.
		Fill(test);
		Setup(test.sensitivitySlider, 0.1f, 2f, 0.4f, false, test.OnSliderValueChanged);
	}

	#endregion

	#region Prefabs

	static GameObject PlayerPrefab()
	{
		GameObject player = Asset("Player");
		player.AddComponent<PhotonView>();
		PlayerNetwork network = player.AddComponent<PlayerNetwork>();
		PlayerWeapons weapons = player.AddComponent<PlayerWeapons>();
		network.playerWeapons = weapons;
		FPSController controller = player.AddComponent<FPSController>();
		// The camera sits at eye height 1.7, matching the first person view point. The third
		// person point is 2.5 up and 3 behind.
		GameObject camera = Place(New("PlayerCamera", player.transform), 0, 1.7f, 0);
		camera.AddComponent<Camera>();
		controller.playerCamera = camera.transform;
		controller.cameraPoints.Add(Place(New("FirstPersonView", player.transform), 0, 1.7f, 0).transform);
		controller.cameraPoints.Add(Place(New("ThirdPersonView", player.transform), 0, 2.5f, -3f).transform);
		// the body holds the camera, so our own aim starts inside it; the head stands out of the body
		Box(player, 0, 0, 0, 0.8f, 1.8f, 0.8f).center = new Vector3(0, 0.9f, 0);
		network.headCollider = Box(New("Head", player.transform), 0, 1.65f, 0, 1f, 0.4f, 1f);
		// Every weapon object is parented to the camera and starts inactive.
		Transform hands = camera.transform;

		// Two placeholder primaries take indexes 0 and 1. Each real weapon's weaponIndex comes
		// from its enum value, not from its position in the list.
		weapons.primaryWeapons.Add(Weapon(hands, "NoPrimary0", 0, FPSWeapon.WeaponType.Primary, PlayerWeapons.FireType.Gun, 0, 0, 0, 0, 35));
		weapons.primaryWeapons.Add(Weapon(hands, "NoPrimary1", 1, FPSWeapon.WeaponType.Primary, PlayerWeapons.FireType.Gun, 0, 0, 0, 0, 35));
		foreach (var w in primaryData)
			weapons.primaryWeapons.Add(Weapon(hands, w.name, (int)Enum.Parse<PrimaryWeapon>(w.name), FPSWeapon.WeaponType.Primary, PlayerWeapons.FireType.Gun, w.cost, w.clip, w.reserve, w.rate, w.fov, w.damage));
		foreach (var w in secondaryData)
			weapons.secondaryWeapons.Add(Weapon(hands, w.name, (int)Enum.Parse<SecondaryWeapon>(w.name), FPSWeapon.WeaponType.Secondary, PlayerWeapons.FireType.Gun, w.cost, w.clip, w.reserve, w.rate, w.fov, w.damage));
		weapons.specialWeapons.Add(Weapon(hands, "KNIFE", 0, FPSWeapon.WeaponType.Special, PlayerWeapons.FireType.Knife, 0, 0, 0, 0.5f, 35, 50));
		// The knife's bullet range is cut to 2 and it deals 50 damage with 0.5 seconds between
		// swings.
		weapons.specialWeapons[0].firstPersonWeapon.bulletRange = 2;
		weapons.Grenade.Add(Weapon(hands, "NoGrenade", 0, FPSWeapon.WeaponType.Grenade, PlayerWeapons.FireType.GRENADE_LAUNCHER, 0, 0, 0, 0, 35));
		// The grenade lists hold a placeholder at index 0 and GRENADE at index 1, costing 300. The
		// flash list holds two placeholders, then FLASH at index 2, costing 200.
		weapons.Grenade.Add(Weapon(hands, "GRENADE", 1, FPSWeapon.WeaponType.Grenade, PlayerWeapons.FireType.GRENADE_LAUNCHER, 300, 0, 0, 0, 35));
		weapons.Flash.Add(Weapon(hands, "NoFlash0", 0, FPSWeapon.WeaponType.Flash, PlayerWeapons.FireType.FlashBang, 0, 0, 0, 0, 35));
		weapons.Flash.Add(Weapon(hands, "NoFlash1", 1, FPSWeapon.WeaponType.Flash, PlayerWeapons.FireType.FlashBang, 0, 0, 0, 0, 35));
		weapons.Flash.Add(Weapon(hands, "FLASH", 2, FPSWeapon.WeaponType.Flash, PlayerWeapons.FireType.FlashBang, 200, 0, 0, 0, 35));
		weapons.C4.Add(Weapon(hands, "C4", 0, FPSWeapon.WeaponType.C4, PlayerWeapons.FireType.C4, 0, 0, 0, 0, 35));
		return player;
	}

	/// <summary>
	/// The clip value fills both clipSize and bulletsPerClip. Any fov other than 35 marks a scoped
	/// weapon and gets a "Scope" sprite: SCOUT at 20 gets one, AK47 at 35 gets null. The cost goes
	/// on the WeaponSet, not the FPSWeapon.
	/// </summary>
	static PlayerWeapons.WeaponSet Weapon(Transform hands, string name, int index, FPSWeapon.WeaponType type, PlayerWeapons.FireType fireType, int cost, int clip, int reserve, float rate, float fov, int damage = 0)
	{
		FPSWeapon weapon = New(name, hands).AddComponent<FPSWeapon>();
		weapon.weaponName = name;
		weapon.weaponIndex = index;
		weapon.weaponType = type;
		weapon.weaponImage = new Sprite(name);
		weapon.wSettings = new FPSWeapon.WeaponSettings { fireType = fireType, clipSize = clip, bulletsPerClip = clip,
			reserveBullets = reserve, fireRate = rate, aimFOV = fov, damage = damage, scopeTexture = fov != 35 ? new Sprite("Scope") : null };
		weapon.gameObject.SetActive(false);
		return new PlayerWeapons.WeaponSet { firstPersonWeapon = weapon, weaponCost = cost };
	}

	/// <summary>
	/// The room controller with its HUD (RoomUI), buy menu, scoreboard, chat, ray casts, particle pool
	/// and spawn button, as MainMenu.OnLevelWasLoaded instantiates it on a map.
	/// </summary>
	static GameObject RoomControllerPrefab(GameObject player)
	{
		GameObject root = Asset("RoomController");
		root.AddComponent<PhotonView>();
		RoomController rc = root.AddComponent<RoomController>();
		RoomUI ru = root.AddComponent<RoomUI>();
		BuyMenu bm = root.AddComponent<BuyMenu>();
		Scoreboard sb = root.AddComponent<Scoreboard>();
		MultiplayerChat mc = root.AddComponent<MultiplayerChat>();
		root.AddComponent<RaycastManager>();
		ObjectPooler pooler = root.AddComponent<ObjectPooler>();
		Test_SpawnButton spawn = root.AddComponent<Test_SpawnButton>();

		rc.playerPrefab = player;
		rc.eventSystem = New("EventSystem", root.transform).AddComponent<EventSystem>();
		GameObject welcome = New("WelcomeCamera", root.transform);
		rc.welcomeCamera = welcome.AddComponent<Camera>();
		rc.cameraMouseLook = welcome.AddComponent<CameraMouseLook>();
		rc.miniMapPlayers = New("MiniMapPlayers", root.transform).AddComponent<MiniMapFollow>();
		rc.miniMapConstants = New("MiniMapConstants", root.transform).AddComponent<MiniMapFollow>();

		// HUD
		ru.lookPad = Make<Image>("lookPad", root.transform).gameObject;
		ru.lookPad.AddComponent<SuperTouchZone>();
		ru.weaponSwipe = Make<Image>("WeaponSwipe", root.transform).gameObject.AddComponent<WeaponSwipe>();
		ru.tutorialPanel = New("tutorialPanel", root.transform);
		Transform tutorial = ru.tutorialPanel.transform;
		// The order of these names sets the array index, so index 6 is HighlightSwipe, the one
		// given an Outline below.
		ru.tutorialButtons = new[] { "Joystick", "Fire", "Buy", "Jump", "Crouch", "Defuse", "Swipe", "Reload" }
			.Select(name => Make<Image>("Highlight" + name, tutorial)).ToArray();
		ru.tutorialButtons[6].gameObject.AddComponent<Outline>();
		foreach (string name in new[] { "tutorialLoadingPanel", "tutorialLookAroundPanel", "tutorialMovementPanel", "tutorialLookAroundTip",
			"tutorialMovementTip", "tutorialWeaponSwipeTip", "tutorialReloadTip", "tutorialIndicatorOn", "tutorialIndicatorOff", "tutorialBlackPanel" })
		{
			Image image = Make<Image>(name, tutorial);
			// Each name must be a public RoomUI field that can hold an Image. Otherwise GetField
			// returns null or SetValue throws, and prefab building stops.
			typeof(RoomUI).GetField(name).SetValue(ru, image);
			image.gameObject.SetActive(false);
		}
		ru.tutorialInfoText = Make<Text>("tutorialInfoText", Make<Image>("TutorialInfo", tutorial).transform);
		// The info text lives inside the TutorialInfo image, and it is that parent image that is
		// hidden.
		ru.tutorialInfoText.transform.parent.gameObject.SetActive(false);
		ru.counterColor = new Color(0.3f, 0.5f, 1f);
		ru.teroristColor = new Color(1f, 0.4f, 0.3f);
		ru.ffaPlayerColor = Color.yellow;
		ru.killSayTextColor = Color.white;
		// Fill runs after the explicit assignments above, so those are kept. Every field it
		// creates lands directly under the root object.
		Fill(ru);
		// This undoes whatever Fill gave scopeTextureTmp, so the field starts empty.
		ru.scopeTextureTmp = null;
		// The reward texts are moved under their panels only after Fill has created them.
		ru.rewardPanelWithKillCash.transform.SetParent(ru.rewardPanel.transform, false);
		ru.rewardPanelWithoutKillCash.transform.SetParent(ru.rewardPanel.transform, false);
		foreach (Text text in new[] { ru.teamRewardCashText, ru.killRewardCashText, ru.killCountInfoText, ru.totalRewardText })
			text.transform.SetParent(ru.rewardPanelWithKillCash.transform, false);
		ru.totalRewardTextNoKillCash.transform.SetParent(ru.rewardPanelWithoutKillCash.transform, false);
		ru.leaveRoomAttentionCash.transform.SetParent(ru.leaveRoomAttentionPanel.transform, false);
		// Each listed RoomUI field is hidden. GameObjectOf accepts both GameObject fields and
		// component fields.
		foreach (string name in new[] { "pausePanel", "leavingRoomPanel", "leaveRoomAttentionPanel", "rewardPanel", "sniperScope", "winImage",
			"killedShowText", "ffaWinText", "teamChangedText", "bombHaveText", "bombPlantedText", "bombDiffusedText", "roundBombIcon", "BombI",
			"BombBorderI", "respawnTimeText", "SpawnButton", "panel_NativeAd_RespawnScreen", "shieldArea", "tutorialPanel", "fireButton",
			"jumpButton", "crouchButton", "aimButton", "switchWeaponButton", "grenadeButton", "flashButton", "c4Button", "diffuseButton",
			"cameraButton", "buyMenuButton", "moveJoystick", "lookPad", "radarArea", "crosshairRoot" })
			GameObjectOf(typeof(RoomUI).GetField(name).GetValue(ru)).SetActive(false);
		spawn.rc = rc;
		spawn.spawnButton = ru.SpawnButton;
		// The HUD spawn button calls Test_SpawnButton, which holds the room controller and the
		// button.
		ru.SpawnButton.onClick.AddListener(spawn.Click_SpawnPlayerButton);

		// buy menu: a tab a weapon type; each cost text sits on its weapon button beside the weapon's image
		bm.buyMenuPanel = New("buyMenuPanel", root.transform);
		Transform buyPanel = bm.buyMenuPanel.transform;
		// There are six weapon lists and six type buttons. Cost texts go on list 2 for primaries,
		// list 0 for secondaries and list 5 for specials.
		bm.weaponListsPanels = Enumerable.Range(0, 6).Select(i => New("WeaponList" + i, buyPanel)).ToArray();
		bm.weaponTypesButtons = Enumerable.Range(0, 6).Select(i => (GameObject)Make(typeof(GameObject), "WeaponTypeButton" + i, buyPanel)).ToArray();
		// The 16 primary cost texts match the player's primary list: two placeholders plus the 14
		// rows of primaryData. The 5 secondary texts match secondaryData.
		bm.primaryWeaponCostTexts = CostTexts("Primary", 16, bm.weaponListsPanels[2].transform);
		bm.secondaryWeaponCostTexts = CostTexts("Secondary", 5, bm.weaponListsPanels[0].transform);
		bm.specialWeaponCostTexts = CostTexts("Special", 3, bm.weaponListsPanels[5].transform);
		bm.menuExitButton = (GameObject)Make(typeof(GameObject), "menuExitButton", buyPanel);
		bm.freeDollarText = Make<Text>("freeDollarText", buyPanel);
		bm.availableWeaponColor = Color.green;
		bm.notAvailableWeaponColor = Color.red;
		bm.lockedWeaponColor = Color.gray;
		bm.equippedWeaponColor = Color.yellow;
		bm.weaponTypeSelectedColor = Color.white;
		// Fill comes after the panel and lists are built, so only fields still unset get generic
		// children. The panel is hidden afterwards.
		Fill(bm);
		bm.buyMenuPanel.SetActive(false);

		// scoreboard and team selection
		sb.teamSelectPanel = New("teamSelectPanel", root.transform);
		sb.teamSelect_CounterButton = (Button)Make(typeof(Button), "CounterButton", sb.teamSelectPanel.transform);
		sb.teamSelect_TeroristButton = (Button)Make(typeof(Button), "TerroristButton", sb.teamSelectPanel.transform);
		sb.scoreBoardPanel = Make<Image>("scoreBoardPanel", root.transform).gameObject;
		Transform board = sb.scoreBoardPanel.transform;
		sb.scrHeaderInfoText = Make<Text>("Header", board);
		sb.scoreboardPanel_ExitButton = (GameObject)Make(typeof(GameObject), "ExitButton", board);
		sb.scoreboardPanel_Counters = New("Counters", board);
		sb.scrCountersListParent = Make<RectTransform>("List", sb.scoreboardPanel_Counters.transform);
		sb.scoreboardPanel_Terrorists = New("Terrorists", board);
		sb.scrTeroristListParent = Make<RectTransform>("List", sb.scoreboardPanel_Terrorists.transform);
		sb.scoreboardPanel_FFA = New("FFA", board);
		sb.scrFFAPlayerListParent = Make<RectTransform>("List", sb.scoreboardPanel_FFA.transform);
		sb.scrListItemPrefab = Asset("ScoreboardRow");
		// The scoreboard row is an asset, and Fill gives its item script children on that asset.
		Fill(sb.scrListItemPrefab.AddComponent<ScoreboardListItem>());
		sb.teamSelectPanel.SetActive(false);
		sb.scoreBoardPanel.SetActive(false);

		// chat, kill and action feeds
		mc.killFeedPrefab = Asset("KillFeedRow");
		KillFeed killFeed = mc.killFeedPrefab.AddComponent<KillFeed>();
		Fill(killFeed);
		// weaponSprites is an array, which Make does not build, so Fill leaves it null. It is set
		// here to 21 sprites: the 14 primaries, the 5 secondaries, then KNIFE and GRENADE, in that
		// order.
		killFeed.weaponSprites = primaryData.Select(w => w.name).Concat(secondaryData.Select(w => w.name)).Concat(new[] { "KNIFE", "GRENADE" })
			.Select(name => new Sprite(name)).ToArray();
		mc.actionFeedPrefab = Asset("ActionFeedRow");
		Fill(mc.actionFeedPrefab.AddComponent<ActionFeed>());
		mc.chatFeedPrefab = Asset("ChatFeedRow");
		Fill(mc.chatFeedPrefab.AddComponent<ChatFeed>());
		Fill(mc);

		pooler.concreteParticles = Asset("ConcreteParticles");
		pooler.concreteParticles.AddComponent<PoolObject>();
		// The pooler keeps at most 5 concrete particle objects, built from a template holding a
		// PoolObject.
		pooler.maxConcrete = 5;
		return root;
	}

	static Text[] CostTexts(string kind, int count, Transform parent)
	{
		// Each weapon button gets an Image child and a Cost text. The texts come back in button
		// index order.
		return Enumerable.Range(0, count).Select(i => {
			GameObject button = Make<Image>(kind + "Button" + i, parent).gameObject;
			Make<Image>("Image", button.transform);
			return Make<Text>("Cost", button.transform);
		}).ToArray();
	}

	#endregion

	#region Building blocks

	static GameObject Asset(string name)
	{
		GameObject asset = new GameObject(name);
		asset.MarkAsAsset();
		return asset;
	}

	/// <summary>
	/// With a null parent the object stays at the scene root. SetParent with false keeps its local
	/// values unchanged.
	/// </summary>
	static GameObject New(string name, Transform parent)
	{
		GameObject created = new GameObject(name);
		if (parent != null)
			created.transform.SetParent(parent, false);
		return created;
	}

	static GameObject Place(GameObject target, float x, float y, float z)
	{
		// The position is local, so for a root object it is also the world position.
		target.transform.localPosition = new Vector3(x, y, z);
		return target;
	}

	static BoxCollider Box(GameObject target, float x, float y, float z, float width, float height, float depth)
	{
		// The collider keeps its default centre; only its size is set, in local units.
		BoxCollider box = Place(target, x, y, z).AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		return box;
	}

	static GameObject GameObjectOf(object value)
	{
		// A GameObject is returned as it is. Any other value must be a Component, or the cast
		// throws.
		return value as GameObject ?? ((Component)value).gameObject;
	}

	static T Make<T>(string name, Transform parent) where T : Component
	{
		return (T)Make(typeof(T), name, parent);
	}

	/// <summary>
	/// What the scene file holds for a UI field: a child object named after the field. A plain
	/// GameObject field gets an image with icon children and a label, as HUD buttons and message
	/// boxes have; a button gets its image, icon and label.
	/// </summary>
	static object Make(Type type, string name, Transform parent)
	{
		// Sprites and audio clips are made as plain assets named after the field, with no object
		// in the scene.
		if (type == typeof(Sprite))
			return new Sprite(name);
		if (type == typeof(AudioClip))
			return new AudioClip(name);
		if (type == typeof(GameObject) || type == typeof(Button))
		{
			GameObject made = New(name, parent);
			made.AddComponent<Image>();
			foreach (string part in new[] { "Icon", "Next", "Previous", "Extra" })
				Make<Image>(part, made.transform);
			Make<Text>("Label", made.transform);
			// A Button gets the same image, four icon children and a label as a plain GameObject
			// field, with the Button component added last.
			return type == typeof(Button) ? made.AddComponent<Button>() : (object)made;
		}
		if (type == typeof(Transform))
			return New(name, parent).transform;
		// The namespace check also covers UnityEngine.UI, so fields such as Text, Image, Slider
		// and RectTransform each get a child carrying that component.
		if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
			return New(name, parent).AddComponent(type);
		// For game types, primitives and arrays Make returns null, and Fill leaves such fields
		// unset.
		return null;
	}

	/// <summary>Gives each unset public UI field of the component a new child named after the field.</summary>
	static void Fill(Component component)
	{
		// Only public instance fields are visited, in the order reflection returns them.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields that are already set are skipped. Assigning a field before calling Fill
			// therefore keeps that value.
			if (field.GetValue(component) != null)
				continue;
			object made = Make(field.FieldType, field.Name, component.transform);
			if (made != null)
				field.SetValue(component, made);
		}
	}

	#endregion
}
