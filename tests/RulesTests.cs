/*
 * Checks the XP-to-level rule and the GameMode unlock rule directly, with no launch. The assembly
 * attribute here stops every test in the assembly from running in parallel, because they share
 * PlayerPrefs, PhotonNetwork and the RoomController singleton.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the menu's jobs rest on: XP to level, and when a game mode counts as unlocked.
public class RulesTests
{
	[Fact]
	public void LevelFollowsXpSquareRule()
	{
		Assert.Equal(0, LevelSystem.Get_Level_From_XP(-1));
		Assert.Equal(1, LevelSystem.Get_Level_From_XP(29));
		Assert.Equal(2, LevelSystem.Get_Level_From_XP(30));
		Assert.Equal(3, LevelSystem.Get_Level_From_XP(LevelSystem.Get_XP_From_GameCount(8)));
	}

	[Fact]
	public void GameModeUnlocksByLevelAndKeepsABoughtUnlock()
	{
		// Clearing every pref first means the AWP mode starts with no saved unlock and reads
		// "Locked".
		PlayerPrefs.DeleteAll();
		GameMode awp = new GameMode { gameMode = _GameMode.AWP, levelForUnlock = 3 };
		Assert.False(awp.IsUnlocked);
		Assert.Equal("Locked", PlayerPrefs.GetString(awp.PrefsName));

		awp.UnlockThisGameMode();
		Assert.True(awp.IsUnlocked);

		GameMode knife = new GameMode { gameMode = _GameMode.KNIFE, levelForUnlock = 2 };
		PlayerPrefs.SetInt(Constants.PREFS_CURRENT_XP, LevelSystem.Get_XP_From_Level(2));
		Assert.True(knife.IsUnlocked);
		// With XP dropped back to 0 the knife stays unlocked, so an unlock reached by level
		// outlasts the XP that reached it.
		PlayerPrefs.SetInt(Constants.PREFS_CURRENT_XP, 0);
		Assert.True(knife.IsUnlocked);
	}
}
