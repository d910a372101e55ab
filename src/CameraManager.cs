using UnityEngine;

/// <summary>
/// Keeps track of the camera the game is currently seen through.
/// </summary>
public class CameraManager : MonoBehaviour {

	/// <summary>
	/// The current camera's transform, or null while none is set.
	/// </summary>
	public static Transform TransformCurrent { get; private set; }

	/// <summary>
	/// Makes cam the current camera.
	/// </summary>
	public static void SetCurrent (Camera cam) {
		TransformCurrent = cam.transform;
	}
}
