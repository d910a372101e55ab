using UnityEngine;

/// <summary>
/// Kept across scene loads.
/// </summary>
public class PersistentWorld : MonoBehaviour {

	public static PersistentWorld instance;

	// While set, the car choice is locked.
	public bool loadDirect;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
