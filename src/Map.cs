using UnityEngine;

/// <summary>
/// A playable map: its scene name (loaded by name) and the preview shown in Create Room.
/// </summary>
[System.Serializable]
public class Map {
	public string mapName;
	public Sprite mapPreview;
}
