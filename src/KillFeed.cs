using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One kill feed row: killer, weapon icon (with a headshot icon) and victim.
/// </summary>
public class KillFeed : MonoBehaviour {

	public Text killerNameText;
	public Text victimNameText;
	public Image weaponImage;
	public Image headshotImage;
	public Sprite[] weaponSprites;

	public void SetKillerNameText(string text, Color color){
		killerNameText.color = color;
		killerNameText.text = text;
	}

	public void SetVictimNameText(string text, Color color){
		victimNameText.color = color;
		victimNameText.text = text;
	}

	public void SetWeaponImage(string weaponName){
		// A trailing "Hd" marks a headshot; the sprite is named after the weapon alone.
		if (weaponName.EndsWith ("Hd")) {
			weaponName = weaponName.Substring (0, weaponName.Length - 2);
		}
		Sprite found = null;
		for (int i = 0; i < weaponSprites.Length; i++) {
			if (weaponSprites[i] != null && weaponSprites[i].name == weaponName) {
				found = weaponSprites[i];
			}
		}
		weaponImage.sprite = found;
		weaponImage.enabled = found != null;
	}

	public void SetHeadshotImage(bool show){
		headshotImage.gameObject.SetActive (show);
	}
}
