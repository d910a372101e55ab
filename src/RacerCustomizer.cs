using UnityEngine;

/// <summary>
/// Gives a rival car its custom look through the car's ApplyCustomizations.
/// </summary>
public class RacerCustomizer : MonoBehaviour {

	[System.Serializable]
	public class CustomSettings {
		public int frontBumper, rearBumper, side, spoiler, hood, RoofScoop, materialType, WheelType;
		public Color mainColor, secondaryColor;
	}

	public CustomSettings customSettings = new CustomSettings ();

	void Start () {
		// The ApplyCustomizations sits on the car or one of its children.
		GetComponentInChildren<ApplyCustomizations> (true).ApplyCustom (customSettings);
	}
}
