/*
 * Serializable settings for one game mode, holding its round length, unlock requirements, menu UI
 * references and a weapon setup. Unlock state is stored in PlayerPrefs as the string "Locked" or
 * "Unlocked", under a key built from the mode's enum name, so it persists between sessions.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameMode 
{
    public _GameMode gameMode;
    public int roundDuration;
    public int levelForUnlock;
    public int goldForUnlock;
    public Button GameModeButton;
    public Image GameModeImage;
    public Text GameModeNameText;
    public Image LockImage;
    public Text RemainedRoundText;
    public bool isWeaponMode = false;

    public WeaponGameMode weaponGameMode;

    public string Name
    {
        get
        {
            return gameMode.ToString();
        }
    }

    public string PrefsName
    {
        get
        {
            return ("PREFS_GAMEMODE_" + Name);
        }
    }

    /// <summary>
    /// Reading this property writes to PlayerPrefs. On the first read it creates the key as Locked,
    /// and it unlocks the mode once the profile level reaches levelForUnlock. Nothing here locks it
    /// again.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if (!PlayerPrefs.HasKey(PrefsName))
            {
                PlayerPrefs.SetString(PrefsName, "Locked");
            }

            if (levelForUnlock <= PlayerProfile.Instance.CurrentLevel)
            {
                UnlockThisGameMode();
            }

            return (PlayerPrefs.GetString(PrefsName) == "Unlocked");
        }
    }

    public void UnlockThisGameMode()
    {
        PlayerPrefs.SetString(PrefsName, "Unlocked");
    }
}

[System.Serializable]
public class WeaponGameMode
{
    public WeaponType weaponModeType;
    [Space]
    public PrimaryWeapon primaryWeaponMode;
    public SecondaryWeapon secondaryWeaponMode;
    public SpecialWeapon specialWeaponMode;
}
