/*
 * Drives the in-match weapon purchase menu. Start copies the player prefab's weapon lists into
 * five local lists, moves each list's currently selected weapon to the front and gives it a zero
 * price; from then on the menu works only with indexes into these local lists. Clicks change the
 * selected indexes, charge cash through the room controller and refresh the button colors and
 * labels from current cash and unlock state. The choices reach the live player through
 * ApplySelectedWeapons, which runs after a short Invoke delay. It matches weapons by first-person
 * weapon name because the local order differs from the player's.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyMenu : MonoBehaviour 
{
	public GameObject buyMenuPanel;
	public GameObject menuExitButton;
	public GameObject[] weaponListsPanels;
	public GameObject[] weaponTypesButtons;
	
	public Text[] primaryWeaponCostTexts;
	public Text[] secondaryWeaponCostTexts;
	public Text[] specialWeaponCostTexts;
    public Text freeDollarText;
	/// <summary>
	/// Used only for the free-cash label built in Start; Click_FreeDollarButton grants and displays
	/// the literal 1000 instead.
	/// </summary>
	public int freeDollarAmount = 1000;

	public Sprite weaponButtonBgNormal;
	public Sprite weaponButtonBgEquipped;
    public Sprite weaponButtonLocked;
	
	public Color availableWeaponColor;
	public Color lockedWeaponColor;
    public Color notAvailableWeaponColor;
	public Color equippedWeaponColor;
	public Color weaponTypeSelectedColor;
	
	/// <summary>
	/// Weapon slot ApplySelectedWeapons asks the player to switch to: 1 after a primary or a free
	/// weapon, 2 after the knife, or after a secondary when the player's primary index is above 1.
	/// </summary>
	[HideInInspector]
	public int lastSelectedWeapon;

	private RoomController rc;
	/// <summary>
	/// Indexes into the matching local lists below, not into the player's lists. After Start, index
	/// 0 is the weapon held when the menu was set up. Grenade uses 1 and flash uses 2 to mean
	/// bought.
	/// </summary>
	private int selectedPrimary;
	private int selectedSecondary;
	private int selectedSpecial;
    private int selectedGrenade;
    private int selectedFlash;

    /// <summary>
    /// Local copies of the prefab's weapon sets, filled in Start. When a prefab exists, each must
    /// hold at least one entry because Start reads index 0 of each. The special labels also read
    /// grenadeTmp[1] and flashTmp[2].
    /// </summary>
    private List<PlayerWeapons.WeaponSet> primaryWeaponsTmp = new List<PlayerWeapons.WeaponSet>();
	private List<PlayerWeapons.WeaponSet> secondaryWeaponsTmp = new List<PlayerWeapons.WeaponSet>();
	private List<PlayerWeapons.WeaponSet> specialWeaponsTmp = new List<PlayerWeapons.WeaponSet>();
    private List<PlayerWeapons.WeaponSet> grenadeTmp = new List<PlayerWeapons.WeaponSet>();
    private List<PlayerWeapons.WeaponSet> flashTmp = new List<PlayerWeapons.WeaponSet>();

    /// <summary>
    /// Set false after one use of the free-cash button; nothing in this class sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool isFreeDollarButtonInteractible = true;

    void Start () 
	{
		rc = RoomController.Instance;

        primaryWeaponsTmp.Clear();
        secondaryWeaponsTmp.Clear();
        specialWeaponsTmp.Clear();
        grenadeTmp.Clear();
        flashTmp.Clear();

        // Without a player prefab the lists stay empty and the selections keep their defaults.
        if (rc.playerPrefab) {
			PlayerWeapons playerWeapons = rc.playerPrefab.GetComponent<PlayerNetwork>().playerWeapons;
			selectedPrimary = playerWeapons.selectedPrimary;
			selectedSecondary = playerWeapons.selectedSecondary;
			selectedSpecial = playerWeapons.selectedSpecial;
            selectedGrenade = playerWeapons.selectedGrenade;
            selectedFlash = playerWeapons.selectedFlash;
            primaryWeaponsTmp.InsertRange (0, playerWeapons.primaryWeapons);
			secondaryWeaponsTmp.InsertRange (0, playerWeapons.secondaryWeapons);
			specialWeaponsTmp.InsertRange(0, playerWeapons.specialWeapons);
            grenadeTmp.InsertRange(0, playerWeapons.Grenade);
            flashTmp.InsertRange(0, playerWeapons.Flash);

            // An out-of-range saved index falls back to the first weapon, so the read and RemoveAt
            // below stay inside the list.
            if (selectedPrimary < 0 || selectedPrimary > primaryWeaponsTmp.Count - 1)
            {
                selectedPrimary = 0;
            }

            if (selectedSecondary < 0 || selectedSecondary > secondaryWeaponsTmp.Count - 1)
            {
                selectedSecondary = 0;
            }

            if (selectedSpecial < 0 || selectedSpecial > specialWeaponsTmp.Count - 1)
            {
                selectedSpecial = 0;
            }

            if (selectedGrenade < 0 || selectedGrenade > grenadeTmp.Count - 1)
            {
                selectedGrenade = 0;
            }
            if (selectedFlash < 0 || selectedFlash > flashTmp.Count - 1)
            {
                selectedFlash = 0;
            }

            // Moves each selected weapon to the front. With a primary list [A, B, C, D] and
            // selectedPrimary 2, C is taken out and reinserted, giving [C, A, B, D]. Afterwards
            // the selection is index 0 in every list.
            PlayerWeapons.WeaponSet selectedPrimaryWPM = primaryWeaponsTmp[selectedPrimary];
			primaryWeaponsTmp.RemoveAt(selectedPrimary);
			PlayerWeapons.WeaponSet selectedSecondaryWPM = secondaryWeaponsTmp[selectedSecondary];
			secondaryWeaponsTmp.RemoveAt(selectedSecondary);
			PlayerWeapons.WeaponSet selectedSpecialWPM = specialWeaponsTmp[selectedSpecial];
			specialWeaponsTmp.RemoveAt(selectedSpecial);
            PlayerWeapons.WeaponSet selectedGrenadeWPM = grenadeTmp[selectedGrenade];
            grenadeTmp.RemoveAt(selectedGrenade);
            PlayerWeapons.WeaponSet selectedFlashWPM = flashTmp[selectedFlash];
            flashTmp.RemoveAt(selectedFlash);

            primaryWeaponsTmp.Insert(0, selectedPrimaryWPM);
			secondaryWeaponsTmp.Insert(0, selectedSecondaryWPM);
			specialWeaponsTmp.Insert(0, selectedSpecialWPM);
            grenadeTmp.Insert(0, selectedGrenadeWPM);
            flashTmp.Insert(0, selectedFlashWPM);

            selectedPrimary = 0;
			selectedSecondary = 0;
			selectedSpecial = 0;
            selectedGrenade = 0;
            selectedFlash = 0;

            // Index 0, now the held weapon, and any weapon costing less than 1 get price 0; the
            // rest take their weaponCost as price.
            ObfuscateWeaponCost(primaryWeaponsTmp, selectedPrimary);
            ObfuscateWeaponCost(secondaryWeaponsTmp, selectedSecondary);
            ObfuscateWeaponCost(specialWeaponsTmp, selectedSpecial);
            ObfuscateWeaponCost(grenadeTmp, selectedGrenade);
            ObfuscateWeaponCost(flashTmp, selectedFlash);

        }
		// Runs even when there is no prefab, refreshing the labels from whatever the lists hold.
		UpdateWeaponCosts();

		freeDollarText.text = LocalizationStrings.Instance.Free + " " + freeDollarAmount + "$";

        // With a live player present, the special selection takes that player's own index instead
        // of staying at 0.
        if (rc.ourPlayer)
		{
			selectedSpecial = rc.ourPlayer.playerWeapons.selectedSpecial;
		}
	}

    /// <summary>
    /// Writes the price read by every affordability check and label color in this class. Example:
    /// costs [0, 300, 0, 500] with selectedIndex 0 give prices [0, 300, 0, 500]; with selectedIndex
    /// 1 they give [0, 0, 0, 500].
    /// </summary>
    void ObfuscateWeaponCost(List<PlayerWeapons.WeaponSet> wpmList, int selectedIndex)
    {
        for (int i = 0; i < wpmList.Count; i++)
        {
            if(i == selectedIndex || wpmList[i].weaponCost < 1)
            {
                wpmList[i].obfuscatedPrice = 0;
            }
            else
            {
                wpmList[i].obfuscatedPrice = wpmList[i].weaponCost;
            }
        }
    }
	
	/// <summary>
	/// Points every selection back at the front entry of its list and sets the weapon switch index
	/// to 1.
	/// </summary>
	public void ResetSelectedWeapons()
	{
		selectedPrimary = 0;
		selectedSecondary = 0;
        selectedSpecial = 0;
        selectedGrenade = 0;
		selectedFlash = 0;
        GameSettings.switchWeaponIndex = 1;
    }

    public void ResetSelectedGrenade()
    {
        selectedGrenade = 0;
    }

    public void ResetSelectedFlash()
    {
        selectedFlash = 0;
    }
	
	/// <summary>
	/// Type codes match those the buy methods pass to rc.SubstractCash: 1 primary, 2 secondary, 3
	/// special, 4 grenade, 5 flash. Any other code returns -1. The method reads the price of the
	/// current selection, so calling it after a buy has set the selection gives that purchase's
	/// price.
	/// </summary>
	public int GetWeaponCost(int type)
	{
		if(type == 1)
		{
            return primaryWeaponsTmp[selectedPrimary].obfuscatedPrice;
        }
		else if(type == 2)
		{
            return secondaryWeaponsTmp[selectedSecondary].obfuscatedPrice;
        }
		else if(type == 3)
		{
            return specialWeaponsTmp[selectedSpecial].obfuscatedPrice;

        }
        else if (type == 4)
        {
            return grenadeTmp[selectedGrenade].obfuscatedPrice;
        }
        else if (type == 5)
        {
            return flashTmp[selectedFlash].obfuscatedPrice;
        }
        else
        {
			return -1;
		}
	}
	
	/// <summary>
	/// Shows only the panel at selectedIndex and highlights its tab. That tab gets the selected
	/// color, and its first and optional second child images go to full alpha and 1.1 scale. Every
	/// other tab turns white, with half-alpha children at scale 1. weaponTypesButtons needs at
	/// least as many entries as weaponListsPanels.
	/// </summary>
	public void Click_WeaponTypeButton(int selectedIndex)
	{
		SoundManager.Instance.PlayClickSound();
		for(int i = 0; i < weaponListsPanels.Length; i++)
		{
			if(i == selectedIndex)
			{
				weaponListsPanels[selectedIndex].SetActive(true);
				weaponTypesButtons[selectedIndex].transform.GetComponent<Image>().color = weaponTypeSelectedColor;
				weaponTypesButtons[selectedIndex].transform.GetChild(0).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                if (weaponTypesButtons[selectedIndex].transform.childCount > 1)
                {
                    weaponTypesButtons[selectedIndex].transform.GetChild(1).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }

                weaponTypesButtons[selectedIndex].transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1.0f);

                if (weaponTypesButtons[selectedIndex].transform.childCount > 1)
                {
                    weaponTypesButtons[selectedIndex].transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1.0f);
                }

            }
            else
			{
				weaponListsPanels[i].SetActive(false);
				weaponTypesButtons[i].transform.GetComponent<Image>().color = Color.white;

                weaponTypesButtons[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

                if (weaponTypesButtons[i].transform.childCount > 1)
                {
                    weaponTypesButtons[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }

                weaponTypesButtons[i].transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

                if (weaponTypesButtons[i].transform.childCount > 1)
                {
                    weaponTypesButtons[i].transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                
            }
		}
	}
	
	public void Close_BuyMenuButton()
	{
		buyMenuPanel.SetActive(false);
		// The banner is hidden while the menu is open and shown again when it closes.
		CriticalStrike.AdManager.Instance.inGameAdManager.SetBannerVisibility(true);
	}
	
	public void Click_OpenBuyMenu()
	{
		CriticalStrike.AdManager.Instance.inGameAdManager.SetBannerVisibility(false);
		// The menu always opens on the first tab. Costs are refreshed before the panel appears, so
		// the colors match current cash.
		Click_WeaponTypeButton(0);
		UpdateWeaponCosts();
		buyMenuPanel.SetActive(true);
        rc.ru.SetFreeDollarButtonActivity(false);

        // The tutorial forces the second tab and hides the exit button, the sixth tab and the buy
        // button. The menu can then only be left by buying a primary or secondary weapon, which
        // closes it.
        if (rc.IsTutorialRoom)
		{
			Click_WeaponTypeButton(1);
			menuExitButton.SetActive(false);
			weaponTypesButtons[5].SetActive(false);
            rc.ru.DisableInfoText();
            rc.ru.buyMenuButton.SetActive(false);

            if (!Tutorial_Manager.Instance.IsButtonPressed(Tutorial_Manager.ButtonType.Buy))
            {
                Tutorial_Manager.Instance.SetButtonPressedTrue(Tutorial_Manager.ButtonType.Buy);
            }
        }
	}

    public void Click_FreeDollarButton()
    {
        // Needs the button unused, interstitial 0 loaded and this client not the master client;
        // otherwise the click does nothing.
        if (isFreeDollarButtonInteractible && CriticalStrike.AdManager.Instance.inGameAdManager.IsInterstitialLoaded(0) && PhotonNetwork.isMasterClient == false)
        {
            CriticalStrike.AdManager.Instance.inGameAdManager.ShowInterstitital(0);
            StartCoroutine(rc.ru.UpdateText_Cash("+ " + 1000, 3f));
            rc.totalCash += 1000;
            rc.ru.UpdateText_TotalCash();
            SoundManager.Instance.PlayCashRegisterSound();
            // Disabling the button here limits the grant to one until
            // isFreeDollarButtonInteractible is set true again from outside.
            isFreeDollarButtonInteractible = false;
            rc.ru.SetFreeDollarButtonInteractivity(isFreeDollarButtonInteractible);
        }
    }

	/// <summary>
	/// Starts at index 2, so the first two primary labels are never touched here. For each later
	/// index, the selected weapon's label reads Equipped. Any other unlocked weapon gets a color
	/// that shows whether totalCash covers its price, and its text is cleared. Outside the
	/// tutorial, locked weapons get the locked sprite, a half-alpha child named Image and the
	/// unlock message. The same i indexes the label, the local list and the unlock check, so the
	/// label array must follow the local list order.
	/// </summary>
	void SetPrimaryWeaponCosts(Text[] weaponCostTexts)
	{
		for (int i = 2; i < weaponCostTexts.Length; i++)
		{
			if (PlayerProfile.Instance.IsPrimaryWeaponUnlocked(i) || rc.IsTutorialRoom)
			{
				if (i == selectedPrimary)
				{
					weaponCostTexts[i].transform.parent.GetComponent<Image>().sprite = weaponButtonBgEquipped;
					weaponCostTexts[i].color = equippedWeaponColor;
					weaponCostTexts[i].text = LocalizationStrings.Instance.Equipped;
				}
				else
				{
					// Example: with totalCash 400 and a price of 500 the label takes
					// notAvailableWeaponColor; at a price of 400 or less it takes
					// availableWeaponColor.
					if (RoomController.Instance.totalCash < primaryWeaponsTmp[i].obfuscatedPrice)
					{
						weaponCostTexts[i].color = notAvailableWeaponColor;
                    }
                    else
                    {
						weaponCostTexts[i].color = availableWeaponColor;
                    }
					weaponCostTexts[i].text = string.Empty;
				}
			}
			else
			{
				weaponCostTexts[i].transform.parent.GetComponent<Image>().sprite = weaponButtonLocked;
				weaponCostTexts[i].transform.parent.Find("Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				weaponCostTexts[i].color = lockedWeaponColor;
				weaponCostTexts[i].text = LocalizationStrings.Instance.UnlockAtMainMenu;
				weaponCostTexts[i].alignment = TextAnchor.MiddleCenter;
			}
		}
	}
	
	/// <summary>
	/// Same rules as the primary labels, but starting from index 0.
	/// </summary>
	void SetSecondaryWeaponCosts(Text[] weaponCostTexts)
	{
		for (int i = 0; i < weaponCostTexts.Length; i++)
		{
			if (PlayerProfile.Instance.IsSecondaryWeaponUnlocked(i) || rc.IsTutorialRoom)
			{
				if (i == selectedSecondary)
				{
					weaponCostTexts[i].transform.parent.GetComponent<Image>().sprite = weaponButtonBgEquipped;
					weaponCostTexts[i].color = equippedWeaponColor;
					weaponCostTexts[i].text = LocalizationStrings.Instance.Equipped;
				}
				else
				{
					if (RoomController.Instance.totalCash < secondaryWeaponsTmp[i].obfuscatedPrice)
					{
						weaponCostTexts[i].color = notAvailableWeaponColor;
                    }
                    else
                    {
						weaponCostTexts[i].color = availableWeaponColor;
                    }
					weaponCostTexts[i].text = string.Empty;
				}
			}
			else
			{
				weaponCostTexts[i].color = lockedWeaponColor;
				weaponCostTexts[i].text = LocalizationStrings.Instance.UnlockAtMainMenu;
				weaponCostTexts[i].alignment = TextAnchor.MiddleCenter;
                weaponCostTexts[i].transform.parent.GetComponent<Image>().sprite = weaponButtonLocked;
                weaponCostTexts[i].transform.parent.Find("Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
		}
	}
	
	/// <summary>
	/// Label slots are fixed. Slot 0 is the knife and always reads Equipped. Slot 1 is the grenade
	/// and counts as equipped when selectedGrenade is 1. Slot 2 is the flash and counts as equipped
	/// when selectedFlash is 2. Prices come from grenadeTmp[1] and flashTmp[2].
	/// </summary>
	void SetSpecialWeaponCosts(Text[] weaponCostTexts)
	{
        //Handle Knife

        weaponCostTexts[0].transform.parent.GetComponent<Image>().sprite = weaponButtonBgEquipped;
        weaponCostTexts[0].color = equippedWeaponColor;
        weaponCostTexts[0].text = LocalizationStrings.Instance.Equipped;

        //Handle Grenade

        if (selectedGrenade == 1)
        {
            weaponCostTexts[1].transform.parent.GetComponent<Image>().sprite = weaponButtonBgEquipped;
            weaponCostTexts[1].color = equippedWeaponColor;
            weaponCostTexts[1].text = LocalizationStrings.Instance.Equipped;
        }
        else if (PlayerProfile.Instance.IsSpecialWeaponUnlocked(SpecialWeapon.GRENADE) || rc.IsTutorialRoom)
        {
            if (RoomController.Instance.totalCash < grenadeTmp[1].obfuscatedPrice)
            {
                weaponCostTexts[1].color = notAvailableWeaponColor;
            }
            else
            {
                weaponCostTexts[1].color = availableWeaponColor;
            }
            weaponCostTexts[1].text = string.Empty;
        }
        else
        {
            weaponCostTexts[1].color = lockedWeaponColor;
            weaponCostTexts[1].text = LocalizationStrings.Instance.UnlockAtMainMenu;
            weaponCostTexts[1].alignment = TextAnchor.MiddleCenter;
            weaponCostTexts[1].transform.parent.GetComponent<Image>().sprite = weaponButtonLocked;
            weaponCostTexts[1].transform.parent.Find("Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        //Handle Flash

        if (selectedFlash == 2)
        {
            weaponCostTexts[2].transform.parent.GetComponent<Image>().sprite = weaponButtonBgEquipped;
            weaponCostTexts[2].color = equippedWeaponColor;
            weaponCostTexts[2].text = LocalizationStrings.Instance.Equipped;
        }
        else if (PlayerProfile.Instance.IsSpecialWeaponUnlocked(SpecialWeapon.FLASH) || rc.IsTutorialRoom)
        {
            if (RoomController.Instance.totalCash < flashTmp[2].obfuscatedPrice)
            {
                weaponCostTexts[2].color = notAvailableWeaponColor;
            }
            else
            {
                weaponCostTexts[2].color = availableWeaponColor;
            }
            weaponCostTexts[2].text = string.Empty;
        }
        else
        {
            weaponCostTexts[2].color = lockedWeaponColor;
            weaponCostTexts[2].text = LocalizationStrings.Instance.UnlockAtMainMenu;
            weaponCostTexts[2].alignment = TextAnchor.MiddleCenter;
            weaponCostTexts[2].transform.parent.GetComponent<Image>().sprite = weaponButtonLocked;
            weaponCostTexts[2].transform.parent.Find("Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

    }
	
	/// <summary>
	/// Called from Start, on open and after purchases; it only refreshes labels and never changes
	/// selections.
	/// </summary>
	public void UpdateWeaponCosts()
	{
		SetPrimaryWeaponCosts(primaryWeaponCostTexts);
		SetSecondaryWeaponCosts(secondaryWeaponCostTexts);
		SetSpecialWeaponCosts(specialWeaponCostTexts);
	}
	
	/// <summary>
	/// The price check runs before the unlock check, and both must pass or nothing changes. On
	/// success the selection moves and cash is charged with code 1. The player update is scheduled
	/// if a live player exists, and the tutorial is notified the first time. Then the labels
	/// refresh and the menu closes.
	/// </summary>
	public void Click_Buy_PrimaryWeapon(int primaryWeaponOrder)
	{
		if (RoomController.Instance.totalCash >= primaryWeaponsTmp[primaryWeaponOrder].obfuscatedPrice)
		{
			if (PlayerProfile.Instance.IsPrimaryWeaponUnlocked(primaryWeaponOrder) || rc.IsTutorialRoom)
			{
				selectedPrimary = primaryWeaponOrder;
				rc.SubstractCash(1);
                if (rc.ourPlayer)
				{
					lastSelectedWeapon = 1;
					// Invoke calls the method by name after 0.035 seconds, so renaming
					// ApplySelectedWeapons silently stops the player update.
					Invoke("ApplySelectedWeapons", 0.035f);
				}
				if (rc.IsTutorialRoom && !Tutorial_Manager.Instance.weaponBought)
				{
					Tutorial_Manager.Instance.TriggerControl(Tutorial_Manager.Triggers.BoughtWeapon);
				}
				UpdateWeaponCosts();
				Close_BuyMenuButton();
			}
		}
	}

	public void Click_Buy_SecondaryWeapon(int secondaryWeaponOrder)
	{
		if (RoomController.Instance.totalCash >= secondaryWeaponsTmp[secondaryWeaponOrder].obfuscatedPrice)
		{
			if (PlayerProfile.Instance.IsSecondaryWeaponUnlocked(secondaryWeaponOrder) || rc.IsTutorialRoom)
			{
				selectedSecondary = secondaryWeaponOrder;
				rc.SubstractCash(2);
                if (rc.ourPlayer)
				{
					// Example: a player holding primary index 3 is switched to slot 2 after this
					// purchase; with primary index 0 or 1, slot 1 is chosen.
					if (rc.ourPlayer.playerWeapons.selectedPrimary > 1)
					{
						lastSelectedWeapon = 2;
						GameSettings.switchWeaponIndex = 2;
					}
					else
					{
						lastSelectedWeapon = 1;
						GameSettings.switchWeaponIndex = 1;
					}
					Invoke("ApplySelectedWeapons", 0.035f);
				}
				if (rc.IsTutorialRoom && !Tutorial_Manager.Instance.weaponBought)
				{
					Tutorial_Manager.Instance.TriggerControl(Tutorial_Manager.Triggers.BoughtWeapon);
				}
				UpdateWeaponCosts();
				Close_BuyMenuButton();
			}
		}
	}
	
	/// <summary>
	/// Unlike the weapon buys, this needs a real unlock even in the tutorial, leaves the menu open
	/// and does not run ApplySelectedWeapons. rc.Invoke calls the room controller's
	/// SwitchGrenadeButton by name after the delay.
	/// </summary>
	public void Click_Buy_Grenade()
	{
		if (RoomController.Instance.totalCash >= grenadeTmp[1].obfuscatedPrice)
		{
            if (PlayerProfile.Instance.IsSpecialWeaponUnlocked(SpecialWeapon.GRENADE))
            {
                selectedGrenade = 1;
                rc.SubstractCash(4);
                rc.Invoke("SwitchGrenadeButton", 0.035f);
                UpdateWeaponCosts();
            }
		}
	}

    /// <summary>
    /// Mirrors Click_Buy_Grenade, using index 2 of the flash list and code 5.
    /// </summary>
    public void Click_Buy_Flash()
    {
        if (RoomController.Instance.totalCash >= flashTmp[2].obfuscatedPrice)
        {
            if (PlayerProfile.Instance.IsSpecialWeaponUnlocked(SpecialWeapon.FLASH))
            {
                selectedFlash = 2;
                rc.SubstractCash(5);
                rc.Invoke("SwitchFlashButton", 0.035f);
                UpdateWeaponCosts();
            }
        }
    }

    /// <summary>
    /// Sets the selection with no price check, unlock check or label refresh. weaponId is used
    /// directly as an index into the local primary list.
    /// </summary>
    public void Get_PrimaryWeapon_Free(int weaponId)
	{
		selectedPrimary = weaponId;
        if (rc.ourPlayer)
		{
			lastSelectedWeapon = 1;
			GameSettings.switchWeaponIndex = 1;
			Invoke("ApplySelectedWeapons", 0.035f);
		}
	}

	public void Get_SecondaryWeapon_Free(int weaponId)
	{
		// Resetting first puts every other selection back at its front entry before the secondary
		// is chosen.
		ResetSelectedWeapons();
		selectedSecondary = weaponId;
        if (rc.ourPlayer)
		{
			lastSelectedWeapon = 1;
			GameSettings.switchWeaponIndex = 1;
			Invoke("ApplySelectedWeapons", 0.035f);
		}
	}
	
	/// <summary>
	/// Only resets the selections and the slot numbers. Nothing is scheduled, so the live player is
	/// not updated here.
	/// </summary>
	public void Get_Knife()
	{
		ResetSelectedWeapons();
		lastSelectedWeapon = 2;
		GameSettings.switchWeaponIndex = 2;
	}
	
	public void GetWeaponByGameMode(GameMode gameMode)
	{
		// Non-weapon modes, and weapon modes of any other type, leave the selections unchanged.
		// The enum values are cast straight to list indexes.
		if (gameMode.isWeaponMode)
		{
			switch (gameMode.weaponGameMode.weaponModeType)
			{
				case WeaponType.Primary: 
					Get_PrimaryWeapon_Free((int)gameMode.weaponGameMode.primaryWeaponMode); 
					break;
				case WeaponType.Secondary: 
					 Get_SecondaryWeapon_Free((int)gameMode.weaponGameMode.secondaryWeaponMode); 
					break;
				case WeaponType.Special: 
					Get_Knife();  
					break;
				default: break;
			}
		}
	}

    /// <summary>
    /// Copies the menu's choices onto the live player's indexes by matching firstPersonWeapon
    /// names. A weapon with no match leaves that index unchanged, and with duplicate names the last
    /// match wins. Finally the player switches to lastSelectedWeapon.
    /// </summary>
    private void ApplySelectedWeapons()
    {
        if (rc.ourPlayer)
        {
            for (int i = 0; i < rc.ourPlayer.playerWeapons.primaryWeapons.Count; i++)
            {
                if (rc.ourPlayer.playerWeapons.primaryWeapons[i].firstPersonWeapon.name == primaryWeaponsTmp[selectedPrimary].firstPersonWeapon.name)
                {
                    rc.ourPlayer.playerWeapons.selectedPrimary = i;
                }
            }
            for (int j = 0; j < rc.ourPlayer.playerWeapons.secondaryWeapons.Count; j++)
            {
                if (rc.ourPlayer.playerWeapons.secondaryWeapons[j].firstPersonWeapon.name == secondaryWeaponsTmp[selectedSecondary].firstPersonWeapon.name)
                {
                    rc.ourPlayer.playerWeapons.selectedSecondary = j;
                }
            }
            for (int k = 0; k < rc.ourPlayer.playerWeapons.specialWeapons.Count; k++)
            {
                if (rc.ourPlayer.playerWeapons.specialWeapons[k].firstPersonWeapon.name == specialWeaponsTmp[selectedSpecial].firstPersonWeapon.name)
                {
                    rc.ourPlayer.playerWeapons.selectedSpecial = k;
                }
            }

            // Only one of the grenade and flash buttons stays visible when both are bought.
            // Example: with grenade at 1 and flash already at 2, the grenade loop shows the
            // grenade button and hides flash. The flash loop then hides grenade and shows flash,
            // so flash ends up visible.
            for (int l = 0; l < rc.ourPlayer.playerWeapons.Grenade.Count; l++)
            {
                if (rc.ourPlayer.playerWeapons.Grenade[l].firstPersonWeapon.name == grenadeTmp[selectedGrenade].firstPersonWeapon.name)
                {
                    rc.ourPlayer.playerWeapons.selectedGrenade = l;

                    if (rc.ourPlayer.playerWeapons.selectedGrenade == 1)
                    {
                        if (rc.ourPlayer.playerWeapons.selectedFlash == 2)
                        {
                            rc.ru.flashButton.SetActive(false);
                        }
                        rc.ru.grenadeButton.SetActive(true);
                    }
                }
            }

            for (int m = 0; m < rc.ourPlayer.playerWeapons.Flash.Count; m++)
            {
                if (rc.ourPlayer.playerWeapons.Flash[m].firstPersonWeapon.name == flashTmp[selectedFlash].firstPersonWeapon.name)
                {
                    rc.ourPlayer.playerWeapons.selectedFlash = m;

                    if (rc.ourPlayer.playerWeapons.selectedFlash == 2)
                    {
                        if (rc.ourPlayer.playerWeapons.selectedGrenade == 1)
                        {
                            rc.ru.grenadeButton.SetActive(false);
                        }
                        rc.ru.flashButton.SetActive(true);
                    }
                }
            }

            rc.ourPlayer.playerWeapons.GetWeaponToSelect(lastSelectedWeapon);
        }
    }
}
