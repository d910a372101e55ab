using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for the garage: builds the scene a scene file would hold, then runs it
/// frame by frame, choosing cars and pressing Race as a player would.
/// </summary>
static class Program
{
	static CarStats stats;

	static void Main ()
	{	// Saved data: cars 0 and 1 owned, car 0 chosen last, progress 0.
		ArrayPrefs.SetBool ("OwnsCar0", true);
		ArrayPrefs.SetBool ("OwnsCar1", true);
		PlayerPrefs.SetInt (CarChooser.CarKey, 0);

		// The managers, on the object that outlives scene loads.
		GameObject world = new GameObject ("PersistentWorld");
		world.AddComponent<PersistentWorld> ();
		GraphicsManager graphics = world.AddComponent<GraphicsManager> ();
		graphics.gloss = Shader.Find ("Car/Gloss");
		graphics.matte = Shader.Find ("Car/Matte");
		graphics.pearlescent = Shader.Find ("Car/Pearlescent");
		graphics.metallic = Shader.Find ("Car/Metallic");
		graphics.Neon = Prefab<NeonUnderglow> ("Neon");
		graphics.Cop = Prefab<MiniMapTracker> ("Cop icon");
		graphics.CopFlash = Prefab<MiniMapTracker> ("Cop flash icon");
		graphics.Racer = Prefab<MiniMapTracker> ("Racer icon");
		graphics.BlobShadowNoScale = Prefab<BlobShadow> ("Blob shadow");
		graphics.OcclusionShadow = Prefab<OcclusionShadow> ("Occlusion shadow");
		graphics.OcclusionShadow.AddComponent<MeshFilter> ();
		CustomWheels wheels = world.AddComponent<CustomWheels> ();
		wheels.CarbonFiber = new Material (Shader.Find ("Car/Carbon"));
		wheels.Wheels = new[] { new Material (Shader.Find ("Car/Rims")) };

		// The two cars: a garage model each, and the prefab that races.
		CarChooser chooser = new GameObject ("CarChooser").AddComponent<CarChooser> ();
		chooser.CarModels.Add (new GameObject ("Coupe model"));
		chooser.CorrespondingPrefabs.Add (Car ("Coupe", 8, 0.80f, 10, 0.3f, 30, 55, 80, 110, 140, 170));
		chooser.CarModels.Add (new GameObject ("Roadster model"));
		chooser.CorrespondingPrefabs.Add (Car ("Roadster", 11, 0.95f, 12, 0.25f, 40, 70, 100, 130, 165, 200));

		// The stats panel.
		stats = new GameObject ("CarStats").AddComponent<CarStats> ();
		stats.TopSpeed = Ui<Text> ("Top speed");
		stats.Acceleration = Ui<Text> ("0-60");
		stats.Handling = Ui<Text> ("Grip");
		stats.Braking = Ui<Text> ("Braking");
		stats.Nitro = Ui<Text> ("Nitro");
		stats.Power = Ui<Text> ("Rank");
		stats.Tier = Ui<Text> ("Tier");
		stats.m_TopSpeed = Ui<Image> ("Top speed bar");
		stats.m_Acceleration = Ui<Image> ("0-60 bar");
		stats.m_Handling = Ui<Image> ("Grip bar");
		stats.m_Braking = Ui<Image> ("Braking bar");
		stats.m_Nitro = Ui<Image> ("Nitro bar");

		// The Race button: CheckTier with its LoadLevel and its warning window.
		GameObject race = new GameObject ("Race button");
		race.AddComponent<LoadLevel> ().levelName = "Race";
		CheckTier check = race.AddComponent<CheckTier> ();
		check.WarningWindow = new GameObject ("Warning window");
		check.WarningWindow.SetActive (false);
		check.WarningText = Ui<Text> ("Warning text");

		Engine.Step (70);
		PrintStats (chooser);
		chooser.nextCar ();
		Engine.Step (70);
		PrintStats (chooser);

		Press (check);
		System.Console.WriteLine ("Tier warning: " + check.WarningText.text);
		chooser.previousCar ();
		Engine.Step (70);
		PrintStats (chooser);
		Press (check);
		System.Console.WriteLine ("Loaded scene: " + SceneManager.GetActiveScene ().name);

		// The race scene: its spawn point puts the chosen car in as the player.
		new GameObject ("Player spawn").AddComponent<SpawnPlayer> ();
		Engine.Step ();
		System.Console.WriteLine ("Player's car: " + CarPhysics.Player.name + ", torque " + PlayerController.defaultForce
			+ ", top speed " + Mathf.Round (CarPhysics.Player.TopSpeed) + " mph");
	}

	static void Press (CheckTier check)
	{	check.Load ();
		Engine.Step ();
	}

	static void PrintStats (CarChooser chooser)
	{	System.Console.WriteLine (string.Join (" | ", "Car " + chooser.index + " (" + chooser.CurrentPrefab.name + ")",
			stats.TopSpeed.text, stats.Acceleration.text, stats.Handling.text, stats.Braking.text, stats.Nitro.text,
			stats.Power.text, stats.Tier.text));
	}

	static T Ui<T> (string name) where T : Component
	{ return new GameObject (name).AddComponent<T> (); }

	static GameObject Prefab<T> (string name) where T : Component
	{	GameObject prefab = Engine.Prefab (name);
		prefab.AddComponent<T> ();
		return prefab;
	}

	/// <summary>
	/// A car prefab, tagged as the player's: its CarPhysics with the gears' shift speeds, and under it
	/// the body whose ApplyCustomizations holds the parts (one of each, the front bumper in the paint).
	/// </summary>
	static GameObject Car (string name, float torque, float grip, float brake, float shiftDelay, params float[] shifts)
	{	GameObject car = Engine.Prefab (name);
		car.tag = "Player";
		car.AddComponent<BoxCollider> ().size = new Vector3 (2, 1.4f, 4.5f);
		CarPhysics physics = car.AddComponent<CarPhysics> ();
		physics.MaxTorque = torque;
		physics.MaxGrip = grip;
		physics.maxBrakeForce = brake;
		physics.shiftDelay = shiftDelay;
		physics.maxBodyRoll = 1;
		physics.Gears = System.Array.ConvertAll (shifts, s => new CarPhysics.Gear { upshiftSpeed = s });
		physics.WheelRenderers = new Renderer[0];

		GameObject body = Part ("Body", car);
		ApplyCustomizations custom = body.AddComponent<ApplyCustomizations> ();
		custom.CarName = name;
		custom.body = body.transform;
		GameObject bumper = Part ("Front bumper", body);
		bumper.AddComponent<MeshRenderer> ().sharedMaterial = new Material (Shader.Find ("Car/Gloss"));
		custom.FrontBumpers = new[] { bumper };
		custom.RearBumpers = new[] { Part ("Rear bumper", body) };
		custom.Sides = new[] { Part ("Side skirts", body) };
		custom.Spoilers = new[] { Part ("Spoiler", body) };
		custom.Hoods = new[] { Part ("Hood", body) };
		custom.WidenWheels = new bool[1];
		custom.Wheels = new Transform[0];
		custom.WidenAmount = custom.CamberMultiplier = new float[0];
		return car;
	}

	static GameObject Part (string name, GameObject parent)
	{	GameObject part = new GameObject (name);
		part.transform.parent = parent.transform;
		return part;
	}
}
