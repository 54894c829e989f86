/*
 * Plays the main menu through text commands after filling the server with rooms, then checks where
 * each matchmaking path ends: the joined room, the loaded map scene and the game mode, or the
 * message shown on failure. Every fact starts with Launch.Later, which writes no game mode prefs,
 * so only TDM and FFA are playable unless a fact adds a pref for another mode. Each join is read
 * only after a "wait" command has given the connection and the scene load time to finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Finding, listing, searching and creating rooms from the menu, their failures, and the room set up on its map.
public class MatchmakingTests
{
	/// <summary>
	/// Looked up on each use because every launch makes a new MainMenu, and MainMenu.Instance is
	/// null once a map has loaded, so this is read only while the menu scene is up.
	/// </summary>
	static MainMenuUI UI { get { return MainMenu.Instance.UI; } }
	static LocalizationStrings Terms { get { return LocalizationStrings.Instance; } }

	/// <summary>
	/// A scene named after the map is what shows the map loaded, so a room joined on a map the
	/// build lacks, as in the back-button fact, would fail the second check.
	/// </summary>
	static void InRoom(string room, string map, string mode)
	{
		Assert.Equal(room, PhotonNetwork.room.Name);
		Assert.Equal(map, SceneManager.GetActiveScene().name);
		Assert.Equal(mode, GameSettings.currentGameMode.Name);
	}

	[Fact]
	public void QuickPlayJoinsTheFullestSuitableRoomWithDoubleMoney()
	{
		Launch.Later();
		// A room command gives name, map, mode, OPEN or CLOSE, current players, player limit and
		// an optional kill limit. Quick play skips R3 because it is OPEN, R4 because AWP is locked
		// and R5 because it is full at 10 of 10, then picks R2 with 7 players over R1 with 3.
		Launch.Do("room R1 Depot TDM CLOSE 3 10", "room R2 Desert FFA CLOSE 7 10", "room R3 Desert TDM OPEN 9 10",
			"room R4 Desert AWP CLOSE 8 10", "room R5 Depot TDM CLOSE 10 10", "call MainMenu Click_MainMenu_Play",
			"call MainMenu Click_QuickPlay_Random", "wait 5");
		InRoom("R2", "Desert", "FFA");
		// Joining a room that already exists starts us with 1600, twice the 800 we get in a room
		// we create ourselves.
		Assert.Equal(1600, PlayerPrefs.GetInt("StartMoney"));
		// The 7 players already in R2, plus us.
		Assert.Equal(8, PhotonNetwork.room.PlayerCount);
	}

	[Fact]
	public void QuickPlayWithNoSuitableRoomCreatesOneWithAnUnlockedMode()
	{
		Launch.Later();
		// None of these can be joined: AWP is locked, the second room is OPEN and the third is
		// full at 6 of 6.
		Launch.Do("room Locked Desert AWP CLOSE 3 10", "room Open Desert TDM OPEN 3 10", "room Full Desert TDM CLOSE 6 6",
			"call MainMenu Click_QuickPlay_Random", "wait 5");
		// With nothing to join, quick play creates its own room, so we are its master client and
		// start with 800.
		Assert.StartsWith("Room", PhotonNetwork.room.Name);
		Assert.Contains(GameSettings.currentGameMode.Name, new[] { "TDM", "FFA" });
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(800, PlayerPrefs.GetInt("StartMoney"));
	}

	[Fact]
	public void QuickPlayByModeOpensTheLockedPanelOrJoinsThatMode()
	{
		Launch.Later();
		// T is a TDM room and F an FFA room with a kill limit of 50; there is no DEFUSE room, and
		// DEFUSE is locked anyway.
		Launch.Do("room T Desert TDM CLOSE 8 10", "room F Depot FFA CLOSE 2 8 50", "call MainMenu Click_MainMenu_Play",
			"call MainMenu Click_QuickPlay_GameModes DEFUSE");
		// A locked mode opens the locked panel with that mode's name and keeps the QuickPlay panel
		// as the current one.
		Assert.True(UI.panel_lockedGameMode.activeSelf);
		Assert.Equal("DEFUSE", UI.text_lockedGameMode_name.text);
		Assert.Equal(MainMenuUI.Panel.QuickPlay, UI.currentActivePanel);

		Launch.Do("call MainMenu Click_UnlockPanel_ExitButton", "call MainMenu Click_QuickPlay_GameModes FFA", "wait 5");
		InRoom("F", "Depot", "FFA");
		// The seventh field of the room command becomes the room's KillLimit property.
		Assert.Equal(50, PhotonNetwork.room.CustomProperties["KillLimit"]);
	}

	[Fact]
	public void RoomListShowsJoinableRoomsAndJoinsFromARow()
	{
		Launch.Later();
		Launch.Do("call MainMenu Click_MainMenu_Play", "call MainMenu Click_QuickPlay_Custom", "call MainMenu Click_Custom_RoomList", "wait 3");
		// With no rooms on the server, the list area shows only the info message.
		Assert.Equal(Terms.NoRoomsCreated, UI.text_roomList_info.text);

		Launch.Do("room R1 Desert TDM CLOSE 3 10", "room R2 Depot FFA CLOSE 8 8 50", "room R3 Depot TDM OPEN 2 8",
			"room R4 Depot AWP CLOSE 2 8", "call MainMenu Click_RoomList_Refresh");
		// Refresh shows its message at once; the rows appear only after the wait.
		Assert.Equal(Terms.Refreshing, UI.text_roomList_info.text);
		Launch.Do("wait 3");
		RoomListItem[] rows = Object.FindObjectsOfType<RoomListItem>();
		// R3 (OPEN) and R4 (locked AWP) get no row, so only the two joinable rooms are listed, in
		// any order.
		Assert.Equal(new[] { "R1", "R2" }, rows.Select(r => r.roomNameText.text).OrderBy(n => n));
		Assert.False(UI.text_roomList_info.gameObject.activeSelf);
		// The counters still cover all four rooms: 4 rooms, and 3 + 8 + 2 + 2 = 15 players.
		Assert.Equal(new[] { "4", "15", "eu" }, new[] { UI.text_roomList_rooms.text, UI.text_roomList_players.text, UI.text_roomList_region.text });
		RoomListItem full = rows.Single(r => r.roomNameText.text == "R2");
		// A full room keeps its row, but its join button is off and it reads 8 / 8.
		Assert.False(full.joinButton.interactable);
		Assert.Equal("8 / 8", full.playersText.text);
		Assert.True(rows.Single(r => r.roomNameText.text == "R1").joinButton.interactable);

		rows.Single(r => r.roomNameText.text == "R1").Click_JoinRoom();
		Launch.Do("wait 2");
		InRoom("R1", "Desert", "TDM");
		// A room joined from the list also starts with the doubled 1600.
		Assert.Equal(1600, PlayerPrefs.GetInt("StartMoney"));
	}

	[Fact]
	public void SearchByNameTellsUnknownAndFullAndJoinsAFoundRoom()
	{
		Launch.Later();
		Launch.Do("room R1 Desert TDM CLOSE 3 10", "room R2 Depot FFA CLOSE 8 8", "call MainMenu Click_QuickPlay_Custom",
			"call MainMenu Click_Custom_RoomList", "wait 3", "type MainMenuUI input_roomList_searchRoomName Nope",
			"call MainMenu Click_RoomList_Search", "wait 4");
		// Each search waits 4 s. An unknown name and a full room each leave us in the menu with
		// their own message, and only R1, with 3 of 10 players, is joined.
		Assert.Equal(Terms.RoomWasNotFoundByName, UI.text_roomList_searchInfo.text);
		Launch.Do("type MainMenuUI input_roomList_searchRoomName R2", "call MainMenu Click_RoomList_Search", "wait 4");
		Assert.Equal(Terms.RoomFoundButFull, UI.text_roomList_searchInfo.text);
		Launch.Do("type MainMenuUI input_roomList_searchRoomName R1", "call MainMenu Click_RoomList_Search", "wait 5");
		InRoom("R1", "Desert", "TDM");
	}

	[Fact]
	public void CreateRoomMakesAndJoinsTheChosenRoom()
	{
		Launch.Later();
		Launch.Do("call MainMenu Click_QuickPlay_Custom", "call MainMenu Click_Custom_CreateNewRoom");
		// Both edge buttons start off, because the map starts on its first value and the player
		// limit on its last.
		Assert.Equal(MainMenuUI.Panel.CreateRoom, UI.currentActivePanel);
		Assert.False(UI.button_createRoom_mapPrevious.interactable);
		Assert.False(UI.button_createRoom_playerLimitNext.interactable);
		Launch.Do("call MainMenu Click_CreateRoom_Map_Next", "call MainMenu Click_CreateRoom_PlayerLimit_Previous",
			"call MainMenu Click_CreateRoom_GameMode_Next", "call MainMenu Click_CreateRoom_GameMode_Next",
			"call MainMenu Click_CreateRoom_KillLimit_Next", "call MainMenu Click_CreateRoom_PrivateRoom_Next");
		// only the unlocked modes TDM and FFA can be chosen at level 1
		Assert.Equal(new[] { "Depot", "8", "FFA", "75", "OPEN" }, new[] { UI.text_createRoom_map.text, UI.text_createRoom_playerLimit.text,
			UI.text_createRoom_gameMode.text, UI.text_createRoom_killLimit.text, UI.text_createRoom_privateRoom.text });
		// Map, mode and private setting are now on their last values, so their Next buttons are
		// off, while map Previous and player limit Next are back on.
		Assert.False(UI.button_createRoom_mapNext.interactable || UI.button_createRoom_gameModeNext.interactable || UI.button_createRoom_privateRoomNext.interactable);
		Assert.True(UI.button_createRoom_mapPrevious.interactable && UI.button_createRoom_playerLimitNext.interactable);

		// The chosen values travel into the room: MaxPlayers 8, KillLimit 75, SpecMode OPEN. A
		// room we create starts us with 800.
		Launch.Do("type MainMenuUI input_createRoom_roomName MyRoom", "call MainMenu Click_CreateRoom_Create", "wait 2");
		InRoom("MyRoom", "Depot", "FFA");
		Assert.Equal(8, PhotonNetwork.room.MaxPlayers);
		Assert.Equal(75, PhotonNetwork.room.CustomProperties["KillLimit"]);
		Assert.Equal("OPEN", PhotonNetwork.room.CustomProperties["SpecMode"]);
		Assert.Equal(800, PlayerPrefs.GetInt("StartMoney"));
	}

	[Fact]
	public void FailuresShowTheirMessages()
	{
		Launch.Later();
		// With the server down, quick play ends with the retry message in red in the loading text.
		Launch.Do("server down", "call MainMenu Click_QuickPlay_Random", "wait 5");
		Assert.Equal(Terms.ConnectionProblemTryAgain, UI.text_loadingInfo.text);
		Assert.Equal(Color.red, UI.text_loadingInfo.color);
		Assert.False(PhotonNetwork.inRoom);

		// The new room gets the name of the full room already on the server, and creating it shows
		// UnableConnectToServer.
		Launch.Do("server up", "room Full Desert TDM CLOSE 6 6", "call MainMenu Click_BackButton", "call MainMenu Click_Custom_CreateNewRoom",
			"type MainMenuUI input_createRoom_roomName Full", "call MainMenu Click_CreateRoom_Create", "wait 2");
		Assert.Equal(Terms.UnableConnectToServer, UI.text_loadingInfo.text);
		Assert.False(PhotonNetwork.inRoom);

		// the server goes away while the room list is being fetched
		Launch.Do("call MainMenu Click_BackButton", "call MainMenu Click_Custom_RoomList", "wait 1", "server down", "wait 3");
		Assert.Equal(Terms.ConnectionProblemTryAgain, UI.text_roomList_info.text);
	}

	[Fact]
	public void BackFromLoadingStopsTheSearchAndLeavesAJoinedRoom()
	{
		Launch.Later();
		// Back, one second into the search, returns to QuickPlay. Five seconds later we are still
		// not in R1, so the search stopped and was not only hidden.
		Launch.Do("room R1 Desert TDM CLOSE 3 10", "call MainMenu Click_QuickPlay_Random", "wait 1", "call MainMenu Click_BackButton", "wait 5");
		Assert.Equal(MainMenuUI.Panel.QuickPlay, UI.currentActivePanel);
		Assert.False(PhotonNetwork.inRoom);

		// a room on a map this build lacks: joined, but no map loads
		Launch.Do("room Odd Nowhere TDM CLOSE 5 10", "call MainMenu Click_QuickPlay_Random", "wait 5");
		Assert.Equal("Odd", PhotonNetwork.room.Name);
		Launch.Do("call MainMenu Click_BackButton", "wait 1");
		Assert.False(PhotonNetwork.inRoom);
		// Leaving gives our place back: Odd had 5 players, 6 while we were in it, and shows 5
		// again.
		Assert.Equal(5, PhotonServer.Rooms.Single(r => r.Name == "Odd").PlayerCount);
		Assert.Equal(MainMenuUI.Panel.QuickPlay, UI.currentActivePanel);
	}

	[Fact]
	public void TestModeJoinsTheHiddenTestRoom()
	{
		Launch.Later();
		Launch.Do("call TestMainMenu Click_TestMode", "wait 2");
		// Test mode ends in a hidden room (IsVisible false) on WeaponTestScene, in FFA, with kill
		// limit 100.
		InRoom("Model Test Room", "WeaponTestScene", "FFA");
		Assert.False(PhotonNetwork.room.IsVisible);
		Assert.Equal(100, PhotonNetwork.room.CustomProperties["KillLimit"]);
	}

	[Fact]
	public void RoomIsSetUpOnItsMapByGameMode()
	{
		// Each mode gets its own launch with that mode's pref set to Unlocked, because
		// Launch.Later writes no game mode prefs.
		foreach (string mode in new[] { "TDM", "DEFUSE", "AWP" })
		{
			Launch.Later("PREFS_GAMEMODE_" + mode + " s Unlocked");
			Launch.Do("call MainMenu Click_QuickPlay_GameModes " + mode, "wait 5");
			RoomController rc = RoomController.Instance;
			Assert.Equal(mode, GameSettings.currentGameMode.Name);
			// Grenade spots are expected on every map except in AWP, and each one holds this
			// room's RoomController.
			Assert.Equal(mode == "AWP" ? 0 : 2, Object.FindObjectsOfType<GrenadeSpot>().Length);
			Assert.All(Object.FindObjectsOfType<GrenadeSpot>(), spot => Assert.Same(rc, spot.rc));
			// Objects tagged A and B are expected in DEFUSE only.
			Assert.Equal(mode == "DEFUSE", GameObject.FindWithTag("A") != null && GameObject.FindWithTag("B") != null);
			// DEFUSE takes its team spawns from a different parent, with the same two names on
			// each team.
			string spawns = mode == "DEFUSE" ? "SpawnPointsDefuse" : "SpawnPoints";
			Assert.Equal(new[] { "TeamASpawn1", "TeamASpawn2" }, rc.teamASpawnPoints.Select(t => t.name));
			Assert.Equal(new[] { "TeamBSpawn1", "TeamBSpawn2" }, rc.teamBSpawnPoints.Select(t => t.name));
			Assert.All(rc.teamASpawnPoints.Concat(rc.teamBSpawnPoints), t => Assert.Equal(spawns, t.parent.name));
			// Once the map is up the menu is gone and the Photon message queue is running.
			Assert.True(MainMenu.Instance == null);
			Assert.True(PhotonNetwork.isMessageQueueRunning);
		}
	}
}
