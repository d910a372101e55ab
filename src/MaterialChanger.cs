using UnityEngine;

public class MaterialChanger : MonoBehaviour {

	/// <summary>
	/// The paint alpha that carries the finish type: type / 4 within 0..1. Example: type 2 gives
	/// 0.5.
	/// </summary>
	public static float GetAlpha (int type) {
		return Mathf.Clamp01 (type / 4f);
	}
}
