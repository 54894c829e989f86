using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LaterLaunchShowsTheMainMenuWithTheProfile()
	{
		Launch.Later("PlayerName s Ann", "PlayerCurrentCash i 1200", "PlayerCurrentGold i 3");
		string shown = Launch.Do("show");
		Assert.Contains("[MainMenu/panel_mainMenu]", shown);
		Assert.Contains("text_mainMenu_playerName: Ann", shown);
		Assert.Contains("text_mainMenu_cash: 1200", shown);
		Assert.Contains("text_mainMenu_gold: 3", shown);
		Assert.True(PhotonNetwork.connected);
	}
}
