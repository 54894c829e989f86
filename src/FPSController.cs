using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves and turns our player from the touch axes RoomUI copies into GameSettings, and takes the
/// jump, crouch and aim button flags. Our player's camera points become the room's FollowCam list,
/// and the camera sits at the one RoomUI's camera button chose (rc.cameraFollow).
/// </summary>
public class FPSController : MonoBehaviour {

	public Transform playerCamera;
	public List<Transform> cameraPoints = new List<Transform>();
	public float moveSpeed = 5;
	public float jumpTime = 0.5f;
	public float jumpHeight = 1;
	public float crouchDepth = 0.6f;

	[HideInInspector]
	public bool isJumping;
	[HideInInspector]
	public bool isCrouching;
	[HideInInspector]
	public bool isAiming;

	private PlayerNetwork playerNetwork;
	private float pitch;
	private float jumpEndTime;
	private float groundY;
	private FPSWeapon aimedWeapon;
	private Camera cam;
	private float defaultFOV;

	void Start () {
		playerNetwork = GetComponent<PlayerNetwork> ();
		if (playerCamera != null) {
			cam = playerCamera.GetComponent<Camera> ();
			if (cam != null) {
				defaultFOV = cam.fieldOfView;
			}
		}
		RoomController rc = RoomController.Instance;
		if (rc != null && rc.ourPlayer == playerNetwork) {
			rc.FollowCam.Clear ();
			rc.FollowCam.AddRange (cameraPoints);
		}
	}

	void Update () {
		RoomController rc = RoomController.Instance;
		if (rc == null || rc.ourPlayer == null || rc.ourPlayer != playerNetwork || playerNetwork.playerKilled) {
			return;
		}

		// x strafes, y goes forward.
		Vector3 move = transform.right * GameSettings.moveDirection.x + transform.forward * GameSettings.moveDirection.y;
		transform.position = transform.position + move * moveSpeed * Time.deltaTime;

		// Yaw turns the body, pitch only the camera.
		transform.Rotate (0, GameSettings.lookDirection.x * GameSettings.mouseSensitivity, 0);
		pitch = Mathf.Clamp (pitch - GameSettings.lookDirection.y * GameSettings.mouseSensitivity, -80f, 80f);

		// A jump is an arc up and back down to the height it started from, over jumpTime.
		if (isJumping) {
			float left = Mathf.Clamp01 ((jumpEndTime - Time.time) / jumpTime);
			transform.position = new Vector3 (transform.position.x, groundY + 4 * jumpHeight * left * (1 - left), transform.position.z);
			isJumping = left > 0;
		}
		if (GameSettings.mobileJumping) {
			GameSettings.mobileJumping = false;
			if (!isJumping) {
				isJumping = true;
				jumpEndTime = Time.time + jumpTime;
				groundY = transform.position.y;
			}
			TutorialPressed (rc, Tutorial_Manager.ButtonType.Jump);
		}

		if (GameSettings.mobileCrounch) {
			GameSettings.mobileCrounch = false;
			isCrouching = !isCrouching;
			// The body collider and the head go down with the camera, and back up.
			float down = isCrouching ? crouchDepth : -crouchDepth;
			BoxCollider body = GetComponent<BoxCollider> ();
			body.size.y -= down;
			body.center.y -= down / 2;
			playerNetwork.headCollider.transform.position -= Vector3.up * down;
			TutorialPressed (rc, Tutorial_Manager.ButtonType.Crouch);
		}

		// The camera sits at the chosen point, lowered while crouching.
		if (playerCamera != null) {
			playerCamera.localRotation = Quaternion.Euler (pitch, 0, 0);
			if (rc.cameraFollow < rc.FollowCam.Count) {
				playerCamera.position = rc.FollowCam[rc.cameraFollow].position - Vector3.up * (isCrouching ? crouchDepth : 0);
			}
		}

		if (GameSettings.mobileAiming) {
			GameSettings.mobileAiming = false;
			SetAim (!isAiming);
		}
		// Switching weapons ends the aim.
		if (isAiming && playerNetwork.playerWeapons.currentSelectedWeapon != aimedWeapon) {
			SetAim (false);
		}
	}

	void SetAim(bool aim){
		FPSWeapon weapon = playerNetwork.playerWeapons.currentSelectedWeapon;
		isAiming = aim && weapon != null;
		aimedWeapon = isAiming ? weapon : null;
		// A weapon whose aimFOV is not 35 has a scope, which RoomUI shows from currentScopeTexture.
		GameSettings.currentScopeTexture = (isAiming && weapon.wSettings.aimFOV != 35) ? weapon.wSettings.scopeTexture : null;
		if (cam != null) {
			cam.fieldOfView = isAiming ? weapon.wSettings.aimFOV : defaultFOV;
		}
	}

	void TutorialPressed(RoomController rc, Tutorial_Manager.ButtonType button){
		if (rc.IsTutorialRoom && Tutorial_Manager.Instance != null) {
			Tutorial_Manager.Instance.SetButtonPressedTrue (button);
		}
	}
}
