/*
 * Holds string keys in three groups: the first group names PlayerPrefs entries, and the other two
 * name room properties and player properties.
 */
using UnityEngine;

public class Constants{

	//PlayerPrefs
	public const string FIRST_BOOT = "FirstBoot";
	/// <summary>
	/// Each value is the stored key itself, so changing a string makes data saved under the old key
	/// unreachable through PlayerPrefs.
	/// </summary>
	public const string WEAPONSHOP_TUTORIAL_SHOW = "WeaponShopTutorial";
	public const string PREFS_PLAYER_NAME = "PlayerName";
	public const string PREFS_TOTAL_GAMES_PLAYED = "PlayerTotalGamesPlayed";
	public const string PREFS_CURRENT_XP = "PlayerCurrentXP";
	public const string PREFS_CURRENT_LEVEL = "PlayerCurrentLevel";
	public const string PREFS_CURRENT_CASH = "PlayerCurrentCash";
	public const string PREFS_CURRENT_GOLD = "PlayerCurrentGold";
	public const string PREFS_LEVEL_UP = "PlayerLevelUp";

	public const string PREFS_SELECTED_PLAYER_LIMIT = "SelectedPlayerLimit_";
	public const string PREFS_SELECTED_GAME_MODE = "SelectedGameMode_";
	public const string PREFS_SELECTED_SPEC_ROOM = "SelectedSpecRoom_";
	public const string PREFS_SELECTED_MAP = "SelectedMap_";
	public const string PREFS_SELECTED_LANGUAGE = "SelectedLanguages";
	public const string PREFS_QUALITY = "Quality";
	public const string PREFS_START_MONEY = "StartMoney";
	public const string PREFS_MOUSE_SENSITIVITY = "MouseSensitivity";

	public const string PREFS_MENUMUSIC_VOLUME = "MenuMusicVolume";
	public const string PREFS_DRAG_THRESHOLD = "DragThreshold";

	//RoomProperties
	public const string GAME_MODE = "GameMode";
	/// <summary>
	/// A room property is found only under the exact string it was written with, so these values
	/// must be identical wherever they are read or written.
	/// </summary>
	public const string MAP_NAME = "MapName";
	public const string SPEC_MODE = "SpecMode";
	public const string ROUND_DURATION = "RoundDuration";
	public const string KILL_LIMIT = "KillLimit";

	public const string GAME_STATUS = "GameStatus";
	public const string REFERENCE_TIME = "ReferenceTime";

	public const string TEAM_A_SCORE = "TeamAScore";
	public const string TEAM_B_SCORE = "TeamBScore";
	public const string TEAM_A_NORMAL_SCORE = "TeamANormalScore";
	public const string TEAM_B_NORMAL_SCORE = "TeamBNormalScore";
    public const string C4_WHO = "C4Who";


	//PlayerProperties
	public const string HOW_PLAYER = "HowPlayer";
	/// <summary>
	/// Player property keys follow the same rule: readers and writers must use the identical
	/// string.
	/// </summary>
	public const string WINNING_PLAYER = "WinningPlayer";
	public const string PLAYER_HP = "PlayerHP";
	public const string KILLS = "Kills";
	public const string DEATHS = "Deaths";
	public const string PING = "Ping";
	public const string TEAM = "Team";
}
