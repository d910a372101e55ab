/*
 * Builds small scenes from stub objects, drives them with Engine.Step and faked input, and checks
 * the cars, camera rigs, audio, shadow and highway scripts. The helpers set up the common pieces:
 * Car and Cop make cars with a given torque, Music writes song files and starts a player, and Rig
 * builds a pivot camera. Turn and Pose push camera input for one step and read back the pitch and
 * distance. Most tests set fields on inactive objects before activating them, step one or more
 * frames, and then compare positions within a hundredth of a unit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class ChaseAndCameraTests : SceneTest
{
	// Asleep until activated.
	static T Off<T> () where T : Component
	{	GameObject go = new GameObject ();
		// The object is deactivated before the component is added, so callers can set its fields
		// and then call SetActive (true) themselves.
		go.SetActive (false);
		return go.AddComponent<T> ();
	}

	static Vector3 V (float x, float y, float z) { return new Vector3 (x, y, z); }

	/// <summary>
	/// The gap is measured as a length, so every axis together must be within .01; the failure
	/// message prints the actual vector.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{ Assert.True ((expected - actual).magnitude < .01f, actual + ""); }

	/// <summary>
	/// Each test instance gets its own mixer, which the listener test hands to MainCamTracker.
	/// </summary>
	readonly AudioMixer mixer = new AudioMixer ();

	/// <summary>
	/// Fails the test when the parameter was never set, instead of reading a default.
	/// </summary>
	float Mix (string name)
	{	Assert.True (mixer.GetFloat (name, out float value));
		return value;
	}

	/// <summary>
	/// Puts the car at (0, 0, z); tests that need a player assign the result to CarPhysics.Player.
	/// </summary>
	static CarPhysics Car (float torque, float z = 0)
	{	CarPhysics car = Add<CarPhysics> ();
		car.MaxTorque = torque;
		car.transform.position = V (0, 0, z);
		return car;
	}

	// Torque 10 at the origin, chasing target (else the Player).
	static CarPhysics Cop (int level, int aggressiveness, CarPhysics target = null)
	{	CarPhysics cop = Car (10);
		ChaseAI ai = cop.gameObject.AddComponent<ChaseAI> ();
		ai.CopLevel = level;
		ai.Aggressiveness = aggressiveness;
		ai.Target = target;
		// The rubber bander sits beside the chase AI, and the torque tests read its effect on
		// MaxTorque after stepping.
		cop.gameObject.AddComponent<CopRubberBander> ();
		return cop;
	}

	static AudioSource Music (params string[] random)
	{	MusicPlayer.setRandom ();
		// Empty files for the three song names the tests play are written under Assets/Resources
		// before the player starts.
		Directory.CreateDirectory ("Assets/Resources");
		foreach (string song in new[] { "Race Song", "Chase Song", "Boss Song" })
			File.WriteAllBytes ("Assets/Resources/" + song + ".ogg", new byte[0]);
		Add<MusicPlayer> ().RandomSongs = random;
		// One step lets the player wake and start its song before the AudioSource on
		// MusicPlayer.instance is returned.
		Engine.Step ();
		return MusicPlayer.instance.GetComponent<AudioSource> ();
	}

	// Orbits itself, with these controllers; layer 9 blocks it.
	static PivotCam Rig (float min, float max, params string[] pads)
	{	PivotCam.Enabled = true;
		// The joystick names decide the mode: with none, the rig below turns itself off and the
		// touch orbit takes over.
		Input.SetJoystickNames (pads);
		PivotCam rig = Off<PivotCam> ();
		rig.gameObject.AddComponent<AndroidPivot> ();
		rig.target = rig.transform;
		rig.pivot = new GameObject ().transform;
		rig.cam = new GameObject ().transform;
		// The camera hangs under the pivot, so its local z is the negative of the orbit distance
		// that Pose reads.
		rig.cam.parent = rig.pivot;
		rig.MinDistance = min;
		rig.MaxDistance = max;
		// Update mode makes each Engine.Step move the rig once.
		rig.UpdateMode = PivotCam.Mode.Update;
		rig.collisionLayers = 1 << 9;
		rig.gameObject.SetActive (true);
		return rig;
	}

	static void Turn (float pitch, float zoom)
	{	Input.SetAxis ("CameraRotateX", pitch);
		Input.SetAxis (PivotCam.zoom, zoom);
		Engine.Step ();
	}

	/// <summary>
	/// Pitch is checked to 2 decimal places and distance to 3.
	/// </summary>
	static void Pose (PivotCam rig, float pitch, float distance)
	{	Assert.Equal (pitch, rig.pivot.eulerAngles.x, 2);
		Assert.Equal (distance, -rig.cam.localPosition.z, 3);
	}

	[Fact]
	public void PaintIsRandomUntilSet ()
	{	ColorChooser c = Off<ColorChooser> ();
		Renderer body = c.gameObject.AddComponent<MeshRenderer> ();
		Material[] paints = c.possibleColors = new[] { new Material (null), new Material (null) };
		c.objectsToModify = new[] { body };
		c.gameObject.SetActive (true);
		int seen = 0;
		// Each disable and enable pair draws the paint again, and the body must always show the
		// paint that CurrentColor names.
		for (int i = 0; i < 40; i++)
		{	Assert.Same (paints [c.CurrentColor], body.material);
			seen |= 1 << c.CurrentColor;
			c.enabled = false;
			c.enabled = true;
		}
		// A value of 3 sets bits 0 and 1, so both paints came up at least once in 40 draws.
		Assert.Equal (3, seen);
		// After SetColor, re-enabling keeps paint 1 instead of drawing, and setting CurrentColor
		// applies the paint at once.
		c.SetColor (1);
		c.enabled = false;
		c.enabled = true;
		Assert.Same (paints [1], body.material);
		c.CurrentColor = 0;
		Assert.Same (paints [0], body.material);
	}

	[Fact]
	public void CopTorqueFollowsThePlayer ()
	{	CarPhysics.Player = Car (20, 75);
		CarPhysics cop = Cop (1, 4);
		Engine.Step (3);
		// Scale 7/21: Lerp (10, 20, 1/3) + Lerp (0, 1/3 * 3 * 3, 75/150).
		Assert.Equal (40 / 3f + 1.5f, cop.MaxTorque, 3);
		// With the player on top of the cop, the distance term drops to 0, leaving the 40/3 torque
		// alone.
		CarPhysics.Player.transform.position = Vector3.zero;
		Engine.Step ();
		Assert.Equal (40 / 3f, cop.MaxTorque, 3);
	}

	[Fact]
	public void RubberBandingAtLevelZero ()
	{	// Level 0, scale 0: Min (8 - 2, 10), below a weaker target.
		CarPhysics slow = Cop (0, 0, Car (8));
		// Level 0, scale 9/18: Lerp (Min (18, 10), 20, .5) + 3, distance capped.
		CarPhysics capped = Cop (0, 9, Car (20, 300));
		Engine.Step (2);
		Assert.Equal (6, slow.MaxTorque, 3);
		Assert.Equal (18, capped.MaxTorque, 3);
	}

	[Fact]
	public void CopyTextCopiesTextAndVisibility ()
	{	Text target = Add<Text> ();
		target.text = "Wanted";
		target.enabled = false;
		// Both copies follow the same hidden target, but only one is told to copy its enabled
		// state as well.
		CopyText both = Add<CopyText> (), text = Add<CopyText> ();
		both.Target = text.Target = target;
		both.CopyEnabled = true;
		Text a = both.gameObject.AddComponent<Text> (), b = text.gameObject.AddComponent<Text> ();
		Engine.Step ();
		Assert.Equal ("Wanted", a.text);
		Assert.Equal ("Wanted", b.text);
		// The copy with CopyEnabled set is switched off like the target, while the other stays on
		// and still takes the text.
		Assert.False (a.enabled);
		Assert.True (b.enabled);
	}

	[Fact]
	public void ShadowQuadLiesOnTheGround ()
	{	TunnelEcho.isInTunnel = false;
		// A pitch of 90 points the light straight down.
		Add<Light> ("Directional Light").transform.eulerAngles = V (90, 0, 0);
		CarPhysics.Player = Car (1);
		// The ground mask holds layer 8 only, the layer the box below is placed on.
		CarPhysics.Player.groundLayers = 1 << 8;
		BoxCollider ground = Add<BoxCollider> ();
		ground.gameObject.layer = 8;
		// At the default size of 1, this puts the box's top face at y -1, the height the quad's
		// corners must lie at.
		ground.center = V (0, -1.5f, 0);
		Camera cam = Add<Camera> ();
		cam.gameObject.AddComponent<CustomShadowTest> ().target = CarPhysics.Player.transform;
		Engine.Step ();
		// One step gives the shadow camera exactly one render.
		Assert.Equal (1, cam.renderCount);
		// Corners up+right, -up+right, up-right, -up-right at size 5.
		Vector3[] quad = Object.FindObjectOfType<MeshFilter> ().mesh.vertices;
		Near (V (5, -1, 5), quad [0]);
		Near (V (5, -1, -5), quad [1]);
		Near (V (-5, -1, 5), quad [2]);
		Near (V (-5, -1, -5), quad [3]);
		MeshRenderer display = Object.FindObjectOfType<MeshRenderer> ();
		Assert.True (display.enabled);
		// Without the ground under the car, the shadow display is switched off after one more
		// step.
		ground.gameObject.SetActive (false);
		Engine.Step ();
		Assert.False (display.enabled);
	}

	[Fact]
	public void HighwayPlacesSegmentsAround ()
	{	GameObject prefab = Engine.Prefab ("endless highway");
		// The prefab carries a trigger box, so each copy has a box the Player box can overlap.
		prefab.AddComponent<BoxCollider> ().isTrigger = true;
		prefab.AddComponent<EndlessHighway> ();
		Add<ObjectPool> ().objectPrefabs = new[] { prefab };
		GameObject here = Object.Instantiate (prefab), old = Object.Instantiate (prefab);
		old.transform.position = V (0, 0, 5000);
		// The Player-tagged box sits at the origin, inside the copy placed there.
		Add<BoxCollider> ().gameObject.tag = "Player";
		Engine.Step ();
		GameObject[] all = GameObject.FindGameObjectsWithTag ("Highway");
		GameObject fresh = System.Array.Find (all, go => go != here && go != old);
		// After one step there are three segments: the copy at the origin, the far one pulled in
		// from 5000 to 1000, and a fresh one at -1000.
		Assert.Equal (3, all.Length);
		Assert.Equal (1000, old.transform.position.z);
		Assert.Equal (-1000, fresh.transform.position.z);
	}

	[Fact]
	public void FollowAxisCopiesChosenAxes ()
	{	new GameObject { tag = "Player" }.transform.position = V (4, 5, 6);
		FollowAxis xz = Add<FollowAxis> (), y = Off<FollowAxis> ();
		xz.target = new GameObject ().transform;
		xz.target.position = V (1, 2, 3);
		// The first follower copies only X and Z from its explicit target, keeping its own Y of 9.
		xz.followX = xz.followZ = true;
		xz.transform.position = V (9, 9, 9);
		// The second finds the Player-tagged object itself and copies only its Y of 5, starting
		// from the origin.
		y.autoTargetPlayer = y.followY = true;
		y.gameObject.SetActive (true);
		Engine.Step ();
		Near (V (1, 9, 3), xz.transform.position);
		Near (V (0, 5, 0), y.transform.position);
	}

	[Fact]
	public void FreeCameraModesAgreeAfterOneSecond ()
	{	FreeCamera[] cams = new FreeCamera [4];
		for (int m = 0; m < 4; m++)
		{	cams [m] = Off<FreeCamera> ();
			cams [m].Player = new GameObject ().transform;
			// Each camera takes one of the four modes; index 3 is the manual one, driven by
			// ManualUpdate.
			cams [m].UpdateMode = (FreeCamera.Mode)m;
			cams [m].gameObject.SetActive (true);
		}
		Input.SetAxis ("Vertical", 1);
		Input.SetAxis ("Horizontal", .5f);
		// The manual camera gets one call before the loop, on top of the 60 made inside it.
		cams [3].ManualUpdate ();
		for (int f = 0; f < 60; f++)
		{	Engine.Step ();
			cams [3].ManualUpdate ();
		}
		// 6 units and 60 degrees a second: 50 fixed steps or 60 frames.
		foreach (FreeCamera c in cams)
		{	Near (V (2.82f, 2, 4.99f), c.transform.position);
			Assert.Equal (60, c.transform.eulerAngles.y, 2);
		}
		// With time stopped, one more step must leave the camera where it was.
		Time.timeScale = 0;
		Engine.Step ();
		Near (V (2.82f, 2, 4.99f), cams [0].transform.position);
	}

	[Fact]
	public void ListenerFollowsTheCamera ()
	{	Camera a = Add<Camera> (), b = Add<Camera> ();
		a.transform.forward = Vector3.right;
		b.transform.position = Vector3.forward;
		// The roof sits 10 units above the origin on layer 8, the only layer in the echo mask.
		BoxCollider roof = Add<BoxCollider> ();
		roof.gameObject.layer = 8;
		roof.transform.position = V (0, 10, 0);
		CameraManager.SetCurrent (a);
		MainCamTracker tracker = Off<MainCamTracker> ();
		tracker.audioMixer = mixer;
		tracker.echoMask = 1 << 8;
		tracker.gameObject.SetActive (true);
		// With the roof overhead, the echo level reads 0 and the gameplay pitch 1.
		Engine.Step (2);
		Transform listener = Object.FindObjectOfType<AudioListener> ().transform;
		Near (Vector3.right, listener.forward);
		Assert.Equal (1, Mix ("Gameplay Pitch"));
		Assert.Equal (0, Mix ("Tunnel Echo"));
		// Switching to camera b counts as a cut too: for that one step the pitch reads 0, and with
		// the roof gone the echo falls to -80.
		CameraManager.SetCurrent (b);
		roof.gameObject.SetActive (false);
		Engine.Step ();
		Near (Vector3.forward, listener.position);
		Assert.Equal (0, Mix ("Gameplay Pitch"));
		Assert.Equal (-80, Mix ("Tunnel Echo"));
		Engine.Step ();
		Assert.Equal (1, Mix ("Gameplay Pitch"));
		// 10 units in 1/60 s: a cut.
		b.transform.position = V (0, 0, 10);
		Engine.Step ();
		Assert.Equal (0, Mix ("Gameplay Pitch"));
	}

	[Fact]
	public void MusicPlaysRandomOrSpecialAndFadesOut ()
	{	AudioSource source = Music ("Race Song");
		MusicPlayer player = MusicPlayer.instance;
		Assert.True (source.isPlaying);
		// Stopping after a special song and stepping once plays that song again, this time on
		// loop.
		player.PlaySpecial ("Boss Song");
		player.Stop ();
		Engine.Step ();
		Assert.Equal ("Boss Song", source.clip.name);
		Assert.True (source.loop);
		// An unknown name falls back to the random list's song, which does not loop.
		player.PlaySpecial ("No Such Song");
		Assert.Equal ("Race Song", source.clip.name);
		Assert.False (source.loop);
		player.Stop ();
		Engine.Step ();
		Assert.True (source.isPlaying);
		// fadeOut clears the instance at once, but the old player object lives on while its volume
		// falls.
		MusicPlayer.fadeOut ();
		Assert.Null (MusicPlayer.instance);
		// By 60 steps the volume is near .5, and by 122 steps the player object is gone.
		Engine.Step (60);
		Assert.Equal (.5f, source.volume, 1);
		Assert.True (player);
		Engine.Step (62);
		Assert.False (player);
	}

	[Fact]
	public void ObjectCopiesTheCamera ()
	{	Camera cam = Add<Camera> ();
		cam.transform.position = V (1, 2, 3);
		cam.transform.forward = Vector3.left;
		CameraManager.SetCurrent (cam);
		ObjectToCamera copy = Add<ObjectToCamera> ();
		// One step copies both the position and the facing of the current camera.
		Engine.Step ();
		Near (V (1, 2, 3), copy.transform.position);
		Near (Vector3.left, copy.transform.forward);
	}

	[Fact]
	public void PivotCamOrbits ()
	{	PivotCam rig = Rig (4, 10, "Pad");
		// A fresh rig rests at pitch 20 and distance 7.
		Pose (rig, 20, 7);
		Input.SetAxis ("CameraRotateY", 1);
		Turn (1, 1);
		// From pitch 20, yaw 200: 120 degrees, 6 units a second.
		Near (V (22, 198, 0), rig.pivot.eulerAngles);
		Pose (rig, 22, 6.9f);
		// No controller: the touch orbit, which a frame with no touch leaves still.
		PivotCam touch = Rig (4, 10);
		// With no controller names, the PivotCam is disabled at once.
		Assert.False (touch.enabled);
		// Axes alone move nothing in touch mode: the pose stays at 20 and 7.
		Turn (1, 0);
		Pose (touch, 20, 7);
		// The first touch only sets the starting point, so the 100 by 50 move that follows turns
		// the yaw by 12 and the pitch by 6, from 200 and 20.
		Input.SetTouches (new Vector2 ());
		Turn (1, 0);
		Input.SetTouches (new Vector2 (100, 50));
		Turn (1, 0);
		// 12 degrees a 100 pixels: right turns the yaw, up the pitch.
		Near (V (26, 212, 0), touch.pivot.eulerAngles);
		// A huge upward drag and zoom clamp the pose to pitch 65 and distance 4.
		Input.SetTouches (new Vector2 (100, 1000));
		Turn (0, 100);
		Pose (touch, 65, 4);
	}

	[Fact]
	public void PivotCamClampsAndUndoes ()
	{	PivotCam rig = Rig (4, 10, "Pad");
		// Pitch stops at 65 and distance at the minimum of 4.
		Turn (30, 100);
		Pose (rig, 65, 4);
		// The opposite input stops at pitch 5 and the maximum distance of 10.
		Turn (-60, -100);
		Pose (rig, 5, 10);
		rig = Rig (4, 10, "Pad");
		// A thin roof on the blocking layer, just above the camera, blocks the orbit.
		BoxCollider roof = Add<BoxCollider> ();
		roof.transform.position = rig.cam.position + V (0, .25f, 0);
		roof.size = V (100, .2f, 100);
		roof.gameObject.layer = 9;
		// Turning up and zooming out would hit the roof, so the step is undone and the pose stays
		// at 20 and 7.
		Turn (1, -1);
		Pose (rig, 20, 7);
		// Once the roof leaves the mask, the axes still set from the last Turn apply in the next
		// step: 22 and 7.1.
		roof.gameObject.layer = 0;
		Engine.Step ();
		Pose (rig, 22, 7.1f);
		// With the maximum below the minimum, zooming out ends at a distance of 14.
		rig = Rig (4, 0, "Pad");
		Turn (0, -100);
		Pose (rig, 20, 14);
	}

	[Fact]
	public void PivotCamLogsDistanceErrors ()
	{	Assert.DoesNotContain ("Error", Log (() => Rig (4, 10)));
		Assert.Contains ("Error: MaxDistance cannot be less than MinDistance.", Log (() => Rig (5, 3)));
		// Two negative limits log both errors in one run.
		string log = Log (() => Rig (-1, -2));
		Assert.Contains ("Error: MaxDistance cannot be negative.", log);
		Assert.Contains ("Error: MinDistance cannot be negative.", log);
	}
}
