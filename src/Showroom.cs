using UnityEngine;

public class Showroom : MonoBehaviour {

	/// <summary>
	/// True while a Showroom is in the scene.
	/// </summary>
	public static bool IsShowroom;

	void Awake () {
		IsShowroom = true;
	}

	void OnDestroy () {
		IsShowroom = false;
	}
}
