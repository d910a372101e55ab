/*
 * Each LateUpdate copies the current camera's position and facing onto this object, and skips
 * frames that have no current camera.
 */
using UnityEngine;

public class ObjectToCamera : MonoBehaviour {

	Transform m_transform;

	void Start () {
		m_transform = transform;
	}

	void LateUpdate () {
		Transform a = CameraManager.TransformCurrent;
		if (!a) {return;}
		m_transform.position = a.position;
		m_transform.forward = a.forward;
	}
}
