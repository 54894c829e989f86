using System.Linq;
using UnityEngine;
using Xunit;

// Other players in our TDM room: their bodies take our shots until they die, and their shots kill us.
public class CombatTests
{
	static RoomController Rc { get { return RoomController.Instance; } }

	// We play for the counters; the others join and pick their teams.
	static void PlayWith(params string[] others)
	{
		Launch.Later("PlayerName s Ann");
		Launch.Do("call MainMenu Click_QuickPlay_GameModes TDM", "wait 4", "call Scoreboard Click_TeamSelect_Counter", "wait 3.5",
			"call Test_SpawnButton Click_SpawnPlayerButton", "wait 0.5");
		Launch.Do(others.Select(other => "team " + other).ToArray());
	}

	static int Stat(string nickName, string key)
	{
		return (int)PhotonNetwork.playerList.First(p => p.NickName == nickName).CustomProperties[key];
	}

	static PlayerNetwork Body(string nickName)
	{
		return Object.FindObjectsOfType<PlayerNetwork>().First(p => p.MeName == nickName);
	}

	static string Feed(int row)
	{
		KillFeed kill = Rc.mc.killFeedListParent.GetChild(row).GetComponent<KillFeed>();
		return kill.killerNameText.text + " " + kill.weaponImage.sprite.name + (kill.headshotImage.gameObject.activeSelf ? " Hd " : " ") + kill.victimNameText.text;
	}

	[Fact]
	public void OurShotsKillABodyAheadWithAndWithoutAHeadshotButNotATeamMate()
	{
		PlayWith("Cid 2", "Bob 1");
		// Aimed a little down, at the chest: the third shot of the pistol kills.
		string shown = Launch.Do("spawn Cid 5", "axis Mouse Y -1", "wait 0.2", "axis Mouse Y 0", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		Assert.Equal(32, Body("Cid").health);
		shown = Launch.Do("axis Fire1 1", "wait 0.1", "axis Fire1 0", "show");
		Assert.True(Body("Cid").playerKilled);
		Assert.Equal("Ann USP45 Cid", Feed(0));
		Assert.Contains("killedShowText: Cid", shown);
		Assert.Contains("cashText: 1100", shown);
		Assert.Contains("addMoreCashText: + 300", shown);
		Assert.Equal(1, Stat("Ann", "Kills"));
		Assert.Equal(1, Stat("Cid", "Deaths"));

		// Level again, at the head of Cid's next body: two shots, a headshot.
		Launch.Do("axis Mouse Y 1", "wait 0.2", "axis Mouse Y 0", "spawn Cid 5", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		Assert.Equal("Ann USP45 Hd Cid", Feed(1));
		Assert.Equal(1500, Rc.totalCash);

		Launch.Do("spawn Bob 3", "axis Fire1 1", "wait 0.5", "axis Fire1 0");
		Assert.Equal(100, Body("Bob").health);
		Assert.Equal(2, Stat("Ann", "Kills"));
	}

	[Fact]
	public void AnotherPlayersShotsRaiseTheHitIndicatorAndKillUs()
	{
		PlayWith("Bob 2");
		string shown = Launch.Do("spawn Bob 8", "shoot Bob USP45", "show");
		Assert.Contains("HPText: 66", shown);
		Assert.True(Rc.ru.redScreen.color.a > 0 && Rc.hitTopFade > 0);
		Assert.Equal(0, Rc.hitBottomFade + Rc.hitLeftFade + Rc.hitRightFade);

		shown = Launch.Do("shoot Bob USP45", "shoot Bob USP45", "wait 0.1", "show");
		Assert.Null(Rc.ourPlayer);
		Assert.False(Rc.ru.fireButton.activeSelf || Rc.ru.moveJoystick.activeSelf);
		Assert.Contains("respawnTimeText: 3", shown);
		Assert.Equal("Bob USP45 Ann", Feed(0));
		Assert.Equal(1, Stat("Ann", "Deaths"));
		Assert.Equal(1, Stat("Bob", "Kills"));
		Launch.Do("wait 3");
		Assert.True(Rc.ru.SpawnButton.gameObject.activeSelf);
	}
}
