using UnityEngine;

public class NeonUnderglow : MonoBehaviour {

	/// <summary>
	/// Sits under the car at its origin and tints the lights with the colour.
	/// </summary>
	public void SetShadow (CarPhysics car, Color color) {
		transform.parent = car.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		Light[] lights = GetComponentsInChildren<Light> ();
		for (int i = 0; i < lights.Length; i++)
			lights [i].color = color;
	}
}
