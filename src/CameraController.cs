/*
 * Each frame the camera copies the target's x and keeps its own y and z, then clamps x to the
 * range min to max.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public float max;
	public float min;
	public Transform target;

	void Update () {
		transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
		if (transform.position.x > max) {
			transform.position = new Vector3(max, transform.position.y, transform.position.z);
		}
		else if (transform.position.x < min) {
			transform.position = new Vector3(min, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Snaps to the new target without clamping; the next Update applies the min and max limits.
	/// </summary>
	public void Reset(Transform newTarget) {
		target = newTarget;
		transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
	}
}
