using UnityEngine;

public class CarPhysics : MonoBehaviour {

	[System.Serializable]
	public class Gear {
		/// <summary>
		/// The mph at which this gear shifts up with neutral tuning.
		/// </summary>
		public float upshiftSpeed;
	}

	public enum Unit { MilesPerHour, KilometersPerHour }

	public enum DriveType { RearWheelDrive, FrontWheelDrive, AllWheelDrive }

	/// <summary>
	/// The car tagged "Player", or null when there is none.
	/// </summary>
	public static CarPhysics Player;

	public Gear[] Gears;
	// 0-1 tuning: higher means shorter gearing.
	public float gearRatio;
	public float GearMultiplier = 1;
	public float MaxTorque;
	public float MaxGrip;
	public float maxBrakeForce;
	public float shiftDelay;
	public float SteerBias;
	public float maxBodyRoll;
	public float OffroadPower;
	public float minPitch;
	public float maxPitch;
	public bool isTurbocharged;
	public bool LoudBlowoff;
	public LayerMask groundLayers;
	public DriveType driveType;
	public Renderer[] WheelRenderers;

	// Worked out by RecalculateValues, in mph.
	public float[] ShiftSpeeds;
	public float TopSpeed;

	void Awake () {
		if (gameObject.tag == "Player")
			Player = this;
	}

	void OnDestroy () {
		if (Player == this)
			Player = null;
	}

	public void SetWheelMaterial (Material material) {
		for (int i = 0; i < WheelRenderers.Length; i++)
			WheelRenderers [i].material = material;
	}

	/// <summary>
	/// Recomputes each gear's shift speed and the top speed from the current fields, e.g. after
	/// the upgrades.
	/// </summary>
	public void RecalculateValues () {
		ShiftSpeeds = new float[Gears.Length];
		for (int i = 0; i < Gears.Length; i++)
			ShiftSpeeds [i] = CalculateShiftSpeeds (Gears [i].upshiftSpeed, gearRatio, GearMultiplier);
		TopSpeed = CalculateTopSpeed (MaxTorque, gearRatio, Gears, GearMultiplier);
	}

	/// <summary>
	/// Custom gears are set up for the new engine, so they scale by power over the base torque.
	/// Example: power 10 on a base of 8 gives 1.25.
	/// </summary>
	public static float CalculateGearMultiplier (bool customGears, float power, float baseTorque) {
		if (customGears)
			return power / baseTorque;
		return 1;
	}

	/// <summary>
	/// Ratio 0.5 keeps the gear's speed, 0 makes it 25% longer and 1 25% shorter. Example: 170
	/// at ratio 0 gives 212.5.
	/// </summary>
	public static float CalculateShiftSpeeds (float upshiftSpeed, float gearRatio, float gearMultiplier) {
		return upshiftSpeed * gearMultiplier * (1 + (0.5f - gearRatio) * 0.5f);
	}

	/// <summary>
	/// The top gear's shift speed, capped at 20 mph per unit of power.
	/// </summary>
	public static float CalculateTopSpeed (float power, float gearRatio, Gear topGear, float gearMultiplier) {
		return Mathf.Min (CalculateShiftSpeeds (topGear.upshiftSpeed, gearRatio, gearMultiplier), 20 * power);
	}

	public static float CalculateTopSpeed (float power, float gearRatio, Gear[] gears, float gearMultiplier) {
		return CalculateTopSpeed (power, gearRatio, gears [gears.Length - 1], gearMultiplier);
	}

	/// <summary>
	/// The push in m/s² at a speed in mph. Example: power 8 at ratio 0 and 30 mph, rear drive,
	/// gives 8 * 0.75 / 1.5 = 4.
	/// </summary>
	public static float CalculateTorqueMultiplier (float power, float speed, float gearRatio, DriveType driveType) {
		float drive = 1;
		if (driveType == DriveType.FrontWheelDrive)
			drive = 0.9f;
		else if (driveType == DriveType.AllWheelDrive)
			drive = 1.1f;
		return power * (0.75f + gearRatio * 0.5f) * drive / (1 + speed / 60f);
	}
}
