using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The local player's saved profile: name, XP and level, cash, gold and weapon unlocks, all kept in
/// PlayerPrefs under the keys of Constants.
/// </summary>
public class PlayerProfile {

	static PlayerProfile instance;
	public static PlayerProfile Instance{ get{ if (instance == null) instance = new PlayerProfile (); return instance; } }

	private List<string> unlockedWeapons = new List<string> ();

	public string Name{
		get{ return PlayerPrefs.GetString (Constants.PREFS_PLAYER_NAME, "Player"); }
		set{ PlayerPrefs.SetString (Constants.PREFS_PLAYER_NAME, value); }
	}

	public int CurrentXP{
		get{ return PlayerPrefs.GetInt (Constants.PREFS_CURRENT_XP, 0); }
	}

	public int CurrentLevel{
		get{ return LevelSystem.Get_Level_From_XP (CurrentXP); }
	}

	public bool LevelUp{
		get{ return PlayerPrefs.GetInt (Constants.PREFS_LEVEL_UP, 0) == 1; }
		set{ PlayerPrefs.SetInt (Constants.PREFS_LEVEL_UP, value ? 1 : 0); }
	}

	public int CurrentGold{
		get{ return PlayerPrefs.GetInt (Constants.PREFS_CURRENT_GOLD, CashSystem.StartingGold); }
	}

	public void AddGold(int amount){
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_GOLD, CurrentGold + amount);
	}

	public void SubGold(int amount){
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_GOLD, CurrentGold - amount);
	}

	public int CurrentCash{
		get{ return PlayerPrefs.GetInt (Constants.PREFS_CURRENT_CASH, CashSystem.StartingCash); }
	}

	public void AddCash(int amount){
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_CASH, CurrentCash + amount);
	}

	public void SubCash(int amount){
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_CASH, CurrentCash - amount);
	}

	/// <summary>
	/// One finished game: the games count and a game's XP are added; LevelUp is set when the level rose.
	/// </summary>
	public void AddGamePlayed(){
		int oldLevel = CurrentLevel;
		PlayerPrefs.SetInt (Constants.PREFS_TOTAL_GAMES_PLAYED, PlayerPrefs.GetInt (Constants.PREFS_TOTAL_GAMES_PLAYED, 0) + 1);
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_XP, CurrentXP + LevelSystem.Get_XP_From_GameCount (1));
		PlayerPrefs.SetInt (Constants.PREFS_CURRENT_LEVEL, CurrentLevel);
		if (CurrentLevel > oldLevel) {
			LevelUp = true;
		}
	}

	public void AddWeaponIntoUnlockedList(WeaponMenuItem weapon){
		if (!unlockedWeapons.Contains (weapon.weaponName)) {
			unlockedWeapons.Add (weapon.weaponName);
		}
	}

	public bool IsPrimaryWeaponUnlocked(int weapon){
		if (!System.Enum.IsDefined (typeof(PrimaryWeapon), weapon)) {
			return false;
		}
		return IsWeaponUnlocked (((PrimaryWeapon)weapon).ToString ());
	}

	public bool IsSecondaryWeaponUnlocked(int weapon){
		if (!System.Enum.IsDefined (typeof(SecondaryWeapon), weapon)) {
			return false;
		}
		return IsWeaponUnlocked (((SecondaryWeapon)weapon).ToString ());
	}

	public bool IsSpecialWeaponUnlocked(SpecialWeapon weapon){
		// The knife is every player's default weapon; grenade and flash are unlocked in the weapon shop.
		if (weapon == SpecialWeapon.KNIFE) {
			return true;
		}
		return IsWeaponUnlocked (weapon.ToString ());
	}

	bool IsWeaponUnlocked(string weaponName){
		return PlayerPrefs.GetString ("PREFS_WEAPON_" + weaponName, "Locked") == "Unlocked";
	}
}
