using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One weapon of the main menu's weapon shop; weaponName is its enum name (e.g. "AK47", "GRENADE"),
/// the same name the PREFS_WEAPON_ key and the buy menu use.
/// </summary>
public class WeaponMenuItem : MonoBehaviour {

	public string weaponName;
	public int unlockCost;

	public Text nameText, costText;
	public Image lockImage;
	public Button unlockButton;

	string PrefsName{ get{ return "PREFS_WEAPON_" + weaponName; } }

	public bool IsUnlocked{
		get{ return PlayerPrefs.GetString (PrefsName, "Locked") == "Unlocked"; }
	}

	void OnEnable(){
		// Items under a hidden weapon tab are skipped by MainMenu.SetAllWeaponProperties, so each
		// item refreshes itself whenever its tab is shown.
		SetWeaponProperties ();
	}

	public void SetWeaponProperties(){
		bool unlocked = IsUnlocked;
		nameText.text = weaponName;
		costText.text = unlocked ? LocalizationStrings.Instance.Unlocked : unlockCost.ToString ();
		lockImage.gameObject.SetActive (!unlocked);
		unlockButton.interactable = !unlocked;
	}

	public void Click_UnlockWeapon(){
		if (!IsUnlocked && PlayerProfile.Instance.CurrentCash >= unlockCost) {
			PlayerProfile.Instance.SubCash (unlockCost);
			PlayerPrefs.SetString (PrefsName, "Unlocked");
			SoundManager.Instance.PlayCashRegisterSound ();
			MainMenu.Instance.SetAllWeaponProperties ();
			MainMenu.Instance.UI.UpdatePlayerProfilePanel ();
		}
	}
}
