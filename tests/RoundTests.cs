/*
 * Drives whole rounds in a room this client makes itself, through Launch command strings, then
 * checks the room's GameStatus property, RoomController's RoomUI and the saved PlayerPrefs at set
 * moments. PlayIn takes each test from the menu to a spawned player. Rc and Status read the shared
 * singletons afresh. Every assertion depends on the waits before it adding up in order, since each
 * is tied to how far the round clock and the end-of-round screens have run.
 */
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The round in our own room (we are the master client): time, result, reward and XP, next round;
// and the bomb of DEFUSE.
public class RoundTests
{
	/// <summary>
	/// Read from RoomController.Instance on every use instead of being kept in a field, so after a
	/// new Launch.Later the tests read the controller of the room they are in now.
	/// </summary>
	static RoomController Rc { get { return RoomController.Instance; } }

	// Quick play by mode with no rooms on the server: we make the room; then a team and a spawn.
	static void PlayIn(string mode, string teamButton)
	{
		Launch.Do("call MainMenu Click_QuickPlay_GameModes " + mode, "wait 4");
		// FFA joins by itself after 3 s; then the 3 s respawn countdown.
		Launch.Do(teamButton != null ? "call Scoreboard " + teamButton : "wait 3", "wait 3.5", "call Test_SpawnButton Click_SpawnPlayerButton");
	}


	/// <summary>
	/// Unboxes the room's GameStatus custom property. The tests expect 0 while a round runs, 1
	/// where the counter win sprite shows, 3 with the Draw text and 4 with an FFA result.
	/// </summary>
	static int Status { get { return (int)PhotonNetwork.room.CustomProperties["GameStatus"]; } }

	[Fact]
	public void RoundEndPaysTheRewardAddsXPAndStartsTheNextRound()
	{
		// XP 20 is below level 2, since RulesTests puts 29 at level 1 and 30 at level 2. The 10 XP
		// this round adds makes 30, which sets PlayerLevelUp, and the 450 reward turns 1000 cash
		// into the 1450 checked later.
		Launch.Later("PlayerCurrentCash i 1000", "PlayerCurrentXP i 20");
		PlayIn("TDM", "Click_TeamSelect_Counter");
		// two kills: Bob's body ahead, twice, each dead after two shots at the head
		Launch.Do("team Bob 2", "spawn Bob 5", "axis Fire1 1", "wait 0.2", "axis Fire1 0", "spawn Bob 5", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		// The regex accepts any clock reading from 3:10 to 3:19, so small timing differences
		// cannot fail it.
		Launch.Do("wait 99.5");
		Assert.Matches("^3:1[0-9]$", Rc.ru.roundTimeText.text);

		// 197 more seconds end the round. The status, the counter score and the win sprite are
		// read while the scoreboard is up, and XP is already saved at this point.
		string shown = Launch.Do("wait 197", "show");
		Assert.Equal(1, Status);
		Assert.Contains("roundCounterScoreText: 1", shown);
		Assert.True(Rc.ru.winImage.gameObject.activeSelf);
		Assert.Equal(Rc.ru.CounterWinSprite, Rc.ru.winImage.sprite);
		Assert.Contains("[RoomController(Clone)/scoreBoardPanel]", shown);
		Assert.Equal("450", Rc.ru.totalRewardText.text);
		Assert.Equal(30, PlayerPrefs.GetInt("PlayerCurrentXP"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevelUp"));

		// Five seconds later the reward panel is up, and only now is the cash saved: 1000 + 450 =
		// 1450.
		shown = Launch.Do("wait 5", "show");
		Assert.Contains("[RoomController(Clone)/rewardPanel]", shown);
		Assert.Equal(1450, PlayerPrefs.GetInt("PlayerCurrentCash"));

		// 4.5 seconds on, the next round has begun: kills are back to 0, our player is gone, the
		// win image is hidden and the respawn countdown reads 3 again.
		Launch.Do("wait 4.5");
		Assert.Equal(0, Status);
		Assert.Equal(0, (int)PhotonNetwork.player.CustomProperties["Kills"]);
		Assert.Null(Rc.ourPlayer);
		Assert.False(Rc.ru.winImage.gameObject.activeSelf);
		Assert.Equal("3", Rc.ru.respawnTimeText.text);

		shown = Launch.Do("call RoomUI Click_PauseButton", "call RoomUI Click_PauseMenu_LeaveRoomButton",
			"call RoomUI Click_PauseMenu_LeaveRoomButton", "wait 11", "show");
		Assert.Contains("[MainMenu/panel_levelUp]", shown);
	}

	[Fact]
	public void DrawAndFFAResultsWithAndWithoutAWinner()
	{
		Launch.Later("PlayerName s Ann", "PlayerCurrentCash i 1000");
		PlayIn("TDM", "Click_TeamSelect_Terorist");
		// A whole round alone on one team ends as a draw, and its reward is 250, as 1000 becomes
		// 1250.
		Launch.Do("wait 300");
		Assert.Equal(3, Status);
		Assert.False(Rc.ru.winImage.gameObject.activeSelf);
		Assert.Equal("Draw", Rc.ru.ffaWinText.text);
		Assert.True(Rc.ru.ffaWinText.gameObject.activeSelf);
		Launch.Do("wait 5");
		Assert.Equal(1250, PlayerPrefs.GetInt("PlayerCurrentCash"));

		// Launching again from the same 1000 cash lets the FFA reward be checked on its own:
		// losing to Bob pays 150.
		Launch.Later("PlayerName s Ann", "PlayerCurrentCash i 1000");
		PlayIn("FFA", null);
		// Bob's sniper shots kill us up to the kill limit.
		Launch.Do("team Bob 1", "spawn Bob 10");
		// The loop bound is the room's own KillLimit, so it stops exactly when Bob reaches it. The
		// 3.1 s wait covers the respawn countdown before each new spawn.
		for (int kill = 0; kill < (int)PhotonNetwork.room.CustomProperties["KillLimit"]; kill++)
			Launch.Do("shoot Bob AWP", "wait 3.1", "call Test_SpawnButton Click_SpawnPlayerButton");
		Assert.Equal(4, Status);
		Assert.Equal("Bob", Rc.winningPlayer.NickName);
		Assert.StartsWith("Bob won", Rc.ru.ffaWinText.text);
		Assert.True(Rc.ru.ffaWinText.gameObject.activeSelf);
		Launch.Do("wait 5");
		Assert.Equal(1000 + 150, PlayerPrefs.GetInt("PlayerCurrentCash"));

		// Once the result text is hidden, a full round with no kills ends in status 4 without a
		// winner and with a total reward of 250.
		Launch.Do("wait 5");
		Assert.False(Rc.ru.ffaWinText.gameObject.activeSelf);
		Launch.Do("wait 299");
		Assert.Equal(4, Status);
		Assert.Null(Rc.winningPlayer);
		Assert.Equal("No winning player", Rc.ru.ffaWinText.text);
		Assert.Equal(250, Rc.totalRewardCash);
	}

	[Fact]
	public void DefuseBombIsPlantedAndDefusedOnlyByFullBars()
	{
		Launch.Later("PlayerName s Ann", "PlayerCurrentXP i 30");
		// As the only terrorist, Ann is given the bomb before she even spawns.
		Launch.Do("call MainMenu Click_QuickPlay_GameModes DEFUSE", "wait 4", "call Scoreboard Click_TeamSelect_Terorist", "wait 0.5");
		Assert.Equal("Ann", GameSettings.C4Who);
		Assert.Equal("You have the bomb", Rc.ru.bombHaveText.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Launch.Do("wait 3", "call Test_SpawnButton Click_SpawnPlayerButton");
		Assert.True(Rc.ru.c4Button.activeSelf);

		// to bomb site A
		Launch.Do("axis Horizontal 1", "wait 1.6", "axis Horizontal 0", "axis Vertical -1", "wait 2", "axis Vertical 0", "wait 0.1");
		Assert.True(Rc.C4Tag);
		// A 2 s hold shows the plant bar. Letting go before it fills hides the bar and leaves the
		// bomb unplanted, and only the 5.1 s hold plants it.
		Launch.Do("call RoomUI Press_C4Button true", "wait 2");
		Assert.True(Rc.ru.BombI.gameObject.activeSelf);
		Launch.Do("call RoomUI Press_C4Button false", "wait 4");
		Assert.False(GameSettings.C4on);
		Assert.False(Rc.ru.BombI.gameObject.activeSelf);
		Launch.Do("call RoomUI Press_C4Button true", "wait 5.1");
		Assert.True(GameSettings.C4on);
		Assert.True(Rc.ru.roundBombIcon.gameObject.activeSelf);
		Assert.Equal("The bomb has been planted", Rc.ru.bombPlantedText.GetComponentInChildren<UnityEngine.UI.Text>().text);

		// a counter now: to the bomb
		Launch.Do("call RoomUI Press_C4Button false", "call RoomUI Click_PauseButton", "call RoomUI Click_PauseMenu_CounterButton",
			"wait 3.5", "call Test_SpawnButton Click_SpawnPlayerButton",
			"axis Horizontal 1", "wait 1.6", "axis Horizontal 0", "axis Vertical 1", "wait 6", "axis Vertical 0", "wait 0.1");
		Assert.True(Rc.DiffuseTag && Rc.ru.diffuseButton.activeSelf);
		// A 7 s hold and release leaves the bomb planted and the round running. The unbroken 8.1 s
		// hold defuses it and ends the round on the counter win sprite.
		Launch.Do("call RoomUI Press_DiffuseButton true", "wait 7", "call RoomUI Press_DiffuseButton false", "wait 2");
		Assert.True(GameSettings.C4on);
		Assert.Equal(0, Status);
		Launch.Do("call RoomUI Press_DiffuseButton true", "wait 8.1");
		Assert.False(GameSettings.C4on);
		Assert.Equal("The bomb has been defused", Rc.ru.bombDiffusedText.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal(1, Status);
		Assert.Equal(Rc.ru.CounterWinSprite, Rc.ru.winImage.sprite);
	}
}
