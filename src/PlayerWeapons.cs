using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapons a player carries. Lists are indexed by the weapon enums: primaryWeapons by
/// PrimaryWeapon (0 and 1 are "no primary"), secondaryWeapons by SecondaryWeapon, specialWeapons 0 =
/// knife, Grenade 1 = grenade, Flash 2 = flash, C4 0 = bomb. Slots: with a primary (selectedPrimary >
/// 1) 1 primary, 2 secondary, 3 special; without one 1 secondary, 2 special.
/// </summary>
public class PlayerWeapons : MonoBehaviour {

	public enum FireType {Gun, Knife, GRENADE_LAUNCHER, FlashBang, C4}

	[System.Serializable]
	public class WeaponSet {
		public FPSWeapon firstPersonWeapon;
		public int weaponCost;
		[HideInInspector]
		public int obfuscatedPrice;
	}

	public List<WeaponSet> primaryWeapons = new List<WeaponSet>();
	public List<WeaponSet> secondaryWeapons = new List<WeaponSet>();
	public List<WeaponSet> specialWeapons = new List<WeaponSet>();
	public List<WeaponSet> Grenade = new List<WeaponSet>();
	public List<WeaponSet> Flash = new List<WeaponSet>();
	public List<WeaponSet> C4 = new List<WeaponSet>();

	public int selectedPrimary;
	public int selectedSecondary;
	public int selectedSpecial;
	public int selectedGrenade;
	public int selectedFlash;
	public int selectedC4;

	[HideInInspector]
	public FPSWeapon currentSelectedWeapon;

	// The slot shown last. A grenade, flash or C4 is held without changing it, so Update only
	// switches when switchWeaponIndex is changed by a button, a swipe or the buy menu.
	private int currentSlot;

	void Awake () {
		// Hold a weapon from the start, since the HUD and RaycastManager read it as soon as we are
		// the room's player.
		currentSlot = 1;
		Equip (WeaponAtSlot (1));
	}

	void Update () {
		if (!IsOurPlayer ()) {
			return;
		}
		// RoomUI's next button only counts up; past the last slot it wraps to 1 here.
		int lastSlot = selectedPrimary > 1 ? 3 : 2;
		if (GameSettings.switchWeaponIndex > lastSlot || GameSettings.switchWeaponIndex < 1) {
			GameSettings.switchWeaponIndex = 1;
		}
		if (GameSettings.switchWeaponIndex != currentSlot) {
			GetWeaponToSelect (GameSettings.switchWeaponIndex);
		}
	}

	public void GetWeaponToSelect(int slot){
		currentSlot = slot;
		if (IsOurPlayer ()) {
			GameSettings.switchWeaponIndex = slot;
		}
		Equip (WeaponAtSlot (slot));
	}

	public void SwitchWeaponGrenade(){
		Equip (WeaponOf (Grenade, selectedGrenade));
	}

	public void SwitchWeaponFlash(){
		Equip (WeaponOf (Flash, selectedFlash));
	}

	public void SwitchWeaponC4(){
		Equip (WeaponOf (C4, selectedC4));
	}

	FPSWeapon WeaponAtSlot(int slot){
		if (selectedPrimary > 1) {
			if (slot == 1) return WeaponOf (primaryWeapons, selectedPrimary);
			if (slot == 2) return WeaponOf (secondaryWeapons, selectedSecondary);
			return WeaponOf (specialWeapons, selectedSpecial);
		}
		if (slot == 1) return WeaponOf (secondaryWeapons, selectedSecondary);
		return WeaponOf (specialWeapons, selectedSpecial);
	}

	FPSWeapon WeaponOf(List<WeaponSet> list, int index){
		if (index < 0 || index >= list.Count || list[index] == null) {
			return null;
		}
		return list[index].firstPersonWeapon;
	}

	// Shows the weapon's object, hides every other weapon object and refreshes our HUD. A missing
	// weapon leaves the current one in hand.
	void Equip(FPSWeapon weapon){
		if (weapon == null) {
			return;
		}
		HideAll (primaryWeapons);
		HideAll (secondaryWeapons);
		HideAll (specialWeapons);
		HideAll (Grenade);
		HideAll (Flash);
		HideAll (C4);
		weapon.gameObject.SetActive (true);
		currentSelectedWeapon = weapon;

		if (IsOurPlayer ()) {
			RoomController.Instance.ru.UpdateImage_SwipeWeapon ();
			RoomController.Instance.ru.UpdateText_Ammo ();
		}
	}

	void HideAll(List<WeaponSet> list){
		foreach (WeaponSet ws in list) {
			if (ws != null && ws.firstPersonWeapon != null) {
				ws.firstPersonWeapon.gameObject.SetActive (false);
			}
		}
	}

	bool IsOurPlayer(){
		return RoomController.Instance != null && RoomController.Instance.ourPlayer != null
			&& RoomController.Instance.ourPlayer == GetComponent<PlayerNetwork> ();
	}
}
