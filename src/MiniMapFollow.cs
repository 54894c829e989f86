using UnityEngine;

/// <summary>
/// Keeps a minimap camera or layer above the player on the x/z plane.
/// </summary>
public class MiniMapFollow : MonoBehaviour {

	public Transform playerTransform;

	void LateUpdate(){
		if (playerTransform != null) {
			transform.position = new Vector3 (playerTransform.position.x, transform.position.y, playerTransform.position.z);
		}
	}
}
