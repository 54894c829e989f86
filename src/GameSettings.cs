using UnityEngine;

/// <summary>
/// Shared static state between the menu, the room HUD and the player: the chosen game mode, the
/// touch inputs and the bomb flags of a DEFUSE round.
/// </summary>
public static class GameSettings {

	public static GameMode currentGameMode;
	public static float mouseSensitivity = 0.4f;
	public static string errorText = string.Empty;
	public static bool tutorial;

	//touch input
	public static Vector2 moveDirection;
	public static Vector2 lookDirection;
	public static int switchWeaponIndex = 1;
	public static bool mobileFiring;
	public static bool mobileReloading;
	public static bool mobileAiming;
	public static bool mobileJumping;
	public static bool mobileCrounch;
	public static bool mobileFiringC4;
	public static bool grenadeShoot;
	public static bool flashShoot;

	//bomb
	public static bool C4Fire;
	public static bool C4CreateUI;
	public static bool C4idle;
	public static bool C4on;
	public static bool AB;
	public static bool AnimOn;
	public static bool Diffuse;
	public static bool TimeOff;
	public static bool ShowMessageBombMe;
	public static string C4Who = string.Empty;

	public static Sprite currentScopeTexture;
	public static Color HUDColor = Color.white;
}
