/*
 * Drives the main menu of a later launch through "call", "type" and "slider" commands, and reads
 * the result both from the text of "show" and from live objects and PlayerPrefs. The facts cover
 * the profile shown at start, the name input, options kept across a quit and Launch.Again, panel
 * navigation, unlocking with gold and cash, rewarded ads and links, and the test tools. Panels
 * cuts "show" down to the panel header lines, so comparing it with a single header asserts that
 * exactly that panel is visible.
 */
using System.Linq;
using CriticalStrike;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Resolved on each use, since every launch makes a new MainMenu.
	/// </summary>
	static MainMenuUI UI { get { return MainMenu.Instance.UI; } }

	// The menu panels that show now, one a line.
	static string Panels()
	{
		// Only lines that begin with a panel header are kept, so the result has one line per
		// visible panel and none of their child lines.
		return string.Join("\n", Launch.Do("show").Split('\n').Where(line => line.StartsWith("[MainMenu/panel_")));
	}

	[Fact]
	public void LaterLaunchShowsTheMainMenuWithTheProfile()
	{
		// 80 XP is shown as level 3, and PlayerLevelUp 1 opens the level-up panel over the main
		// menu, also at level 3.
		Launch.Later("PlayerName s Ann", "PlayerCurrentCash i 1200", "PlayerCurrentGold i 3", "PlayerCurrentXP i 80", "PlayerLevelUp i 1");
		string shown = Launch.Do("show");
		Assert.Contains("[MainMenu/panel_mainMenu]", shown);
		Assert.DoesNotContain("panel_splash", shown);
		Assert.Contains("text_mainMenu_playerName: Ann", shown);
		Assert.Contains("text_mainMenu_level: 3", shown);
		Assert.Contains("text_mainMenu_cash: 1200", shown);
		Assert.Contains("text_mainMenu_gold: 3", shown);
		// The newline in the expected text ties the level line to the line just after the level-up
		// panel header, so it must belong to that panel.
		Assert.Contains("[MainMenu/panel_levelUp]\npanel_levelUp/text_levelUp_level: 3", shown);
		Assert.True(PhotonNetwork.connected);

		Launch.Do("call MainMenu Click_LevelUpPanel_ExitButton");
		// Closing the level-up panel leaves the main menu as the only panel and clears the LevelUp
		// flag.
		Assert.Equal("[MainMenu/panel_mainMenu]", Panels());
		Assert.False(PlayerProfile.Instance.LevelUp);
	}

	[Fact]
	public void PlayerNameIsCutTo15AndABlankNameKeepsTheOldOne()
	{
		Launch.Later("PlayerName s Ann");
		const string name = "type MainMenuUI input_mainMenu_playerName ";
		Assert.Contains("text_mainMenu_playerName: Bob", Launch.Do(name + "Bob", "show"));

		// An empty name and a name of only spaces are both ignored: the pref, the label and the
		// input all keep Bob.
		Launch.Do(name, name + "   ");
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
		Assert.Contains("input_mainMenu_playerName (input): Bob", Launch.Do("show"));

		// Twenty letters are cut to the first 15; the newline in the expected line shows that
		// nothing follows the fifteenth.
		Launch.Do(name + "Abcdefghijklmnopqrst");
		Assert.Equal("Abcdefghijklmno", PlayerPrefs.GetString("PlayerName"));
		Assert.Contains("text_mainMenu_playerName: Abcdefghijklmno\n", Launch.Do("show"));
	}

	[Fact]
	public void OptionsAreSavedAndShownAgainOnTheNextLaunch()
	{
		Launch.Later();
		// One Previous lands on English, the first language, so the Previous button turns off.
		Launch.Do("call MainMenu Click_MainMenu_Options", "call MainMenu Click_Options_Language_Previous");
		Assert.Contains("text_options_language: English", Launch.Do("show"));
		Assert.False(UI.button_options_languagePrevious.interactable);

		string next = "call MainMenu Click_Options_Language_Next";
		// Seven Nexts from index 0 stop at 6, Arabic, the last language. The seventh changes
		// nothing, and the Next button turns off.
		Launch.Do(next, next, next, next, next, next, next);
		Assert.Contains("text_options_language: Arabic", Launch.Do("show"));
		Assert.Equal(6, PlayerPrefs.GetInt("SelectedLanguages"));
		Assert.False(UI.button_options_languageNext.interactable);
		Assert.True(UI.button_options_languagePrevious.interactable);
		// The choice is saved as an index, but the localization stays English during this launch.
		Assert.Equal("English", LocalizationManager.CurrentLanguage);

		// quit saves the sliders. Quality slider 4 is applied as quality level 3, and the screen
		// as 0.8 of the saved original size, truncated to an int.
		Launch.Do("slider MainMenuUI slider_options_quality 4", "slider MainMenuUI slider_options_touchSpeed 1.5",
			"slider MainMenuUI slider_options_menuMusic 0.25", "quit");
		int width = PlayerPrefs.GetInt("OriginalWidth"), height = PlayerPrefs.GetInt("OriginalHeight");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal((int)(width * 0.8f), Screen.width);
		Assert.Equal((int)(height * 0.8f), Screen.height);

		// Launch.Again starts from what quit saved. Every option returns with its effect applied:
		// language, quality, screen size, touch speed as mouse sensitivity, and menu music as the
		// theme volume.
		Launch.Again();
		Assert.Contains("text_options_language: Arabic", Launch.Do("call MainMenu Click_MainMenu_Options", "show"));
		Assert.False(UI.button_options_languageNext.interactable);
		Assert.Equal(4, UI.slider_options_quality.value);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal((int)(width * 0.8f), Screen.width);
		Assert.Equal(1.5f, UI.slider_options_touchSpeed.value);
		Assert.Equal(1.5f, GameSettings.mouseSensitivity);
		Assert.Equal(0.25f, UI.slider_options_menuMusic.value);
		Assert.Equal(0.25f, SoundManager.Instance.MainThemeSource.volume);
	}

	[Fact]
	public void EveryPanelIsOpenedAndLeftWithTheBackButton()
	{
		Launch.Later();
		// each tap (a Click_ handler of MainMenu) and the one panel it leaves showing
		string[] path = { "MainMenu_Play quickPlay", "BackButton mainMenu", "MainMenu_WeaponMenu weaponUnlock", "BackButton mainMenu",
			"MainMenu_Options options", "BackButton mainMenu", "MainMenu_Play quickPlay", "QuickPlay_Custom custom",
			"Custom_RoomList roomList", "BackButton custom", "Custom_CreateNewRoom createRoom", "BackButton custom",
			"BackButton quickPlay", "QuickPlay_Random loading", "BackButton quickPlay", "BackButton mainMenu" };
		// Each step is "tap panel". For example, "MainMenu_Play quickPlay" calls
		// Click_MainMenu_Play and expects [MainMenu/panel_quickPlay] to be the only panel.
		foreach (string step in path)
		{
			string[] tapAndPanel = step.Split(' ');
			Launch.Do("call MainMenu Click_" + tapAndPanel[0]);
			Assert.Equal("[MainMenu/panel_" + tapAndPanel[1] + "]", Panels());
		}
	}

	[Fact]
	public void GoldUnlocksALockedGameModeOnlyWhenThereIsEnough()
	{
		Launch.Later("PlayerCurrentGold i 5");
		// 5 gold is short of the AWP price. After the 1.1 s wait the panel still shows 6, gold
		// stays 5 and the pref stays Locked.
		Launch.Do("call MainMenu Click_MainMenu_Play", "call MainMenu Click_QuickPlay_GameModes AWP",
			"call MainMenu Click_UnlockPanel_UnlockWithGoldButton", "wait 1.1");
		Assert.Contains("panel_lockedGameMode/text_lockedGameMode_gold: 6", Launch.Do("show"));
		Assert.Equal(5, PlayerProfile.Instance.CurrentGold);
		Assert.Equal("Locked", PlayerPrefs.GetString("PREFS_GAMEMODE_AWP"));

		// Unlocking AK47 takes 4 of the 5 gold, leaving 1; the locked panel closes and the mode is
		// saved as Unlocked.
		Launch.Do("call MainMenu Click_UnlockPanel_ExitButton", "call MainMenu Click_QuickPlay_GameModes AK47",
			"call MainMenu Click_UnlockPanel_UnlockWithGoldButton", "wait 1.1");
		string shown = Launch.Do("show");
		Assert.DoesNotContain("panel_lockedGameMode", shown);
		// The AK47 entry shows no RemainedRounds line once the mode is unlocked.
		Assert.DoesNotContain("GameMode_AK47/RemainedRounds", shown);
		Assert.Equal(1, PlayerProfile.Instance.CurrentGold);
		Assert.Equal("Unlocked", PlayerPrefs.GetString("PREFS_GAMEMODE_AK47"));
	}

	[Fact]
	public void WeaponShopTutorialLeadsToTheShopWhereCashUnlocksAWeapon()
	{
		// The given WeaponShopTutorial 1 follows the 0 that Launch.Later writes first, and the
		// tutorial shows with the ad banner and the free gold button hidden.
		Launch.Later("WeaponShopTutorial i 1", "PlayerCurrentCash i 1200");
		Assert.Contains("[WeaponShopTutorial/tutorialPanel]", Launch.Do("show"));
		Assert.False(AdManager.Instance.inGameAdManager.bannerVisible);
		Assert.False(UI.button_mainMenu_freeGold.gameObject.activeSelf);
		UnityEngine.UI.Image highlight = Tutorial_WeaponShop.Instance.Highlight_WeaponShopButton;
		// Within half a second the highlight's alpha fades below 0.9.
		Launch.Do("wait 0.5");
		Assert.True(highlight.color.a < 0.9f);

		// The tutorial's shop button clears its pref, brings back the banner and free gold, and
		// opens the weapon panel.
		string shown = Launch.Do("call Tutorial_WeaponShop Click_WeaponShopButton", "show");
		Assert.Equal(0, PlayerPrefs.GetInt("WeaponShopTutorial"));
		Assert.True(AdManager.Instance.inGameAdManager.bannerVisible);
		Assert.True(UI.button_mainMenu_freeGold.gameObject.activeSelf);
		Assert.DoesNotContain("tutorialPanel", shown);
		Assert.Contains("[MainMenu/panel_weaponUnlock]", shown);
		Assert.Contains("Weapon_USP45/costText: Unlocked", shown);
		Assert.Contains("Weapon_FIVESEVEN/costText: 1500", shown);

		// Weapon type 5 lists GRENADE and FLASH. The unlock leaves GRENADE unlocked and takes 500
		// of the 1200 cash, leaving 700.
		shown = Launch.Do("call MainMenu Click_WeaponMenu_WeaponTypeButton 5", "call WeaponMenuItem Click_UnlockWeapon", "show");
		Assert.DoesNotContain("Weapon_USP45", shown);
		Assert.Contains("Weapon_GRENADE/costText: Unlocked", shown);
		Assert.Contains("Weapon_FLASH/costText: 500", shown);
		Assert.False(Object.FindObjectOfType<WeaponMenuItem>().lockImage.gameObject.activeSelf);
		Assert.Equal(700, PlayerProfile.Instance.CurrentCash);
		Assert.True(PlayerProfile.Instance.IsSpecialWeaponUnlocked(SpecialWeapon.GRENADE));
	}

	[Fact]
	public void FreeGoldComesFromAReadyRewardedAdAndTheLinksOpenTheirPages()
	{
		Launch.Later("PlayerCurrentGold i 3");
		// With no rewarded ad ready, the tap gives nothing: gold stays 3 and the button stays
		// shown.
		UnityAdManager.Instance.rewardedReady = false;
		Launch.Do("call MainMenu Click_MainMenu_FreeGold", "wait 1.1");
		UnityAdManager.Instance.rewardedReady = true;
		Assert.Equal(3, PlayerProfile.Instance.CurrentGold);
		Assert.True(UI.button_mainMenu_freeGold.gameObject.activeSelf);

		// With an ad ready, the button hides at once. The gold arrives between 0.9 and 1.1 s after
		// the tap, when the button comes back.
		Launch.Do("call MainMenu Click_MainMenu_FreeGold", "wait 0.9");
		Assert.False(UI.button_mainMenu_freeGold.gameObject.activeSelf);
		Assert.Equal(3, PlayerProfile.Instance.CurrentGold);
		Assert.Contains("text_mainMenu_gold: 4", Launch.Do("wait 0.2", "show"));
		Assert.True(UI.button_mainMenu_freeGold.gameObject.activeSelf);

		// Each link leaves its address in Application.lastOpenedURL.
		Launch.Do("call MainMenu Click_MainMenu_RateUs");
		Assert.Equal("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER", Application.lastOpenedURL);
		Launch.Do("call MainMenu Click_MainMenu_Facebook");
		Assert.Equal("https://www.facebook.com/examplegamepage", Application.lastOpenedURL);
	}

	[Fact]
	public void MenuTestToolsShowScreenAndVersionsAndOpenTheAdScene()
	{
		Launch.Later();
		string shown = Launch.Do("show");
		// The newline that ends each expected value keeps a longer value from matching.
		Assert.Contains("TestTools/Text_Width: " + PlayerPrefs.GetInt("OriginalWidth") + "\n", shown);
		Assert.Contains("TestTools/Text_Height: " + PlayerPrefs.GetInt("OriginalHeight") + "\n", shown);
		Assert.Contains("TestTools/Input_ApplicationVersion: 1.5\n", shown);
		Assert.Contains("TestTools/Input_RemoteVersion: 0\n", shown);

		// a device whose numbers use a decimal comma reads the version "1.50" as 1.5 too
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// The culture is switched for the quit, the relaunch and the show, and restored in finally
		// so that a failing command cannot leave later tests in de-DE.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { shown = Launch.Do("quit") + Launch.Again() + Launch.Do("show"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		// The shown version follows the current culture's decimal separator.
		Assert.Contains("TestTools/Input_ApplicationVersion: 1,5\n", shown);

		// The ad test scene replaces the menu scene; the menu's object is left inactive and can
		// still be read.
		Launch.Do("call TestAdmob LoadAdScene");
		Assert.Equal("AdmobTest", SceneManager.GetActiveScene().name);
		Assert.False(MainMenu.Instance.gameObject.activeSelf);
	}
}
