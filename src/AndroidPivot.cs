using UnityEngine;

/// <summary>
/// The touch-screen orbit camera. PivotCam enables it in its place when no controller is in use,
/// and it moves PivotCam's own pivot and camera with PivotCam's speeds and distances.
/// </summary>
public class AndroidPivot : MonoBehaviour {

	PivotCam pivotCam;
	Vector2 lastTouch;
	bool dragging;

	void Awake () {
		pivotCam = GetComponent<PivotCam>();
	}

	void Update () {
		// A one-finger drag turns the pivot by the distance the touch moved since the last frame:
		// turnSpeed / 1000 degrees a pixel, so with turnSpeed 120 a 100 pixel drag turns 12 degrees.
		// Sideways movement turns the yaw, upward movement the pitch, kept between 5 and 65.
		bool touching = Input.touchCount == 1;
		if (touching)
		{
			Vector2 touch = Input.GetTouch(0).position;
			if (dragging)
			{
				float scale = pivotCam.turnSpeed / 1000;
				Vector3 angles = pivotCam.pivot.eulerAngles;
				angles.y += (touch.x - lastTouch.x) * scale;
				angles.x = Mathf.Clamp(angles.x + (touch.y - lastTouch.y) * scale, 5, 65);
				angles.z = 0;
				pivotCam.pivot.eulerAngles = angles;
			}
			lastTouch = touch;
		}
		dragging = touching;
		// Zooms as PivotCam does: positive input pulls the camera in, within PivotCam's distances.
		float distance = pivotCam.ClampDistance(-pivotCam.cam.localPosition.z - Input.GetAxisRaw(PivotCam.zoom) * pivotCam.moveSpeed * Time.unscaledDeltaTime);
		pivotCam.cam.localPosition = new Vector3(pivotCam.cam.localPosition.x, pivotCam.cam.localPosition.y, -distance);
	}
}
