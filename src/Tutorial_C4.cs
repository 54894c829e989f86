using UnityEngine;

/// <summary>
/// The tutorial's bomb: while the defuse button is held RoomUI's defuse bar fills, and a full bar
/// defuses it and completes the tutorial's defuse step.
/// </summary>
public class Tutorial_C4 : MonoBehaviour {

	public bool startBombI;

	private bool defused;

	void Update () {
		// UpdateUI_Diffuse_BombI calls DiffuseC4 back when the bar is full.
		if (startBombI && !defused) {
			RoomController.Instance.ru.UpdateUI_Diffuse_BombI ();
		}
	}

	public void Reset_Diffuse_BombI(){
		startBombI = false;
		RoomController.Instance.ru.Reset_BombI_Defuse ();
	}

	public void DiffuseC4(){
		startBombI = false;
		if (defused) {
			return;
		}
		defused = true;
		GameSettings.Diffuse = true;
		// RoomUI's message coroutine looks for the label among the message's active children.
		RoomController.Instance.ru.bombDiffusedText.SetActive (true);
		StartCoroutine (RoomController.Instance.ru.UpdateText_Defused (3));
		if (Tutorial_Manager.Instance != null) {
			Tutorial_Manager.Instance.DefuseCompleted ();
		}
	}
}
