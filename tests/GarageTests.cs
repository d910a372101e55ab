/*
 * Checks the garage side of the game: saved customisation codes and static upgrade values turning
 * a spawned car's parts, paint, wheels and physics into the expected state, the car chooser, the
 * stats panel, the tier check on the race button and the chase challenge panel. The constructor
 * resets every public static upgrade field and builds one shared managers object, so each case
 * starts from a stock car. The helpers `Car`, `Part`, `Chooser` and `Stats` build the prefabs and
 * panels that the cases then step through the engine before asserting.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : SceneTest
{
	/// <summary>
	/// Shared across every car built in a case: `paint` starts red and is the material the
	/// customisation recolours and later restores, while `stockRims` must give way to the chrome
	/// wheel material.
	/// </summary>
	readonly Material paint = new Material (Shader.Find ("Paint")), stockRims = new Material (Shader.Find ("Rims"));
	readonly GraphicsManager graphics;
	readonly CustomWheels wheels;

	public GarageTests ()
	{	// No upgrades.
		// Every public static field of ApplyCustomizations is set to its type's default (zero,
		// false or null), so upgrades from one case never leak into the next.
		foreach (FieldInfo f in typeof (ApplyCustomizations).GetFields (BindingFlags.Static | BindingFlags.Public))
			f.SetValue (null, f.FieldType.IsValueType ? System.Activator.CreateInstance (f.FieldType) : null);
		// Matches the prefab's own SteerBias of .5, so an unupgraded car keeps its steering bias.
		ApplyCustomizations.steerBias = .5f;
		PlayerController.DisplayUnits = CarPhysics.Unit.MilesPerHour;
		paint.SetColor ("_AlphaCol", new Color (1, 0, 0));
		GameObject managers = new GameObject ("Managers");
		managers.AddComponent<PersistentWorld> ();
		graphics = managers.AddComponent<GraphicsManager> ();
		graphics.matte = Shader.Find ("Matte");
		graphics.pearlescent = Shader.Find ("Pearlescent");
		wheels = managers.AddComponent<CustomWheels> ();
		wheels.CarbonFiber = new Material (Shader.Find ("Carbon"));
		wheels.Wheels = new[] { new Material (Shader.Find ("Chrome")) };
	}

	/// <summary>
	/// Only parts given a material get a MeshRenderer, so asserts on a part's renderer are only
	/// valid for the painted parts and the rim.
	/// </summary>
	static GameObject Part (GameObject parent, string name, Material material = null)
	{	GameObject part = new GameObject (name);
		part.transform.parent = parent.transform;
		if (material != null)
			part.AddComponent<MeshRenderer> ().sharedMaterial = material;
		return part;
	}

	// A car prefab with its parts under the body.
	GameObject Car (string name = "Coupe", float torque = 8, params float[] shifts)
	{	GameObject car = Engine.Prefab (name);
		car.AddComponent<BoxCollider> ().size = new Vector3 (2, 1, 4);
		CarPhysics cp = car.AddComponent<CarPhysics> ();
		cp.MaxTorque = torque;
		cp.MaxGrip = .8f;
		cp.maxBrakeForce = 10;
		cp.shiftDelay = .3f;
		cp.maxBodyRoll = 1;
		cp.OffroadPower = cp.SteerBias = .5f;
		// Each shift speed becomes one Gear, so the stock car has six gears with the last upshift
		// at 170.
		cp.Gears = System.Array.ConvertAll (shifts.Length > 0 ? shifts : new float[] { 30, 55, 80, 110, 140, 170 }, s => new CarPhysics.Gear { upshiftSpeed = s });
		cp.WheelRenderers = new Renderer[] { Part (car, "Rim", stockRims).GetComponent<Renderer> () };
		GameObject body = Part (car, "Body");
		ApplyCustomizations ac = body.AddComponent<ApplyCustomizations> ();
		ac.CarName = name;
		ac.body = body.transform;
		ac.FrontBumpers = new[] { Part (body, "Bumper", paint) };
		// A null slot, or a null first entry in Sides, Spoilers and RoofScoops, stands for "no
		// part" at that code.
		ac.RearBumpers = new GameObject[1];
		ac.Sides = new[] { null, Part (body, "Widebody") };
		ac.Spoilers = new[] { null, Part (body, "Wing") };
		ac.Hoods = new[] { Part (body, "Hood"), Part (body, "Vented hood", paint) };
		ac.RoofScoops = new[] { null, Part (body, "Scoop", paint), Part (body, "Big scoop", paint) };
		// Only the second side option widens the wheels.
		ac.WidenWheels = new[] { false, true };
		ac.Wheels = new[] { Part (body, "Wheel R").transform, Part (body, "Wheel L").transform };
		ac.Wheels [0].localPosition = Vector3.right;
		ac.Wheels [1].localPosition = Vector3.left;
		// Opposite signs for the right and left wheel push both outward when widened, and tilt
		// them in mirror for camber.
		ac.WidenAmount = new[] { .1f, -.1f };
		ac.CamberMultiplier = new[] { 1f, -1f };
		return car;
	}

	static CarPhysics Spawn (GameObject prefab) { return Object.Instantiate (prefab).GetComponent<CarPhysics> (); }

	/// <summary>
	/// Models and prefabs are paired by index, and every car is marked owned under "OwnsCar" plus
	/// its index.
	/// </summary>
	static CarChooser Chooser (params GameObject[] prefabs)
	{	CarChooser chooser = Add<CarChooser> ("Chooser");
		for (int i = 0; i < prefabs.Length; i++)
		{	chooser.CarModels.Add (new GameObject ("Model " + i));
			chooser.CorrespondingPrefabs.Add (prefabs [i]);
			prefabs [i].tag = "Player";
			ArrayPrefs.SetBool ("OwnsCar" + i, true);
		}
		return chooser;
	}

	static CarStats Stats ()
	{	CarStats stats = Add<CarStats> ("Stats");
		// Each public field whose type is a UI Graphic gets a fresh component of that type, so the
		// panel has Text and Image targets to write to.
		foreach (FieldInfo f in typeof (CarStats).GetFields ())
			if (typeof (Graphic).IsAssignableFrom (f.FieldType))
				f.SetValue (stats, new GameObject (f.Name).AddComponent (f.FieldType));
		return stats;
	}

	/// <summary>
	/// Fixed order of the seven readouts, joined with " | ".
	/// </summary>
	static string Panel (CarStats s)
	{ return string.Join (" | ", s.TopSpeed.text, s.Acceleration.text, s.Handling.text, s.Braking.text, s.Nitro.text, s.Power.text, s.Tier.text); }

	[Fact]
	public void SavedCustomisationDressesAndTunesThePlayersCar ()
	{	foreach ((string key, int code) in new[] { ("Hood", 3), ("Roof Scoop", 3), ("Spoiler", 1), ("Side", 1), ("MatType", 4), ("Rims", 0) })
			PlayerPrefs.SetInt ("Coupe" + key, code);
		// Unset colour keys read as 0, so the expected main colour is (.2, 0, .6) with full alpha.
		PlayerPrefs.SetFloat ("Coupe R", .2f);
		PlayerPrefs.SetFloat ("Coupe B", .6f);
		PlayerPrefs.SetFloat ("CoupePearlG", 1);
		PlayerPrefs.SetFloat ("CoupeRideHeight", -.05f);
		PlayerPrefs.SetFloat ("CoupeCamber", 2);
		ApplyCustomizations.Power = 2;
		ApplyCustomizations.Grip = .1f;
		ApplyCustomizations.Braking = 5;
		ApplyCustomizations.Clutch = .1f;
		ApplyCustomizations.GearRatio = .3f;
		ApplyCustomizations.steerBias = .7f;
		ApplyCustomizations.Nitro = 10;
		ApplyCustomizations.NitroPower = 5;
		ApplyCustomizations.turbo = ApplyCustomizations.NeonActive = true;
		ApplyCustomizations.NeonColor = new Color (0, 0, 1);
		ApplyCustomizations.texture = new Texture ();
		graphics.Neon = Engine.Prefab ("Neon");
		graphics.Neon.AddComponent<NeonUnderglow> ();
		Part (graphics.Neon, "Glow").AddComponent<Light> ();

		// All the saved settings and static upgrades are applied on spawn, with no frame stepped.
		CarPhysics cp = Spawn (Car ());
		ApplyCustomizations ac = cp.GetComponentInChildren<ApplyCustomizations> ();
		Assert.True (ac.Hoods [1].activeSelf && !ac.Hoods [0].activeSelf && ac.Spoilers [1].activeSelf && ac.Sides [1].activeSelf);
		Assert.Same (wheels.CarbonFiber, ac.Hoods [1].GetComponent<Renderer> ().sharedMaterial);
		Assert.True (ac.RoofScoops [2].activeSelf && !ac.RoofScoops [1].activeSelf);
		Assert.Same (paint, ac.RoofScoops [2].GetComponent<Renderer> ().sharedMaterial);
		// The shared paint material itself is recoloured, not a copy.
		Assert.Equal (new Color (.2f, 0, .6f, 1), paint.GetColor ("_AlphaCol"));
		Assert.Equal (new Color (0, 1, 0), paint.GetColor ("_GrazeCol"));
		Assert.Same (graphics.pearlescent, paint.shader);
		Assert.Same (ApplyCustomizations.texture, paint.mainTexture);
		Assert.Equal (new Color (0, 0, 1), cp.GetComponentInChildren<Light> ().color);
		// Expected values are the prefab's plus the upgrades: torque 8 + 2, grip .8 + .1, brakes
		// 10 + 5, shift delay .3 − .1; gear ratio and steer bias take the upgrade values.
		Assert.Equal (new[] { 10, .9, 15, .2, .3, .7 }, System.Array.ConvertAll (new[] { cp.MaxTorque, cp.MaxGrip, cp.maxBrakeForce, cp.shiftDelay, cp.gearRatio, cp.SteerBias }, v => System.Math.Round (v, 4)));
		Assert.True (cp.isTurbocharged);
		Assert.Equal (187, cp.TopSpeed, 3);
		Assert.Same (wheels.Wheels [0], cp.WheelRenderers [0].material);
		// Widebody: each wheel 0.1 out, the collider 0.2 wider.
		Assert.Equal (1.1f, ac.Wheels [0].position.x, 4);
		Assert.Equal (2.2f, cp.GetComponent<BoxCollider> ().size.x, 4);
		Assert.Equal (-.05f, ac.body.localPosition.y, 4);
		// Camber is applied to the wheel's parent, not to the wheel.
		Assert.Equal (2, ac.Wheels [0].parent.localEulerAngles.z, 3);
		Assert.Equal (new float[] { 2, 5, 10 }, new[] { PlayerController.nitroLimit, PlayerController.nitroPower, PlayerController.defaultForce });

		// Destroying the car restores the shared paint to its starting red.
		Object.DestroyImmediate (cp.gameObject);
		Assert.Equal (new Color (1, 0, 0), paint.GetColor ("_AlphaCol"));
	}

	[Fact]
	public void HoodAndRoofScoopCodesPickThePartAndCarbon ()
	{	PlayerPrefs.SetInt ("CoupeHood", 2);
		PlayerPrefs.SetInt ("CoupeRoof Scoop", 4);
		ApplyCustomizations ac = Spawn (Car ()).GetComponentInChildren<ApplyCustomizations> ();
		Assert.True (ac.Hoods [1].activeSelf && ac.RoofScoops [2].activeSelf && !ac.RoofScoops [1].activeSelf);
		Assert.Same (paint, ac.Hoods [1].GetComponent<Renderer> ().sharedMaterial);
		Assert.Same (wheels.CarbonFiber, ac.RoofScoops [2].GetComponent<Renderer> ().sharedMaterial);

		// Code 0 removes every scoop and brings back the plain hood.
		PlayerPrefs.SetInt ("CoupeRoof Scoop", 0);
		PlayerPrefs.SetInt ("CoupeHood", 0);
		ac = Spawn (Car ()).GetComponentInChildren<ApplyCustomizations> ();
		Assert.False (ac.RoofScoops [1].activeSelf || ac.RoofScoops [2].activeSelf);
		Assert.True (ac.Hoods [0].activeSelf);
	}

	[Fact]
	public void RestrictorAndCustomGearsSetPowerAndGearing ()
	{	Assert.Equal (6.5f, ApplyCustomizations.GetPower (.5f, 8));
		Assert.Equal (3, ApplyCustomizations.GetPower (1, 4));
		ApplyCustomizations.Power = 2;
		// Without ReplaceGears the custom gears are added after the six stock ones, giving eight.
		ApplyCustomizations.Gears = new[] { new CarPhysics.Gear { upshiftSpeed = 60 }, new CarPhysics.Gear { upshiftSpeed = 200 } };
		CarPhysics appended = Spawn (Car ());
		Assert.Equal (8, appended.Gears.Length);
		Assert.Equal (1.25f, appended.GearMultiplier);
		// With ReplaceGears only the two custom gears remain.
		ApplyCustomizations.ReplaceGears = true;
		Assert.Equal (new[] { 60f, 200f }, System.Array.ConvertAll (Spawn (Car ()).Gears, g => g.upshiftSpeed));
	}

	[Fact]
	public void RideHeightKeepsBodyRollAndOffroadPowerInBounds ()
	{	PlayerPrefs.SetFloat ("CoupeRideHeight", -.5f);
		CarPhysics low = Spawn (Car ());
		Assert.Equal (new[] { .3f, 0 }, new[] { low.maxBodyRoll, low.OffroadPower });
		PlayerPrefs.SetFloat ("CoupeRideHeight", .1f);
		CarPhysics high = Spawn (Car ());
		Assert.Equal (new[] { 1.2f, 1 }, new[] { high.maxBodyRoll, high.OffroadPower });
	}

	[Fact]
	public void RivalTakesItsCustomLook ()
	{	GameObject prefab = Car ("Rival");
		// Untagged, so the car is treated as a racer and takes its look from RacerCustomizer
		// rather than from the player's saved codes.
		prefab.tag = "Untagged";
		prefab.AddComponent<RacerCustomizer> ().customSettings = new RacerCustomizer.CustomSettings
		{ hood = 1, RoofScoop = 1, spoiler = 1, side = 1, materialType = 2, mainColor = new Color (0, 1, 0), WheelType = 0 };
		// The Rival keys in PlayerPrefs still give the widebody and ride height, as the asserts on
		// wheel and body position show.
		PlayerPrefs.SetInt ("RivalSide", 1);
		PlayerPrefs.SetFloat ("RivalRideHeight", -.05f);
		CarPhysics rival = Spawn (prefab);
		// One step is needed before the racer's look is in place.
		Engine.Step ();
		ApplyCustomizations ac = rival.GetComponentInChildren<ApplyCustomizations> ();
		Assert.True (ac.Hoods [0].activeSelf && ac.RoofScoops [1].activeSelf && ac.Spoilers [1].activeSelf && ac.Sides [1].activeSelf);
		Assert.Same (graphics.matte, paint.shader);
		// Material type 2 gives the matte shader and half alpha on the main colour.
		Assert.Equal (new Color (0, 1, 0, .5f), paint.GetColor ("_AlphaCol"));
		Assert.Same (wheels.Wheels [0], rival.WheelRenderers [0].material);
		Assert.Equal (1.1f, ac.Wheels [0].position.x, 4);
		Assert.Equal (-.05f, ac.body.localPosition.y);
		// Wheels are wrapped in an extra transform under the body, which carries the camber.
		Assert.Same (ac.body, ac.Wheels [0].parent.parent);
	}

	[Fact]
	public void StatsPanelShowsTheChosenCar ()
	{	Chooser (Car ());
		CarStats stats = Stats ();
		// Seventy steps let the figures finish gliding before they are read.
		Engine.Step (70);
		Assert.Equal ("160 mph | 7.64 s | 0.80 g | 120 ft | 0.0 MPH | Rank: 175 | Tier 1", Panel (stats));
		// The top speed bar reads .35 at 160 mph and, in the next case, .65 at 220 mph: 0.005 per
		// mph.
		Assert.Equal (.35f, stats.m_TopSpeed.fillAmount, 4);
		Assert.Equal (1, CarStats.staticTier);
	}

	[Fact]
	public void FiguresGlideForOneSecondAfterASwitchInTheChosenUnits ()
	{	CarChooser chooser = Chooser (Car (), Car ("Roadster", 11, 40, 70, 100, 130, 165, 200));
		CarStats stats = Stats ();
		Engine.Step (70);
		chooser.nextCar ();
		Engine.Step (31);
		// Half a second in, the bar is halfway from 160 to 220 mph; the tier is the new car's.
		Assert.Equal (.5f, stats.m_TopSpeed.fillAmount, 4);
		Assert.Equal (2, CarStats.staticTier);
		Engine.Step (30);
		// The glide has finished: the full 220 mph bar.
		Assert.Equal (.65f, stats.m_TopSpeed.fillAmount, 4);
		PlayerController.DisplayUnits = CarPhysics.Unit.KilometersPerHour;
		ApplyCustomizations.Nitro = 10;
		Engine.Step ();
		// 220 mph shown as 354 kph (220 × 1.609); changing the unit or the nitro upgrade is picked
		// up after one step.
		Assert.Equal ("354 kph | 36.5 m | 36.0 kph", string.Join (" | ", stats.TopSpeed.text, stats.Braking.text, stats.Nitro.text));
	}

	[Fact]
	public void ShiftPenaltyAndBrakeFactor ()
	{	Chooser (Car ());
		CarStats stats = Stats ();
		ApplyCustomizations.Clutch = .1f;
		// Braking 10 is added to the prefab's brake force of 10.
		ApplyCustomizations.Braking = 10;
		Engine.Step ();
		// One gear tops out under 60: 2 × (0.3 − 0.1) on top of 7.04 s. Force 20: 72.25 − 20 × 3.4 m.
		Assert.Equal ("7.44 s | 014 ft", stats.Acceleration.text + " | " + stats.Braking.text);
		ApplyCustomizations.GearRatio = 1;
		// Braking 140 gives force 150, past the point where the factor stops growing.
		ApplyCustomizations.Braking = 140;
		Engine.Step ();
		// Short gearing puts two gears under 60; above force 100 the factor stays 2.
		Assert.Equal ("5.02 s | -747 ft", stats.Acceleration.text + " | " + stats.Braking.text);
	}

	[Fact]
	public void RacerPowerAndTierCountTheirNitro ()
	{	CarPhysics rival = Spawn (Car ("Rival"));
		// NitroUse sets how much nitro the racer spends, which CalculateRacerPower counts at level
		// 1.
		rival.gameObject.AddComponent<RaceAI> ().NitroUse = .5f;
		Assert.Equal (185, CarStats.CalculatePower (rival));
		Assert.Equal (195, CarStats.CalculateRacerPower (rival, 1));
		Assert.Equal (1, CarStats.CalculateTier (rival));
		// Once the racer is the player, the player's nitro upgrades count toward its tier, raising
		// it to 2.
		CarPhysics.Player = rival;
		PlayerController.nitroLimit = 2;
		PlayerController.nitroPower = 10;
		Assert.Equal (2, CarStats.CalculateTier (rival));
	}

	[Fact]
	public void ChooserStartsOnTheSavedCarAndHandsItToTheRace ()
	{	CarChooser chooser = Chooser (Car ("A"), Car ("B"), Car ("C"));
		// Car 1 is no longer owned and car 2 is the saved choice, so the chooser must start on car
		// 2.
		ArrayPrefs.SetBool ("OwnsCar1", false);
		PlayerPrefs.SetInt (CarChooser.CarKey, 2);
		Engine.Step ();
		Assert.True (chooser.CarModels [2].activeSelf && !chooser.CarModels [0].activeSelf);
		// From car 2 the first press wraps to car 0, the second skips unowned car 1 back to car 2.
		chooser.nextCar ();
		chooser.nextCar ();
		Assert.Equal (2, chooser.index);
		Assert.False (chooser.CarModels [1].activeSelf);
		chooser.previousCar ();
		// Choosing a car saves its index under CarKey.
		Assert.Equal (0, PlayerPrefs.GetInt (CarChooser.CarKey));
		Object.Destroy (chooser.gameObject);
		Engine.Step ();
		// With the chooser gone, SpawnPlayer places the saved prefab, car A, at its own position.
		Add<SpawnPlayer> ("Spawn").transform.position = new Vector3 (0, 0, 50);
		Engine.Step ();
		Assert.Equal ("A", CarPhysics.Player.name);
		Assert.Equal (50, CarPhysics.Player.transform.position.z);
	}

	[Fact]
	public void ChooserSkipsBackwardsShowsAllInTheShowroomAndLocksOnLoadDirect ()
	{	CarChooser chooser = Chooser (Car ("A"), Car ("B"), Car ("C"), Car ("D"));
		// A null model and an unowned car are both skipped: going back from car 0 passes car 3 and
		// car 2 to land on car 1.
		chooser.CarModels [3] = null;
		ArrayPrefs.SetBool ("OwnsCar2", false);
		Engine.Step ();
		chooser.previousCar ();
		Assert.Equal (1, chooser.index);
		// With loadDirect set, nextCar leaves the choice where it is.
		PersistentWorld.instance.loadDirect = true;
		chooser.nextCar ();
		Assert.Equal (1, chooser.index);

		Object.DestroyImmediate (chooser.gameObject);
		// In the showroom the unowned car 1 is still shown on the next press, while the saved key
		// stays 2.
		Add<Showroom> ();
		chooser = Chooser (Car ("A"), Car ("B"), Car ("C"));
		ArrayPrefs.SetBool ("OwnsCar1", false);
		PlayerPrefs.SetInt (CarChooser.CarKey, 2);
		PersistentWorld.instance.loadDirect = false;
		Engine.Step ();
		chooser.nextCar ();
		Assert.True (chooser.CarModels [1].activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt (CarChooser.CarKey));
	}

	/// <summary>
	/// A race button whose LoadLevel opens "Race", with a hidden warning window and its text.
	/// </summary>
	CheckTier RaceButton ()
	{	CheckTier check = Add<CheckTier> ("Race button");
		check.gameObject.AddComponent<LoadLevel> ().levelName = "Race";
		check.WarningWindow = new GameObject ("Warning");
		check.WarningWindow.SetActive (false);
		check.WarningText = Add<Text> ();
		return check;
	}

	[Fact]
	public void TierCheckLoadsTheRaceOfTheCarsTier ()
	{	Chooser (Car ());
		Stats ();
		CheckTier check = RaceButton ();
		Engine.Step (70);
		// The car's tier matches the race the stock progress needs, so the scene loads with no
		// warning and the button object is gone.
		check.Load ();
		Engine.Step ();
		Assert.Equal ("Race", SceneManager.GetActiveScene ().name);
		Assert.False (check);
	}

	[Fact]
	public void TierCheckWarnsOfAHigherOrLowerTier ()
	{	CarChooser chooser = Chooser (Car (), Car ("Roadster", 11, 40, 70, 100, 130, 165, 200));
		Stats ();
		CheckTier check = RaceButton ();
		Engine.Step (70);
		// Progress 10 needs a tier 2 race, one above the chosen coupe.
		PlayerPrefs.SetInt ("Progress", 10);
		check.Load ();
		Engine.Step ();
		Assert.True (check.WarningWindow.activeSelf);
		Assert.StartsWith ("You have selected a tier 1 car, but the race you currently need to beat requires a tier 2 car. You can upgrade", check.WarningText.text);
		// Back at progress 0 the faster second car is tier 2, one above what the race needs.
		PlayerPrefs.SetInt ("Progress", 0);
		chooser.nextCar ();
		Engine.Step (70);
		check.Load ();
		Engine.Step ();
		Assert.Contains ("tier 2 car, but the race you currently need to beat requires a tier 1 car. You can choose another car or temporarily decrease", check.WarningText.text);
	}

	/// <summary>
	/// The panel is built inactive and only then activated, so ChaseChallenge's fields are set
	/// before its activation runs.
	/// </summary>
	ChaseChallenge Challenge ()
	{	GameObject panel = new GameObject ("Challenge");
		panel.SetActive (false);
		ChaseChallenge challenge = panel.AddComponent<ChaseChallenge> ();
		challenge.ChallengeText = new[] { Add<Text> () };
		challenge.ChallengeComplete = new GameObject ("Complete");
		challenge.ChallengeComplete.SetActive (false);
		panel.SetActive (true);
		return challenge;
	}

	[Fact]
	public void ChaseChallengeShowsOnceAndAnEscapeCompletesIt ()
	{	PlayerPrefs.SetInt ("Progress", 16);
		ArrayPrefs.SetBool ("ChaseChallenge", true);
		ArrayPrefs.SetBool ("ShowChallenge", true);
		RaceProgression progression = Add<RaceProgression> ();
		progression.Events = new GameObject [20];
		for (int i = 0; i < progression.Events.Length; i++)
			progression.Events [i] = new GameObject ("Event " + i);
		ChaseChallenge challenge = Challenge ();
		Engine.Step ();
		Assert.True (challenge.gameObject.activeSelf);
		// Progress 16 shows the second challenge text, clears ShowChallenge and leaves no current
		// event.
		Assert.Equal (ChaseChallenge.Challenges [1], challenge.ChallengeText [0].text);
		Assert.False (ArrayPrefs.GetBool ("ShowChallenge", true));
		Assert.Null (RaceProgression.CurrentEvent);

		// At progress 16 a fine of 9000 completes the stage: the panel switches to the completed
		// view, the current event becomes event 16 and event 15 is hidden.
		ChaseChallenge.Escape (60, 9000);
		Assert.True (challenge.ChallengeComplete.activeSelf);
		Assert.Equal ("", challenge.ChallengeText [0].text);
		Assert.Same (progression.Events [16].transform, RaceProgression.CurrentEvent);
		Assert.False (progression.Events [15].activeSelf);
	}

	[Fact]
	public void EachChaseStageIsCompletedByItsOwnFeat ()
	{	ChaseChallenge challenge = Challenge ();
		// Each row is a progress, escape time, fine and whether the stage is completed: progress 6
		// needs a time above 120, 26 above 480, 16 a fine of 9000, 36 one above 20000, and 46 no
		// escape at all.
		foreach ((int progress, float time, int fine, bool done) in new[] { (6, 121f, 0, true), (26, 121f, 0, false), (26, 481f, 0, true),
			(16, 0f, 8000, false), (36, 0f, 9000, false), (36, 0f, 20001, true), (46, 500f, 30000, false) })
		{	PlayerPrefs.SetInt ("Progress", progress);
			ArrayPrefs.SetBool ("ChaseChallenge", true);
			ChaseChallenge.Escape (time, fine);
			Assert.Equal (done, !ArrayPrefs.GetBool ("ChaseChallenge", false));
		}
		// Stage 46 is completed only by this call.
		ChaseChallenge.Complete46 ();
		Assert.False (ArrayPrefs.GetBool ("ChaseChallenge", true));

		// Off a chase stage both flags clear and the panel stays hidden.
		PlayerPrefs.SetInt ("Progress", 7);
		ArrayPrefs.SetBool ("ChaseChallenge", true);
		ArrayPrefs.SetBool ("ShowChallenge", true);
		challenge.gameObject.SetActive (true);
		Assert.False (challenge.gameObject.activeSelf || ArrayPrefs.GetBool ("ChaseChallenge", true));
	}
}
