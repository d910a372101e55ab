using UnityEngine;

/// <summary>
/// A blob shadow that stays at its target's position.
/// </summary>
public class BlobShadow : MonoBehaviour {

	Transform target;

	/// <summary>
	/// Sets the transform the shadow follows.
	/// </summary>
	public void SetTarget (Transform t) {
		target = t;
	}

	void LateUpdate () {
		transform.position = target.position;
	}
}
