using UnityEngine;

public class SpawnPlayer : MonoBehaviour {

	// The chosen car, handed over by CarChooser.
	public static GameObject Prefab;

	void Start () {
		Transform car = Instantiate (Prefab).transform;
		car.position = transform.position;
		car.rotation = transform.rotation;
	}
}
