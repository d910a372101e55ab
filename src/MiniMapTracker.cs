using UnityEngine;

/// <summary>
/// Keeps a minimap icon over its target, at the icon's own height.
/// </summary>
public class MiniMapTracker : MonoBehaviour {

	public Transform target;
	/// <summary>
	/// When set, the target becomes the object tagged Player. It is looked up in Start, so a
	/// spawner can clear this first.
	/// </summary>
	public bool autoTargetPlayer;

	void Start () {
		if (autoTargetPlayer)
			target = GameObject.FindWithTag("Player").transform;
	}

	void LateUpdate () {
		Vector3 p = transform.position;
		p.x = target.position.x;
		p.z = target.position.z;
		transform.position = p;
	}
}
