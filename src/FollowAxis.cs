/*
 * Each physics step copies the chosen axes of the target's position onto this object and leaves
 * the others unchanged. With autoTargetPlayer, Awake picks the Player-tagged object as the target.
 */
using UnityEngine;

public class FollowAxis : MonoBehaviour {

	public Transform target;
	public bool autoTargetPlayer;
	public bool followX, followY, followZ;

	Vector3 position;

	void Awake()
	{
		if(autoTargetPlayer)
		{
			target = GameObject.FindWithTag("Player").transform;
		}
	}

	void FixedUpdate () {
		position = transform.position;
		if(followX) {position.x = target.position.x;}
		if(followY) {position.y = target.position.y;}
		if(followZ) {position.z = target.position.z;}
		transform.position = position;
	}
}
