using UnityEngine;

/// <summary>
/// The touch-screen orbit camera. PivotCam enables it in its place when no controller is in use.
/// </summary>
public class AndroidPivot : MonoBehaviour {
}
