using UnityEngine;

public class PlayerController : MonoBehaviour {

	// Handed over by ApplyCustomizations from the player's car and its upgrades.
	public static float nitroLimit, nitroPower;
	public static float defaultForce;
	public static float defaultMinPitch, defaultMaxPitch;

	public static CarPhysics.Unit DisplayUnits = CarPhysics.Unit.MilesPerHour;
}
