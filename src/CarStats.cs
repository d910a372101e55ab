/*
 * Shows the stats of the car currently picked in CarChooser as text labels and fill bars,
 * recomputed every LateUpdate from that prefab's CarPhysics plus the static ApplyCustomizations
 * modifiers. When the picked prefab changes, the values on screen become the start point and the
 * numbers and bars blend toward the new ones over one second of unscaled time. The static methods
 * score any CarPhysics into a rank and tier without touching the UI. They use the same formulas
 * without customizations, taking nitro from the player settings or a RaceAI component.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarStats : MonoBehaviour {

	[Header("Text")]public Text TopSpeed;
	public Text Acceleration;
	public Text Handling;
	public Text Braking;
	public Text Nitro;
	public Text Power;
	public Text Tier;
	[Header("Bars")]public Image m_TopSpeed;
	public Image m_Acceleration;
	public Image m_Handling;
	public Image m_Braking;
	public Image m_Nitro;

	private float speed;
	private float accel;
	private float grip;
	private float brake;
	private float nitro;
	private int power;
	private int tier;

	private float previousSpeed;
	private float previousAccel;
	private float previousGrip;
	private float previousBrake;
	private float previousNitro;

	private CarPhysics.Gear Gear;
	private CarPhysics.Gear[] Gears;
	private CarPhysics CP;
	private float startTime;

	/// <summary>
	/// Set only during the one-second blend, from the unblended values. For example, speed 90, grip
	/// 0.80, brake 150, nitro 0 and accel 11 sum to 0, giving tier 0.
	/// </summary>
	public static int staticTier{ get; protected set;}

	/// <summary>
	/// Seeds the first blend; the speed, grip, brake and nitro seeds sit where their bars are
	/// empty.
	/// </summary>
	void OnEnable () {
		startTime = Time.unscaledTime;
		previousNitro = nitro = 0;
		previousGrip = grip = 0.80f;
		previousSpeed = speed = 90;
		previousBrake = brake = 150;
		accel = previousAccel = 9;
	}

	void LateUpdate () {
		CarPhysics NewCP = CarChooser.instance.CorrespondingPrefabs[CarChooser.instance.index].GetComponent<CarPhysics>();

		// On a new prefab, the current values (possibly mid-blend) become the blend start and the
		// timer restarts, so the display moves on from what is already shown.
		if (NewCP != CP) {
			CP = NewCP;
			startTime = Time.unscaledTime;
			previousAccel = accel;
			previousBrake = brake;
			previousSpeed = speed;
			previousGrip = grip;
			previousNitro = nitro;
		}

		Gears = CP.Gears;
		bool useCustomGears = false;
		//grab the current gear ratios, if we have custom ones we'll override this later
		if (ApplyCustomizations.Gears != null) {
			if (ApplyCustomizations.Gears.Length > 0) {
				// Top speed is judged on the last gear; custom gears replace the whole set only
				// when the array is non-empty.
				Gear = ApplyCustomizations.Gears [ApplyCustomizations.Gears.Length - 1];
				Gears = ApplyCustomizations.Gears;
				useCustomGears = true;
			} else {
				Gear = Gears [Gears.Length - 1];
			}
		} else {
			Gear = Gears [Gears.Length - 1];
		}
			
		//apply our power modifiers, if we have an engine or restrictor plate specified
		float Power = ApplyCustomizations.GetPower (ApplyCustomizations.RestrictorPlate, ApplyCustomizations.Power + CP.MaxTorque);
			
		//calculate our gearbox multipler, if we have an optimal gear ratio it will adjust for our engine power accordingly
		float G_Multiplier = CarPhysics.CalculateGearMultiplier(useCustomGears, Power, CP.MaxTorque);
		//use our optimized gear and multiplier values to apply them to our tranmission ratio for theoretical top speed calculations
		speed = CarPhysics.CalculateTopSpeed (Power, ApplyCustomizations.GearRatio, Gear, G_Multiplier);

		if (PlayerController.DisplayUnits == CarPhysics.Unit.MilesPerHour) {
			TopSpeed.text = Mathf.Round (speed) + " mph";
		} else {
			TopSpeed.text = Mathf.Round (speed * 1.6093f) + " kph";
		}

		grip = CP.MaxGrip + ApplyCustomizations.Grip;
		Handling.text = grip.ToString ("0.00") + " g";

		//use 30mph for our calculations on this one to determine how much difference power can give on low end pickup
		float TorqueMultiplier30 = CarPhysics.CalculateTorqueMultiplier (Power, 30, ApplyCustomizations.GearRatio, CP.driveType);
		//0-60 is derived from grip and the gears below 60, the higher the grip they greater the acceleration coefficient
		accel = (1 + (0.04f / grip)) * 26.8224f/TorqueMultiplier30;
		// Each gear that tops out below 60 adds twice the shift delay left after the clutch
		// modifier.
		float ShiftPenalty = CP.shiftDelay - ApplyCustomizations.Clutch;
		ShiftPenalty *= 2f;
		for (int i = 0; i < Gears.Length; i++) {
			float MaxGearSpeed = CarPhysics.CalculateShiftSpeeds (Gears [i].upshiftSpeed, ApplyCustomizations.GearRatio, G_Multiplier);
			//apply shifting penalty to accel time for lower gears 
			if (MaxGearSpeed < 60) {
				accel += ShiftPenalty;
			}
		}

		Acceleration.text = accel.ToString ("0.00") + " s";

		//apply our brake mods
		brake = CP.maxBrakeForce + ApplyCustomizations.Braking;
		// The factor runs from 3.75 at force 0 to 2 at force 100 and stays 2 above that, since
		// Mathf.Lerp clamps. Force 10 gives 3.575, so 72.25 - 35.75 = 36.5, which becomes about
		// 119.75 ft and shows as "120 ft".
		brake = 72.25f - brake * Mathf.Lerp (3.75f, 2f, brake / 100f);
		brake *= 3.28084f;
		if (PlayerController.DisplayUnits == CarPhysics.Unit.MilesPerHour) {
			Braking.text = Mathf.RoundToInt(brake).ToString ("000") + " ft";
		} else {
			// Multiplying by 0.3048 undoes the feet conversion for the metric label.
			Braking.text = (brake * 0.3048f).ToString ("00.0") + " m";
		}

		//convert our nitro stats in to MPH here		
		nitro = ApplyCustomizations.Nitro;

		if (PlayerController.DisplayUnits == CarPhysics.Unit.KilometersPerHour) {
			// Nitro is scaled as metres per second: 3.6 for kph, 2.2369363 for mph.
			Nitro.text = (nitro * 3.6f).ToString ("0.0") + " kph";
		} else {
			Nitro.text = (nitro * 2.2369363f).ToString ("0.0") + " MPH";
		}

		float timeChange = Time.unscaledTime - startTime;
		// After one second the targets become the new blend start; before that, elapsed seconds
		// serve as the Lerp fraction.
		if (timeChange > 1f) {
			previousAccel = accel;
			previousBrake = brake;
			previousSpeed = speed;
			previousGrip = grip;
			previousNitro = nitro;
		} else {
			//calculate our stat tier (based off grids in-game)
			float statTier = 0;
			statTier += (speed - 90);
			statTier += ((grip-0.80f) / 0.55f) * 100;
			statTier += ((150-brake) / 80f) * 100;
			statTier += nitro * 2;
			statTier += ((11-accel)/10) * 200;

			staticTier = Mathf.FloorToInt (statTier / 100f);

			speed = Mathf.Lerp (previousSpeed, speed, timeChange);
			brake = Mathf.Lerp (previousBrake, brake, timeChange);
			grip = Mathf.Lerp (previousGrip, grip, timeChange);
			nitro = Mathf.Lerp (previousNitro, nitro, timeChange);
			accel = Mathf.Lerp (previousAccel, accel, timeChange);
		}

		// Bar ranges are speed 90–290, grip 0.80–1.35, accel 11–1 s (lower is better), brake
		// 150–70 and nitro 0–15.
		m_TopSpeed.fillAmount = (speed - 90) / (290-90);
		m_Handling.fillAmount = (grip - 0.80f) / (1.35f-0.80f);
		m_Acceleration.fillAmount = (11 - accel) / 10;
		m_Braking.fillAmount = (150 - brake)/(150-70);
		m_Nitro.fillAmount = nitro/15f;

		// This local Power hides the Text field, so the label below goes through this.Power.
		// Weights are 200 for speed and accel, 100 for brake and grip, and 30 for nitro; all fills
		// at 0.5 give 315, i.e. tier 3.
		Power = Mathf.RoundToInt((m_TopSpeed.fillAmount + m_Acceleration.fillAmount)*200 + (m_Braking.fillAmount + m_Handling.fillAmount)*100 + m_Nitro.fillAmount * 30);
		this.Power.text = "Rank: " + Power.ToString ();

		tier = Mathf.FloorToInt (Power/100f);

		Tier.text = "Tier " + tier;
	}


	public static int CalculateTier(CarPhysics CP){
		int RacerPower = CalculatePower (CP);
		int RacerTier = Mathf.FloorToInt (RacerPower / 100f);
		return RacerTier;
	}

	/// <summary>
	/// Repeats the LateUpdate formulas on stock prefab values (CP.gearRatio, CP.GearMultiplier, the
	/// whole Gears array). Speed is scaled over 200 like its bar, and nitro adds 2 per unit without
	/// a cap.
	/// </summary>
	public static int CalculatePower(CarPhysics CP, float nitro, bool debug = false){
		float grip = (CP.MaxGrip - 0.80f) / (1.35f-0.80f) ;

		float TorqueMultiplier30 = CarPhysics.CalculateTorqueMultiplier (CP.MaxTorque, 30, CP.gearRatio, CP.driveType);
		float accel = (1 + (0.04f / CP.MaxGrip)) * 26.8224f/TorqueMultiplier30;
		float ShiftPenalty = CP.shiftDelay;
		ShiftPenalty *= 2f;
		for (int i = 0; i < CP.Gears.Length; i++) {
			float MaxGearSpeed = CarPhysics.CalculateShiftSpeeds (CP.Gears [i].upshiftSpeed, CP.gearRatio, CP.GearMultiplier);
			if (MaxGearSpeed < 60) {
				accel += ShiftPenalty;
			}
		}

		accel = (11 - accel)/10;

		float speed = (CarPhysics.CalculateTopSpeed (CP.MaxTorque, CP.gearRatio, CP.Gears, CP.GearMultiplier) - 90) / (200);

		float brake = 72.25f - CP.maxBrakeForce * Mathf.Lerp (3.75f, 2f, CP.maxBrakeForce / 100f);
		brake *= 3.28084f;
		brake = (150 - brake)/(150-70);
		// Brake and grip are scaled to 0–100 here, so each carries half the weight of speed or
		// accel.
		brake*= 100;

		grip *= 100;

		int RacerPower = Mathf.RoundToInt((accel + speed)*200 + (nitro*2)+ brake + grip );
	
		if (debug) {
			Debug.Log ("Accel: " + (accel*200));
			Debug.Log ("Speed: " + (speed*200));
			Debug.Log ("Nitro: " + (nitro*2));
			Debug.Log ("Brake: " + (brake));
			Debug.Log ("Grip :" + (grip));
		}
		return RacerPower;
	}

	public static int CalculatePower(CarPhysics CP){
		float nitro = 0;
		// The player's nitro is limit times power; an AI's is ten times its NitroUse, and other
		// cars get 0.
		if (CP == CarPhysics.Player) {
			nitro = PlayerController.nitroLimit * PlayerController.nitroPower;
		} else {
			RaceAI AI = CP.GetComponent<RaceAI> ();
			if (AI) {
				nitro = 10 * AI.NitroUse;
			}
		}
		return CalculatePower (CP, nitro);	
	
	}

	public static int CalculateRacerPower(CarPhysics CP, float NitroUse){
		// Applies the same tenfold scaling as the AI branch of CalculatePower.
		NitroUse *= 10;
		return CalculatePower (CP, NitroUse);

	}

}
