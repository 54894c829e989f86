using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CriticalStrike;

/// <summary>
/// The weapon-shop tutorial shown in the menu after the first tutorial: a panel pointing at the
/// weapon shop button, whose image pulses until it is tapped.
/// </summary>
public class Tutorial_WeaponShop : MonoBehaviour {

	public static Tutorial_WeaponShop Instance;

	public enum HighlightPhase {Shop}

	public GameObject tutorialPanel;
	// The weapon shop button inside tutorialPanel; its click runs Click_WeaponShopButton.
	public Image Highlight_WeaponShopButton;

	private bool tutorialShowing = false;

	void Awake(){
		Instance = this;
	}

	public void ShowTutorialScreen(HighlightPhase phase){
		tutorialShowing = true;
		tutorialPanel.SetActive (true);
	}

	/// <summary>
	/// Pulses the target's alpha between 0.3 and 1 until the tutorial ends or the target is gone.
	/// </summary>
	public IEnumerator Highlight(Image target){
		float time = 0f;
		while (tutorialShowing && target != null) {
			time += Time.deltaTime;
			Color color = target.color;
			color.a = 0.65f + 0.35f * Mathf.Cos (time * 2f * Mathf.PI);
			target.color = color;
			yield return null;
		}
		if (target != null) {
			Color color = target.color;
			color.a = 1f;
			target.color = color;
		}
	}

	public void DestroyTutorialScenes(){
		tutorialShowing = false;
		Destroy (tutorialPanel);
		Destroy (this);
	}

	public void Click_WeaponShopButton(){
		MainMenu.Instance.Click_MainMenu_WeaponMenu ();
		PlayerPrefs.SetInt (Constants.WEAPONSHOP_TUTORIAL_SHOW, 0);
		AdManager.Instance.inGameAdManager.SetBannerVisibility (true);
		MainMenu.Instance.UI.SetFreeGoldButton (true);
		MainMenu.Instance.UI.SetNativeAdPanel (true);
		DestroyTutorialScenes ();
	}
}
