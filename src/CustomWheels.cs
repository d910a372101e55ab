using UnityEngine;

public class CustomWheels : MonoBehaviour {

	public static CustomWheels instance;

	public Material CarbonFiber;
	// The rims materials, indexed by the rims choice.
	public Material[] Wheels;

	void Awake () {
		instance = this;
	}
}
