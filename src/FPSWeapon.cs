using UnityEngine;

/// <summary>
/// One weapon object under the player. The selected weapon of our living player fires while
/// GameSettings.mobileFiring, reloads on mobileReloading, and a grenade or flash is thrown (used up)
/// on grenadeShoot / flashShoot.
/// </summary>
public class FPSWeapon : MonoBehaviour {

	public enum WeaponType {Primary, Secondary, Special, Grenade, Flash, C4}

	[System.Serializable]
	public class WeaponSettings {
		public PlayerWeapons.FireType fireType;
		public int clipSize;
		public int bulletsPerClip;
		public int reserveBullets;
		// Seconds between two shots.
		public float fireRate;
		// Health a body hit takes; a head hit takes twice as much.
		public int damage;
		// 35 means no scope.
		public float aimFOV = 35;
		public Sprite scopeTexture;
	}

	public string weaponName;
	public int weaponIndex;
	public WeaponType weaponType;
	public Sprite weaponImage;
	public float bulletRange = 100;
	public WeaponSettings wSettings = new WeaponSettings();

	private PlayerWeapons playerWeapons;
	private float nextFireTime;
	// A thrown grenade or flash stays in hand until the fire button is let go, so the held button
	// does not fire the weapon of slot 1 as well.
	private bool thrown;

	void OnEnable () {
		thrown = false;
	}

	void Update () {
		if (playerWeapons == null) {
			playerWeapons = GetComponentInParent<PlayerWeapons> ();
		}
		RoomController rc = RoomController.Instance;
		if (playerWeapons == null || rc == null || playerWeapons.currentSelectedWeapon != this) {
			return;
		}
		PlayerNetwork player = playerWeapons.GetComponent<PlayerNetwork> ();
		if (rc.ourPlayer == null || rc.ourPlayer != player || player.playerKilled) {
			return;
		}

		switch (wSettings.fireType) {
		case PlayerWeapons.FireType.Gun:
		case PlayerWeapons.FireType.Knife:
			if (GameSettings.mobileFiring && Time.time >= nextFireTime) {
				Fire (rc);
			}
			break;
		case PlayerWeapons.FireType.GRENADE_LAUNCHER:
		case PlayerWeapons.FireType.FlashBang:
			if (thrown && !GameSettings.mobileFiring) {
				thrown = false;
				playerWeapons.GetWeaponToSelect (1);
			} else if (wSettings.fireType == PlayerWeapons.FireType.GRENADE_LAUNCHER && GameSettings.grenadeShoot) {
				Throw (rc, true);
			} else if (wSettings.fireType == PlayerWeapons.FireType.FlashBang && GameSettings.flashShoot) {
				Throw (rc, false);
			}
			break;
		}

		if (GameSettings.mobileReloading) {
			Reload (rc);
		}
	}

	void Fire(RoomController rc){
		// An empty clip does not shoot until it is reloaded; the knife needs no ammo.
		if (wSettings.fireType == PlayerWeapons.FireType.Gun) {
			if (wSettings.bulletsPerClip <= 0) {
				return;
			}
			wSettings.bulletsPerClip--;
		}
		nextFireTime = Time.time + wSettings.fireRate;

		RaycastHit? hit = RaycastManager.instance.centerOfScreenRaycast;
		PlayerNetwork target = hit.HasValue ? hit.Value.collider.GetComponentInParent<PlayerNetwork> () : null;
		if (target != null) {
			// Every client applies the damage to that player.
			bool headshot = hit.Value.collider == target.headCollider;
			target.photonView.RPC ("TakeDamage", PhotonTargets.All, headshot ? wSettings.damage * 2 : wSettings.damage, headshot, weaponName, playerWeapons.transform.position);
		} else if (hit.HasValue) {
			GameObject particle = ObjectPooler.instance.GetPooledObject (PoolObjectType.CONCRETE);
			if (particle != null) {
				particle.transform.position = hit.Value.point;
				particle.SetActive (true);
			}
		}
		rc.ru.UpdateText_Ammo ();

		// The tutorial map has no bots: a pistol shot completes its fire step.
		if (rc.IsTutorialRoom && weaponType == WeaponType.Secondary && Tutorial_Manager.Instance != null) {
			Tutorial_Manager.Instance.PistolFired ();
		}
	}

	void Reload(RoomController rc){
		if (wSettings.fireType == PlayerWeapons.FireType.Gun) {
			int bullets = Mathf.Min (wSettings.clipSize - wSettings.bulletsPerClip, wSettings.reserveBullets);
			if (bullets > 0) {
				wSettings.bulletsPerClip += bullets;
				wSettings.reserveBullets -= bullets;
			}
		}
		GameSettings.mobileReloading = false;
		rc.ru.UpdateText_Ammo ();
	}

	// The grenade or flash is used up: the buy menu and the player forget it, its button goes (the
	// other one shows when still owned, as RoomUI does) and slot 1 comes back once the fire button
	// is let go.
	void Throw(RoomController rc, bool grenade){
		if (grenade) {
			GameSettings.grenadeShoot = false;
			rc.bm.ResetSelectedGrenade ();
			playerWeapons.selectedGrenade = 0;
			rc.ru.grenadeButton.SetActive (false);
			if (playerWeapons.selectedFlash == 2) {
				rc.ru.flashButton.SetActive (true);
			}
		} else {
			GameSettings.flashShoot = false;
			rc.bm.ResetSelectedFlash ();
			playerWeapons.selectedFlash = 0;
			rc.ru.flashButton.SetActive (false);
			if (playerWeapons.selectedGrenade == 1) {
				rc.ru.grenadeButton.SetActive (true);
			}
		}
		thrown = true;
	}
}
