using UnityEngine;

/// <summary>
/// The welcome camera: follows the assigned target, or goes back to where it started when the
/// target is null.
/// </summary>
public class CameraMouseLook : MonoBehaviour {

	public Transform target;

	private Vector3 homePosition;
	private Quaternion homeRotation;

	void Awake(){
		homePosition = transform.position;
		homeRotation = transform.rotation;
	}

	public void AssignTarget(Transform newTarget){
		target = newTarget;
		if (target == null) {
			transform.position = homePosition;
			transform.rotation = homeRotation;
		}
	}

	void LateUpdate(){
		if (target != null) {
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
