/*
 * Joins a room from the menu by quick play, sometimes after adding a server room whose other
 * players a fact places by setting their Team property. It then checks the room scene through
 * RoomController.Instance: team select and respawn timing, spawning and the loadout, the
 * scoreboard, chat and action feeds, and the pause menu. Each assertion follows a "wait" long
 * enough for the respawn timer, the property change or the feed row to arrive.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The room scene: team select and spawning, scoreboard, chat and feeds, pause menu.
public class RoomTests
{
	/// <summary>
	/// Read on each use, because each join creates a new RoomController and it is null once we
	/// leave the room.
	/// </summary>
	static RoomController Rc { get { return RoomController.Instance; } }

	// Quick play by mode: joins the server's room of that mode or makes one, then the map loads.
	static string Join(string mode)
	{
		return Launch.Do("call MainMenu Click_QuickPlay_GameModes " + mode, "wait 4");
	}

	// What another player's own client sets on their player.
	static void SetTeam(string nickName, int team)
	{
		PhotonNetwork.playerList.First(p => p.NickName == nickName).SetCustomProperties(new Hashtable { { "Team", team } });
	}

	[Fact]
	public void TeamModeSpawnsAtTeamPointWithTheModesWeapon()
	{
		// With 80 XP, quick play in AK47 reaches the team select panel rather than the locked
		// panel.
		Launch.Later("PlayerCurrentXP i 80");
		string shown = Join("AK47") + Launch.Do("show");
		Assert.Contains("[RoomController(Clone)/teamSelectPanel]", shown);
		Assert.True(Rc.sb.teamSelect_TeroristButton.interactable);

		// After choosing Terrorists the timer counts down: 1.5 s in, it reads 2 and the spawn
		// button is hidden; by 3.5 s the button is shown and usable.
		Launch.Do("call Scoreboard Click_TeamSelect_Terorist", "wait 1.5");
		Assert.Equal("2", Rc.ru.respawnTimeText.text);
		Assert.False(Rc.ru.SpawnButton.gameObject.activeSelf);
		Launch.Do("wait 2");
		Assert.True(Rc.ru.SpawnButton.gameObject.activeSelf && Rc.ru.SpawnButton.interactable);

		shown = Launch.Do("call Test_SpawnButton Click_SpawnPlayerButton", "wait 0.5", "show");
		// Terrorists spawn on a team B point as Team 2. The mode sets the weapon: AK47, with ammo
		// text 30 / 90.
		Assert.Contains(Rc.teamBSpawnPoints, p => p.position == Rc.ourPlayer.transform.position);
		Assert.Equal(2, (int)PhotonNetwork.player.CustomProperties["Team"]);
		Assert.True(Rc.ru.fireButton.activeSelf && Rc.ru.moveJoystick.activeSelf && Rc.ru.crosshairRoot.activeSelf);
		Assert.False(Rc.ru.buyMenuButton.activeSelf);
		Assert.Equal("AK47", Rc.ourPlayer.playerWeapons.currentSelectedWeapon.weaponName);
		Assert.Contains("ammoText: 30 / 90", shown);
	}

	[Fact]
	public void TeamButtonsKeepTeamsEvenAndTeamChangeRespawns()
	{
		Launch.Later();
		// Arena already holds two players, here named Player1 and Player2, and SetTeam chooses
		// their teams.
		Launch.Do("room Arena Desert TDM CLOSE 2 10");
		Join("TDM");
		// With Player1 on Counters, joining them would make 2 against 0, so only the Terrorist
		// button is usable. Once Player2 is on Terrorists, 1 against 1 opens both buttons.
		SetTeam("Player1", 1);
		Launch.Do("wait 0.1");
		Assert.False(Rc.sb.teamSelect_CounterButton.interactable);
		Assert.True(Rc.sb.teamSelect_TeroristButton.interactable);

		SetTeam("Player2", 2);
		Launch.Do("wait 0.1");
		Assert.True(Rc.sb.teamSelect_CounterButton.interactable);
		Launch.Do("call Scoreboard Click_TeamSelect_Counter", "wait 3.5", "call Test_SpawnButton Click_SpawnPlayerButton",
			"call RoomUI Click_PauseButton", "wait 0.1");
		Assert.False(Rc.ru.pausePanelButton_Counter.interactable);
		Assert.Equal(0.5f, Rc.ru.pausePanelButton_Counter.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a);
		Assert.True(Rc.ru.pausePanelButton_Terrorist.interactable);

		// Changing team from the pause menu removes our body, closes the menu, sets Team 2 and
		// starts a 3 s respawn.
		Launch.Do("call RoomUI Click_PauseMenu_TeroristButton", "wait 0.1");
		Assert.Null(Rc.ourPlayer);
		Assert.False(Rc.ru.pausePanel.activeSelf);
		Assert.Equal(2, (int)PhotonNetwork.player.CustomProperties["Team"]);
		Assert.Equal("3", Rc.ru.respawnTimeText.text);
	}

	[Fact]
	public void ScoreboardListsEachPlayerWithKillsDeathsAndPing()
	{
		Launch.Later("PlayerName s Ann");
		Launch.Do("room Arena Desert TDM CLOSE 2 10");
		Join("TDM");
		SetTeam("Player1", 1);
		SetTeam("Player2", 2);
		// These stats are what Player2's own client would publish.
		PhotonNetwork.playerList.First(p => p.NickName == "Player2").SetCustomProperties(new Hashtable { { "Kills", 3 }, { "Deaths", 1 } });
		string shown = Launch.Do("call Scoreboard Click_TeamSelect_Counter", "call Scoreboard Click_RoundScoresPanel", "wait 0.1", "show");
		// The header gives the room name, then 3 players of 10: the two players already there plus
		// us.
		Assert.Contains("scoreBoardPanel/Header: Arena - 3 / 10", shown);
		// Each team list row is named after its player; Player1's row comes before ours.
		Assert.Equal(new[] { "Player1", "Ann" }, Rc.sb.scrCountersListParent.Cast<Transform>().Select(row => row.name));
		ScoreboardListItem row2 = Rc.sb.scrTeroristListParent.GetChild(0).GetComponent<ScoreboardListItem>();
		Assert.Equal("Player2 3 1 0", string.Join(" ", row2.playerNameText.text, row2.killText.text, row2.deathsText.text, row2.pingText.text));
		Assert.Contains("Ann/pingText: 0", shown);

		Launch.Do("call Scoreboard Close_ScoreboardPanel");
		Assert.False(Rc.sb.scoreBoardPanel.activeSelf);
	}

	[Fact]
	public void ChatAndFeedsShowTheirRows()
	{
		Launch.Later("PlayerName s Ann");
		Join("TDM");
		// The rich text tags are stripped, and the sender's name goes in the left text followed by
		// " : ".
		Launch.Do("call MultiplayerChat Click_ChatButton", "keyboard hi <b>all</b>", "wait 0.1");
		ChatFeed row = Rc.mc.chatActionFeedListParent.GetChild(0).GetComponent<ChatFeed>();
		Assert.Equal("Ann : ", row.leftText.text);
		Assert.Equal("hi all", row.rightText.text);

		// A new action feed row goes on top, at child 0, above the chat row.
		Rc.mc.AddActionFeed("Bob", "joined", string.Empty, Color.white, Color.white);
		Launch.Do("wait 0.1");
		Assert.Equal("joined", Rc.mc.chatActionFeedListParent.GetChild(0).GetComponent<ActionFeed>().middleText.text);
	}

	[Fact]
	public void ChatWrapsCutsDropsSpacesAndKeepsTheFeedLimit()
	{
		Launch.Later();
		Join("TDM");
		Transform feed = Rc.mc.chatActionFeedListParent;
		// Of the 46 typed characters, 39 are kept: the first 20, a line break, then the next 19.
		Launch.Do("call MultiplayerChat Click_ChatButton", "keyboard 0123456789abcdefghijKLMNOPQRSTUVWXYZ0123456789", "wait 0.1");
		Assert.Equal("0123456789abcdefghij\nKLMNOPQRSTUVWXYZ012", feed.GetChild(0).GetComponent<ChatFeed>().rightText.text);

		// A message of only spaces adds no row.
		Launch.Do("call MultiplayerChat Click_ChatButton", "keyboard    ", "wait 0.1");
		Assert.Equal(1, feed.childCount);

		// typed, then the keyboard canceled: nothing is sent
		Launch.Do("call MultiplayerChat Click_ChatButton");
		// TouchScreenKeyboard.current is set directly to imitate typing and then canceling.
		TouchScreenKeyboard.current.text = "not sent";
		TouchScreenKeyboard.current.wasCanceled = true;
		Launch.Do("wait 0.1");
		Assert.Equal(1, feed.childCount);

		// After these seven, eight messages have been sent, but the list keeps 6, newest first:
		// message 7 is at the top, message 2 at the bottom, and the first chat row and message 1
		// are gone.
		for (int i = 1; i <= 7; i++)
			Launch.Do("call MultiplayerChat Click_ChatButton", "keyboard message " + i, "wait 0.1");
		Assert.Equal(6, feed.childCount);
		Assert.Equal("message 7", feed.GetChild(0).GetComponent<ChatFeed>().rightText.text);
		Assert.Equal("message 2", feed.GetChild(5).GetComponent<ChatFeed>().rightText.text);
	}

	[Fact]
	public void PauseMenuSpectatesRejoinsFFAAndLeavesTheRoom()
	{
		Launch.Later();
		Join("FFA");
		// In FFA we start on Team 0, and Team 1 is set by itself about 3 s later.
		Assert.Equal(0, Rc.ourTeam);
		Launch.Do("wait 3");
		Assert.Equal(1, Rc.ourTeam);
		Launch.Do("wait 3.1", "call Test_SpawnButton Click_SpawnPlayerButton", "call RoomUI Click_PauseButton", "wait 0.1");
		Assert.NotNull(Rc.ourPlayer);
		// In FFA the pause menu offers Join Game instead of team buttons, and Join Game is off
		// while our body is alive.
		Assert.True(Rc.ru.pausePanelButton_JoinGame.gameObject.activeSelf);
		Assert.False(Rc.ru.pausePanelButton_Counter.gameObject.activeSelf);
		Assert.False(Rc.ru.pausePanelButton_JoinGame.interactable);

		// Spectating removes our body, sets Team 0 and shows the welcome camera, which turns Join
		// Game back on.
		Launch.Do("call RoomUI Click_PauseMenu_SpectatorButton", "call RoomUI Click_PauseButton", "wait 0.1");
		Assert.Null(Rc.ourPlayer);
		Assert.Equal(0, (int)PhotonNetwork.player.CustomProperties["Team"]);
		Assert.True(Rc.welcomeCamera.gameObject.activeSelf);
		Assert.True(Rc.ru.pausePanelButton_JoinGame.interactable);
		// Rejoining starts the 3 s respawn timer.
		Launch.Do("call RoomUI Click_PauseMenu_FFAJoinGameButton", "wait 0.1");
		Assert.Equal("3", Rc.ru.respawnTimeText.text);

		int interstitials = UnityAdManager.Instance.shownInterstitials;
		// The first Leave tap only warns, showing leaveRoomAttentionCash 250, and we stay in the
		// room.
		string shown = Launch.Do("call RoomUI Click_PauseButton", "call RoomUI Click_PauseMenu_LeaveRoomButton", "wait 0.1", "show");
		Assert.Contains("[RoomController(Clone)/leaveRoomAttentionPanel]", shown);
		Assert.Contains("leaveRoomAttentionCash: 250", shown);
		Assert.True(PhotonNetwork.inRoom);
		// The second tap leaves the room: one more interstitial is counted, the menu returns on
		// its splash panel and the RoomController is gone.
		shown = Launch.Do("call RoomUI Click_PauseMenu_LeaveRoomButton", "wait 0.1", "show");
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal(interstitials + 1, UnityAdManager.Instance.shownInterstitials);
		Assert.Contains("[MainMenu/panel_splash]", shown);
		Assert.True(RoomController.Instance == null);
	}
}
