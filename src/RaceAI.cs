using UnityEngine;

public class RaceAI : MonoBehaviour {

	// How much nitro the racer uses; CarStats scales it by 10.
	public float NitroUse;
}
