/*
 * Sets up a car's visible parts and its CarPhysics tuning from saved and pending customization
 * data. Awake reads per-car PlayerPrefs keys, each built from CarName, to choose body parts,
 * paint, rims, widebody, ride height and camber. It also applies the static upgrade, gear, turbo,
 * neon and nitro values, which every instance shares. ApplyCustom repeats the visual steps for a
 * CustomSettings object and uses the widened and suspensionSet flags so that geometry changes
 * already made in Awake are not stacked again. Both methods write nitro and engine defaults into
 * PlayerController statics, and OnDestroy writes the shared paint material's colour back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApplyCustomizations : MonoBehaviour
{	public string CarName;
	/// <summary>
	/// One slot per selectable part. A null slot means that choice shows no part, and the chosen
	/// index must lie inside the array.
	/// </summary>
	public GameObject[] FrontBumpers, RearBumpers, Sides, Spoilers, Hoods;

	/// <summary>
	/// Upgrade values shared by all instances. Awake adds most of them onto the CarPhysics values,
	/// and Nitro divided by NitroPower gives NitroDuration.
	/// </summary>
	public static float Grip, Power, Clutch, Braking, Nitro, NitroDuration, NitroPower, RestrictorPlate;
	public static bool turbo, LoudBlowoff;
	public static float GearRatio;
	/// <summary>
	/// Extra gears. With ReplaceGears they become the car's whole gear list; otherwise they are
	/// appended after the car's own gears.
	/// </summary>
	public static CarPhysics.Gear[] Gears;
	public static bool ReplaceGears;

	public static Texture texture;

	[Header("Widebody Only")]
	public bool[] WidenWheels;
	/// <summary>
	/// Wheels, WidenAmount and CamberMultiplier are read with the same index, so the other two need
	/// at least as many entries as Wheels. WidenWheels is indexed by the Side choice, not by wheel.
	/// </summary>
	public Transform[] Wheels;
	public float[] WidenAmount;
	public GameObject WidebodyCollider;

	[Header("Camber")]
	public float[] CamberMultiplier;

	[Header("Ride Height")]
	public Transform body;

	[Header("Rims")]
	public Material RimMaterial;

	public static bool NeonActive;
	public static Color NeonColor;

	/// <summary>
	/// Paint colour of the shared material as first read, kept so OnDestroy can write it back.
	/// setDefaultColor stays true until that colour has been captured.
	/// </summary>
	Color DefaultColor = Color.clear;
	Material material;
	bool setDefaultColor = true;
	// Widening, ride height and camber add to the car as it stands, so a later ApplyCustom skips
	// what Awake has already added from the same saved values.
	bool widened, suspensionSet;
	/// <summary>
	/// Blends from full power toward a capped value as restrictor goes from 0 to 1, and Lerp clamps
	/// restrictor to that range. Power 8 with restrictor 0.5 gives Lerp(8, min(7, 5) = 5, 0.5) =
	/// 6.5; restrictor 0 leaves power unchanged.
	/// </summary>
	public static float GetPower (float restrictor, float power)
	{	return Mathf.Lerp (power, Mathf.Min (power - 1, 5), restrictor);
	}
	/// <summary>
	/// The material is a shared asset, so a paint change would outlive this car. It is reset only
	/// if a default was captured, and the flags are then cleared so the next run captures afresh.
	/// </summary>
	void OnDestroy()
	{	if (!setDefaultColor)
			material.SetColor ("_AlphaCol", DefaultColor);
		setDefaultColor = true;
		DefaultColor = Color.clear;
	}
	/// <summary>
	/// Element 0 is never touched. Scoops are picked from index 1 upward, so a value of 0 hides all
	/// of them, and the default one-slot array makes the scoop loops do nothing.
	/// </summary>
	public GameObject[] RoofScoops = new GameObject[1];
	/// <summary>
	/// Reapplies only the visual choices from the settings. Upgrades, gears, texture and neon are
	/// left alone, and gearRatio is set to 0.5.
	/// </summary>
	public void ApplyCustom (RacerCustomizer.CustomSettings customSettings)
	{	material = FrontBumpers [0].GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		if (setDefaultColor)
		{	DefaultColor = material.GetColor ("_AlphaCol");
			setDefaultColor = false;
		}

		//Hood
		for (int i = 0; i < Hoods.Length; i++)
			if (Hoods [i])
				Hoods [i].SetActive (false);
		int hood = customSettings.hood;
		// The hood value packs two things: an odd value means carbon, and the value halved by
		// integer division is the slot. So 5 gives Hoods[2] in carbon.
		bool doCarbon = hood % 2 != 0;
		hood = Mathf.FloorToInt (hood / 2);
		if (Hoods [hood])
		{	Hoods [hood].SetActive (true);
			var meshes = Hoods [hood].GetComponentsInChildren<MeshRenderer> (true);
			if (doCarbon)
				for (int i = 0; i < meshes.Length; i++)
					if (meshes [i].sharedMaterial == material)
						meshes [i].sharedMaterial = CustomWheels.instance.CarbonFiber;
		}

		//Roof Scoop
		int RoofScoop = customSettings.RoofScoop;
		// Roof scoops use the opposite pairing: the slot is the value divided by 2 and rounded up,
		// and an even value means carbon. So 3 gives plain scoop 2, and 4 gives carbon scoop 2.
		doCarbon = RoofScoop % 2 == 0;
		RoofScoop = Mathf.CeilToInt(RoofScoop / 2f);
		for (int i = 1; i < RoofScoops.Length; i++)
			if (RoofScoop != i)
				RoofScoops [i].SetActive (false);
			else
			{	RoofScoops [i].SetActive (true);
				var meshes = RoofScoops [RoofScoop].GetComponentsInChildren<MeshRenderer> (true);
				if (doCarbon)
					for (int j = 0; j < meshes.Length; j++)
						if (meshes [j].sharedMaterial == material)
							meshes [j].sharedMaterial = CustomWheels.instance.CarbonFiber;
			}

		//Spoiler
		for (int i = 0; i < Spoilers.Length; i++)
			if (Spoilers [i])
				Spoilers [i].SetActive (false);
		// All spoilers are hidden first, and the chosen slot is shown only if it is non-null.
		// Sides and bumpers below follow the same pattern.
		if (Spoilers [customSettings.spoiler])
			Spoilers [customSettings.spoiler].SetActive (true);

		//Side
		for (int i = 0; i < Sides.Length; i++)
			if (Sides [i])
				Sides [i].SetActive (false);
		if (Sides [customSettings.side])
			Sides [customSettings.side].SetActive (true);

		//Rear
		for (int i = 0; i < RearBumpers.Length; i++)
			if (RearBumpers [i])
				RearBumpers [i].SetActive (false);
		if (RearBumpers [customSettings.rearBumper])
			RearBumpers [customSettings.rearBumper].SetActive (true);

		//Front
		for (int i = 0; i < FrontBumpers.Length; i++)
			if (FrontBumpers [i])
				FrontBumpers [i].SetActive (false);
		if (FrontBumpers [customSettings.frontBumper])
			FrontBumpers [customSettings.frontBumper].SetActive (true);

		//Material
		int type = customSettings.materialType;
		// The alpha is replaced with MaterialChanger's per-type value before the colour is set.
		// The shader is then picked by type: 0 gloss, 2 matte, 4 pearlescent with the secondary
		// colour as _GrazeCol, and any other value metallic.
		customSettings.mainColor.a = MaterialChanger.GetAlpha (type);
		material.SetColor ("_AlphaCol", customSettings.mainColor);
		if (type == 0)
			material.shader = GraphicsManager.instance.gloss;
		else if(type == 2)
			material.shader = GraphicsManager.instance.matte;
		else if (type == 4)
		{	material.shader = GraphicsManager.instance.pearlescent;
			material.SetColor ("_GrazeCol", customSettings.secondaryColor);
		}
		else
			material.shader = GraphicsManager.instance.metallic;

		//Rims
		int rims = customSettings.WheelType;
		//Get width and height
		CarPhysics me = GetComponentInParent<CarPhysics>();
		BoxCollider[] cols = me.GetComponentsInChildren<BoxCollider>(true);
		Quaternion rotation = me.transform.rotation;
		// Collider bounds are aligned to the world axes, so the car is turned upright while they
		// are gathered and its rotation is restored afterwards. The same cols array is reused for
		// widening.
		me.transform.rotation = Quaternion.identity;
		if (cols.Length > 0)
		{	Bounds bounds = cols [0].bounds;
			for (int i = 0; i < cols.Length; i++)
				bounds.Encapsulate(cols[i].bounds);
		}
		me.transform.rotation = rotation;
		me.gearRatio = .5f;
		// A negative rim type keeps the current wheel material; otherwise the value indexes
		// CustomWheels.instance.Wheels.
		if (rims >= 0)
			me.SetWheelMaterial(CustomWheels.instance.Wheels[rims]);

		if (WidenWheels [customSettings.side]) {
			if (WidebodyCollider)
				WidebodyCollider.SetActive (true);
			float amount = 0;
			// Once widened is true the wheels are not moved again and amount stays 0, so the
			// collider sizes below are left unchanged as well.
			for(int i = 0; i < Wheels.Length && !widened; i++)
			{	Wheels [i].position += Wheels [i].right * WidenAmount [i];
				amount += Mathf.Abs (WidenAmount [i]);
			}
			// Gives the offset per wheel pair, using integer division for the divisor. With four
			// wheels at ±0.1, amount is 0.4 / (4 / 2) = 0.2, which is added to every box
			// collider's x size.
			amount /= WidenAmount.Length / 2;
			for(int i = 0; i < cols.Length; i++) {
				var tempSize = cols [i].size;
				tempSize.x += amount;
				cols [i].size = tempSize;
			}
			widened = true;
		} else if (WidebodyCollider)
			WidebodyCollider.SetActive (false);

		//Suspension
		//Ride Height
		float rideHeight = suspensionSet ? 0 : PlayerPrefs.GetFloat (this.CarName + "RideHeight", 0);
		// Example: a height of 0.05 raises maxBodyRoll by 0.1 and OffroadPower by 0.5 (kept within
		// 0 to 1), and lifts the body by 0.05.
		me.maxBodyRoll += rideHeight * 2;
		me.maxBodyRoll = Mathf.Max(.3f, me.maxBodyRoll);
		me.OffroadPower = Mathf.Clamp01(me.OffroadPower + rideHeight * 10);
		Vector3 bodyPos = body.localPosition;
		bodyPos.y += rideHeight;
		body.localPosition = bodyPos;
		//Camber
		for (int i = 0; i < Wheels.Length && !suspensionSet; i++)
		{	Transform holder = new GameObject ().transform;
			holder.parent = Wheels [i].parent;
			holder.eulerAngles = Wheels [i].eulerAngles;
			holder.position = Wheels [i].position;
			Wheels [i].parent = holder;
			holder.localEulerAngles = new Vector3 (0, 0, PlayerPrefs.GetFloat (this.CarName + "Camber") * CamberMultiplier[i]);
		}
		suspensionSet = true;

		//Nitro
		if (Nitro > 0)
			NitroDuration = Nitro / NitroPower;
		else
			NitroPower = NitroDuration = 0;
		// Duration is Nitro / NitroPower, so 6 / 2 gives 3. With no nitro both values are zeroed
		// before they are pushed to PlayerController.
		PlayerController.nitroLimit = NitroDuration;
		PlayerController.nitroPower = NitroPower;
		// The default engine force and pitch range are copied from the car's current CarPhysics
		// values.
		PlayerController.defaultForce = me.MaxTorque;
		PlayerController.defaultMinPitch = me.minPitch;
		PlayerController.defaultMaxPitch = me.maxPitch;
	}

	/// <summary>
	/// 0.5 is neutral. Awake adds steerBias - 0.5 to SteerBias, so 0.7 adds 0.2.
	/// </summary>
	public static float steerBias = .5f;
	/// <summary>
	/// Runs the full setup from the saved prefs. defaultForce is zeroed first and set again near
	/// the end from the upgraded MaxTorque.
	/// </summary>
	void Awake()
	{	PlayerController.defaultForce = 0f;

		material = FrontBumpers [0].GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		if (setDefaultColor)
		{	DefaultColor = material.GetColor ("_AlphaCol");
			setDefaultColor = false;
		}

		//Hood
		for (int i = 0; i < Hoods.Length; i++)
			if (Hoods [i])
				Hoods [i].SetActive (false);
		// Uses the same packing as ApplyCustom. A missing key reads as 0, the first slot.
		int hood = PlayerPrefs.GetInt (this.CarName + "Hood", 0);
		bool doCarbon = hood % 2 != 0;
		hood = Mathf.FloorToInt (hood / 2);
		if (Hoods [hood])
		{	Hoods [hood].SetActive (true);
			var meshes = Hoods [hood].GetComponentsInChildren<MeshRenderer> (true);
			if (doCarbon)
				for (int i = 0; i < meshes.Length; i++)
					if (meshes [i].sharedMaterial == material)
						meshes [i].sharedMaterial = CustomWheels.instance.CarbonFiber;
		}

		//Roof Scoop
		int RoofScoop = PlayerPrefs.GetInt (this.CarName + "Roof Scoop", 0);
		doCarbon = RoofScoop % 2 == 0;
		RoofScoop = Mathf.CeilToInt(RoofScoop / 2f);
		for (int i = 1; i < RoofScoops.Length; i++)
			if (RoofScoop != i)
				RoofScoops [i].SetActive (false);
			else
			{	RoofScoops [i].SetActive (true);
				var meshes = RoofScoops [RoofScoop].GetComponentsInChildren<MeshRenderer> (true);
				if (doCarbon)
					for (int j = 0; j < meshes.Length; j++)
						if (meshes [j].sharedMaterial == material)
							meshes [j].sharedMaterial = CustomWheels.instance.CarbonFiber;
			}


		//Spoiler
		for (int i = 0; i < Spoilers.Length; i++)
			if (Spoilers [i])
				Spoilers [i].SetActive (false);
		if (Spoilers [PlayerPrefs.GetInt (this.CarName + "Spoiler", 0)])
			Spoilers [PlayerPrefs.GetInt (this.CarName + "Spoiler", 0)].SetActive (true);

		//Side
		for (int i = 0; i < Sides.Length; i++)
			if (Sides [i])
				Sides [i].SetActive (false);
		if (Sides [PlayerPrefs.GetInt (this.CarName + "Side", 0)])
			Sides [PlayerPrefs.GetInt (this.CarName + "Side", 0)].SetActive (true);

		//Rear
		for (int i = 0; i < RearBumpers.Length; i++)
			if (RearBumpers [i])
				RearBumpers [i].SetActive (false);
		if (RearBumpers [PlayerPrefs.GetInt (this.CarName + "RearBumper", 0)])
			RearBumpers [PlayerPrefs.GetInt (this.CarName + "RearBumper", 0)].SetActive (true);

		//Front
		for (int i = 0; i < FrontBumpers.Length; i++)
			if (FrontBumpers [i])
				FrontBumpers [i].SetActive (false);
		if (FrontBumpers [PlayerPrefs.GetInt (this.CarName + "FrontBumper", 0)])
			FrontBumpers [PlayerPrefs.GetInt (this.CarName + "FrontBumper", 0)].SetActive (true);

		//Material
		int type = PlayerPrefs.GetInt (this.CarName + "MatType");
		// The paint is stored as separate float keys, and any missing channel reads as 0.
		float r = PlayerPrefs.GetFloat (this.CarName + " R");
		float g = PlayerPrefs.GetFloat (this.CarName + " G");
		float b = PlayerPrefs.GetFloat (this.CarName + " B");
		float a = MaterialChanger.GetAlpha (type);
		material.SetColor ("_AlphaCol", new Color(r,g,b,a));
		if (type == 0)
			material.shader = GraphicsManager.instance.gloss;
		else if(type == 2)
			material.shader = GraphicsManager.instance.matte;
		else if (type == 4)
		{	material.shader = GraphicsManager.instance.pearlescent;
			material.SetColor ("_GrazeCol", new Color(PlayerPrefs.GetFloat(this.CarName + "PearlR"), PlayerPrefs.GetFloat(this.CarName + "PearlG"), PlayerPrefs.GetFloat(this.CarName + "PearlB")));
		}
		else
			material.shader = GraphicsManager.instance.metallic;

		//Check for texture
		if (texture)
			material.mainTexture = texture;

		//Get width and height
		CarPhysics me = GetComponentInParent<CarPhysics>();
		BoxCollider[] cols = me.GetComponentsInChildren<BoxCollider>(true);
		Quaternion rotation = me.transform.rotation;
		me.transform.rotation = Quaternion.identity;
		if (cols.Length > 0)
		{	Bounds bounds = cols [0].bounds;
			for (int i = 0; i < cols.Length; i++)
				bounds.Encapsulate(cols[i].bounds);
		}
		me.transform.rotation = rotation;


		//Neon
		if (NeonActive)
		{	NeonUnderglow neon = Instantiate(GraphicsManager.instance.Neon).GetComponent<NeonUnderglow>();
			neon.SetShadow (me, NeonColor);
		}

		//Upgrades
		bool resetGears = false;
		// resetGears tells CalculateGearMultiplier that the gear list was changed.
		if (Gears != null && Gears.Length > 0)
		{	resetGears = true;
			if (ReplaceGears)
				me.Gears = Gears;
			else
			{	List<CarPhysics.Gear> list = new List<CarPhysics.Gear> ();
				for (int i = 0; i < me.Gears.Length; i++)
					list.Add(me.Gears[i]);
				for (int i = 0; i < Gears.Length; i++)
					list.Add(Gears[i]);
				me.Gears = list.ToArray();
			}
		}
		// The Power upgrade adds to torque before the restrictor is applied. The gear multiplier
		// is computed while MaxTorque still holds its old value, so it must come before MaxTorque
		// is overwritten.
		float power = GetPower (RestrictorPlate, me.MaxTorque + Power);
		me.GearMultiplier = CarPhysics.CalculateGearMultiplier (resetGears, power, me.MaxTorque);
		me.MaxTorque = power;
		me.MaxGrip += Grip;
		me.maxBrakeForce += Braking;
		// Clutch shortens shiftDelay, while Grip and Braking add to their limits.
		me.shiftDelay -= Clutch;
		me.gearRatio = GearRatio;
		me.SteerBias += steerBias - .5f;

		//Nitro
		if (Nitro > 0)
			NitroDuration = Nitro / NitroPower;
		else
			NitroPower = NitroDuration = 0;
		PlayerController.nitroLimit = NitroDuration;
		PlayerController.nitroPower = NitroPower;
		PlayerController.defaultForce = me.MaxTorque;
		PlayerController.defaultMinPitch = me.minPitch;
		PlayerController.defaultMaxPitch = me.maxPitch;

		//Turbo Blow-off
		if (turbo)
		{	me.isTurbocharged = true;
			me.LoudBlowoff = LoudBlowoff;
		}

		// RecalculateValues runs after the upgrades and turbo settings, and before the rim and
		// body changes.
		me.RecalculateValues();

		//Rims
		int rims = PlayerPrefs.GetInt (this.CarName + "Rims", -1);
		if (rims >= 0)
			me.SetWheelMaterial(CustomWheels.instance.Wheels[rims]);

		//Widebody
		if (WidenWheels [PlayerPrefs.GetInt (this.CarName + "Side", 0)]) {
			if (WidebodyCollider)
				WidebodyCollider.SetActive (true);
			float amount = 0;
			// Awake moves the wheels without checking widened, then sets the flag so ApplyCustom
			// does not widen them again.
			for(int i = 0; i < Wheels.Length; i++)
			{	Wheels [i].position += Wheels [i].right * WidenAmount [i];
				amount += Mathf.Abs (WidenAmount [i]);
			}
			amount /= WidenAmount.Length / 2;
			for(int i = 0; i < cols.Length; i++) {
				var tempSize = cols [i].size;
				tempSize.x += amount;
				cols [i].size = tempSize;
			}
			widened = true;
		} else if (WidebodyCollider)
			WidebodyCollider.SetActive (false);

		//Suspension
		//Ride Height
		float rideHeight = PlayerPrefs.GetFloat (this.CarName + "RideHeight", 0);
		me.maxBodyRoll += rideHeight * 2;
		me.maxBodyRoll = Mathf.Max(.3f, me.maxBodyRoll);
		me.OffroadPower = Mathf.Clamp01(me.OffroadPower + rideHeight * 10);
		Vector3 bodyPos = body.localPosition;
		bodyPos.y += rideHeight;
		body.localPosition = bodyPos;
		//Camber
		for (int i = 0; i < Wheels.Length; i++)
		{	Transform holder = new GameObject ().transform;
			holder.parent = Wheels [i].parent;
			holder.eulerAngles = Wheels [i].eulerAngles;
			holder.position = Wheels [i].position;
			Wheels [i].parent = holder;
			holder.localEulerAngles = new Vector3 (0, 0, PlayerPrefs.GetFloat (this.CarName + "Camber") * CamberMultiplier[i]);
		}
		suspensionSet = true;
	}
}
