/*
 * Checks view, camera and effect components: the event pointer, camera placement and switching,
 * projector shadows, cube map reflections, screenshots, minimap icons, skid marks, sparks, blob
 * and occlusion shadows, sprite animation and bridge colours. Each case builds its objects through
 * the shared scene helpers, advances the engine with Step and asserts on transforms, renderer
 * state or log output captured with Log. Objects that need fields set before they wake are built
 * inactive with Off and activated afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewAndEffectsTests : SceneTest
{
	static Vector3 V (float x, float y, float z) { return new Vector3 (x, y, z); }
	/// <summary>
	/// Vectors count as equal within 0.001 in distance, and the failure message prints the actual
	/// vector.
	/// </summary>
	static void Near (Vector3 want, Vector3 got) { Assert.True ((want - got).magnitude < 1e-3f, got.ToString ()); }
	/// <summary>
	/// Components added to an inactive object are not woken until it is activated, so their fields
	/// can be set first.
	/// </summary>
	static GameObject Off ()
	{	GameObject go = new GameObject ();
		go.SetActive (false);
		return go;
	}
	/// <summary>
	/// Prefabs sit at height 50 and get a tag, so their instances can be found; icons made from
	/// them keep that height.
	/// </summary>
	static GameObject Prefab<T> (string name, string tag = "Untagged") where T : Component
	{	GameObject p = Engine.Prefab (name);
		p.tag = tag;
		p.transform.position = V (0, 50, 0);
		p.AddComponent<T> ();
		return p;
	}

	[Fact]
	public void PointerTurnsToTheEventAndHides ()
	{	ChaseManager.isPlayerWanted = false;
		// Rotating the minimap by 30 degrees shifts the pointer's angle by the same amount.
		Add<MiniMap> ().transform.rotation = Quaternion.Euler (0, 30, 0);
		RaceProgression race = Add<RaceProgression> ();
		race.Events = new[] { new GameObject () };
		race.Events [0].transform.position = V (10, 5, 0);
		Transform pointer = new GameObject ().transform;
		Add<PointAtNextEvent> ().Pointer = pointer;
		Engine.Step ();
		Assert.Equal (300, pointer.localEulerAngles.z, 2); // -(90 - 30)
		// The pointer hides while the player is wanted, and also when there is no current event.
		ChaseManager.isPlayerWanted = true;
		Engine.Step ();
		Assert.False (pointer.gameObject.activeSelf);
		ChaseManager.isPlayerWanted = false;
		RaceProgression.CurrentEvent = null;
		Engine.Step ();
		Assert.False (pointer.gameObject.activeSelf);
	}

	[Fact]
	public void PositionCameraWaitsForItsParent ()
	{	PositionCamera cam = Add<PositionCamera> (), doomed = Add<PositionCamera> ();
		cam.ParentName = "Car";
		// A camera marked destroy is removed on its first step.
		doomed.destroy = true;
		Engine.Step ();
		Assert.Null (cam.transform.parent);
		Assert.False (doomed);
		// The parent appears only after the first step, so the camera must keep looking for it
		// each frame until it is found.
		Transform car = new GameObject ("Car").transform;
		car.position = V (1, 2, 3);
		car.rotation = Quaternion.Euler (0, 40, 0);
		Engine.Step ();
		Assert.Same (car, cam.transform.parent);
		Near (car.position, cam.transform.position);
		Near (car.forward, cam.transform.forward);
		// Once parented and aligned to the car, the component disables itself.
		Assert.False (cam.enabled);
	}

	[Fact]
	public void ProjectorShadowRendersFromTheLight ()
	{	new GameObject ("Directional Light").transform.rotation = Quaternion.Euler (90, 0, 0);
		Camera cam = Add<Camera> ();
		Projector projector = cam.gameObject.AddComponent<Projector> ();
		ProjectorShadows shadows = cam.gameObject.AddComponent<ProjectorShadows> ();
		shadows.target = new GameObject ().transform;
		shadows.target.position = V (4, 0, 2);
		Engine.Step (2);
		Assert.Equal (2, cam.renderCount);
		// Five units above the target at (4, 0, 2).
		Near (V (4, 5, 2), cam.transform.position);
		Assert.Equal ("Hidden/ShadowCaster", cam.replacementShader.name);
		Assert.Equal ("Projector/Multiply", projector.material.shader.name);
	}

	[Fact]
	public void ReflectionRendersAllThenAFaceAFrame ()
	{	RealtimeReflection.CubeMap = new RenderTexture (8, 8, 0);
		RealtimeReflection.FacesPerFrame = 1;
		RealtimeReflection.Enabled = true;
		RealtimeReflection r = Add<RealtimeReflection> ();
		Engine.Step (6);
		Camera cam = r.GetComponentInChildren<Camera> ();
		// Six steps give seven renders: the first step renders the whole cube and face 0, each
		// later step one more face, ending with face 5 (mask 32 = 1 << 5).
		Assert.Equal (7, cam.renderCount);
		Assert.Equal (32, cam.lastFaceMask);
		Engine.Step ();
		// The next step wraps to face 0 (mask 1).
		Assert.Equal (1, cam.lastFaceMask);
	}

	[Fact]
	public void ReflectionsRenderTheSixFacesInTurnAndLogOutOfRange ()
	{	RealtimeReflections r = Add<RealtimeReflections> ();
		r.FacesPerFrame = 1;
		// One render texture per face, in the order X+, X−, Y+, Y−, Z+, Z−.
		RenderTexture[] t = Array.ConvertAll (new int[6], i => new RenderTexture (8, 8, 0));
		r.XPositive = t [0]; r.XNegative = t [1]; r.YPositive = t [2];
		r.YNegative = t [3]; r.ZPositive = t [4]; r.ZNegative = t [5];
		Camera cam = null;
		for (int i = 0; i < 7; i++)
		{	Engine.Step ();
			cam = r.GetComponentInChildren<Camera> ();
			// The seventh step wraps back to X+.
			Assert.Same (t [i % 6], cam.targetTexture);
		}
		r.FacesPerFrame = 6;
		Engine.Step (); // faces 1-5, then 0
		Assert.Same (t [0], cam.targetTexture);
		r.FacesPerFrame = 13;
		Assert.Contains ("Error: Face index is out of range!", Log (() => Engine.Step ()));
		Assert.Equal (24, cam.renderCount); // 7 + 6, then faces 1-5 and 0-5; 12 and 13 refused
	}

	[Fact]
	public void RenderShaderSetsAndClears ()
	{	RenderShader r = Add<RenderShader> ();
		r.RenderCamera = Add<Camera> ();
		r.renderShader = Shader.Find ("Night");
		Engine.Step ();
		// The replacement shader is applied on each step, and clearing the field clears it from
		// the camera.
		Assert.Same (r.renderShader, r.RenderCamera.replacementShader);
		r.renderShader = null;
		Engine.Step ();
		Assert.Null (r.RenderCamera.replacementShader);
	}

	[Fact]
	public void ScreenshotSavesWithoutTheUi ()
	{	GameObject hud = new GameObject (), tagged = new GameObject () { tag = "UI" };
		Screenshot s = Add<Screenshot> ();
		s.UiToExclude = new[] { hud };
		s.TagToExclude = "UI";
		// The UI objects, listed ones and those with the tag, are hidden at once.
		s.ShootPicture ();
		Assert.False (hud.activeSelf || tagged.activeSelf);
		// The picture is saved and its name logged on the next step.
		string file = Log (() => Engine.Step ()).Trim ().Replace ("Screenshot saved as ", "");
		Assert.Matches (@"^Screenshot_[\d_-]+\.png$", file);
		Assert.True (File.Exists (file));
		File.Delete (file);
		Engine.Step ();
		// The UI comes back one step after the save.
		Assert.True (hud.activeSelf && tagged.activeSelf);
	}

	[Fact]
	public void SetMinimapPlacesTheIcons ()
	{	MiniMapIcons icons = Add<MiniMapIcons> ();
		icons.Garage = Prefab<MiniMapTracker> ("G", "G");
		icons.RepairShop = Prefab<MiniMapTracker> ("R");
		SetMinimap set = Add<SetMinimap> ();
		// One garage icon is placed at each listed position and one repair icon at the repair
		// shop.
		set.Garages.AddRange (new[] { V (1, 0, 2), V (5, 0, 6) });
		set.RepairShops.Add (V (3, 0, 4));
		Engine.Step ();
		GameObject[] garages = GameObject.FindGameObjectsWithTag ("G");
		Assert.Equal (2, garages.Length);
		Near (V (5, 0, 6), garages [1].transform.position);
		Near (V (3, 0, 4), GameObject.Find ("R").transform.position);
	}

	[Fact]
	public void SkidMarksBuildQuadsWrapAndRefuseNegative ()
	{	SkidMarks.Enabled = true;
		GameObject go = Off ();
		SkidMarks s = go.AddComponent<SkidMarks> ();
		// With room for four marks, the slot index wraps while the returned mark number keeps
		// counting.
		s.maxMarks = 4;
		go.SetActive (true);
		int last = -1;
		for (int z = 0; z < 3; z++)
			last = s.AddSkidMark (V (0, 0, z), Vector3.up, 1, last);
		Engine.Step ();
		Mesh mesh = s.GetComponent<MeshFilter> ().mesh;
		Assert.Equal (8, mesh.vertices.Length);
		Assert.Equal (12, mesh.triangles.Length);
		// Vertices are offset .1375 to the side and lifted .02 along the normal.
		Near (V (0.1375f, 0.02f, 2), mesh.vertices [7]);
		mesh.Clear ();
		// Stepping does not rebuild an unchanged mesh, so it stays cleared.
		Engine.Step ();
		Assert.Empty (mesh.vertices);
		for (int z = 3; z < 6; z++)
			last = s.AddSkidMark (V (0, 0, z), Vector3.up, 1, last);
		Assert.Equal (5, last);
		// A negative intensity adds no mark and returns −1.
		Assert.Equal (-1, s.AddSkidMark (V (0, 0, 6), Vector3.up, -0.1f, last));
		Engine.Step ();
		Assert.Equal (8, mesh.vertices.Length); // marks 4 and 5, in slots 0 and 1
		Near (V (-0.1375f, 0.02f, 4), mesh.vertices [2]);
	}

	[Fact]
	public void SparksEmitAtTheContact ()
	{	Sparks sparks = Add<Sparks> ();
		ParticleSystem ps = sparks.gameObject.AddComponent<ParticleSystem> ();
		Transform car = new GameObject ().transform;
		car.position = V (1, 0, 0);
		Engine.Step ();
		sparks.emit (V (2, 1, 3), car);
		Assert.Same (car, sparks.transform.parent);
		Near (V (2, 1, 3), sparks.transform.position);
		// The sparks move to the contact point under the car and emit 20 particles.
		Assert.Equal (20, ps.particleCount);
	}

	[Fact]
	public void MiniMapIconsFollowAndCopsFlash ()
	{	GraphicsManager gm = Add<GraphicsManager> ();
		gm.Racer = Prefab<MiniMapTracker> ("Racer icon");
		gm.Cop = Prefab<MiniMapTracker> ("Cop icon");
		gm.CopFlash = Prefab<MiniMapTracker> ("Flash icon");
		// Without an icon type set, the spawner uses the racer icon.
		Transform racer = Add<SpawnMiniMap> ().transform;
		GameObject cop = Off ();
		ChaseAI chase = cop.AddComponent<ChaseAI> ();
		// The chase starts disabled, so the cop first gets the plain cop icon.
		chase.enabled = false;
		chase.Target = Add<CarPhysics> ();
		cop.AddComponent<SpawnMiniMap> ().IconType = SpawnMiniMap.iconType.Cop;
		cop.SetActive (true);
		racer.position = V (5, 0, 7);
		cop.transform.position = V (-3, 0, 2);
		Assert.DoesNotContain ("Error", Log (() => Engine.Step (2)));
		// Icons follow their objects on x and z at the prefab's height of 50.
		Near (V (5, 50, 7), GameObject.Find ("Racer icon").transform.position);
		Near (V (-3, 50, 2), GameObject.Find ("Cop icon").transform.position);
		// Once the chase is enabled, the cop icon is replaced by the flashing icon and the cop's
		// SpawnMiniMap is removed.
		chase.enabled = true;
		Engine.Step (2);
		Assert.Null (GameObject.Find ("Cop icon"));
		Near (V (-3, 50, 2), GameObject.Find ("Flash icon").transform.position);
		Assert.Null (cop.GetComponent<SpawnMiniMap> ());
	}

	[Fact]
	public void ShadowsFollowTheCentre ()
	{	GraphicsManager gm = Add<GraphicsManager> ();
		gm.BlobShadowNoScale = Prefab<BlobShadow> ("Blob", "S");
		gm.OcclusionShadow = Prefab<MeshFilter> ("Occlusion", "S");
		gm.OcclusionShadow.AddComponent<OcclusionShadow> ();
		gm.OcclusionShadow.GetComponent<MeshFilter> ().mesh = new Mesh ();
		Rigidbody car = Add<Rigidbody> ();
		// The car's shadows sit at the rigidbody's centre of mass, lifted 1.
		car.centerOfMass = V (0, 1, 0);
		car.gameObject.AddComponent<MeshRenderer> ();
		car.gameObject.AddComponent<SpawnShadow> ();
		Transform bus = Add<SpawnShadow> ().transform;
		// The bus's shadows use the bounds of its child renderers: the children at (−1, 0, 0) and
		// (3, 0, 2) give a centre of (1, 0, 1) and half sizes of 2 and 1.
		Add<MeshRenderer> ("", bus).transform.position = V (-1, 0, 0);
		Add<MeshRenderer> ("", bus).transform.position = V (3, 0, 2);
		// Turning the bus turns its shadows with it.
		bus.rotation = Quaternion.Euler (0, 90, 0);
		Engine.Step ();
		car.transform.position = V (10, 0, 0);
		bus.position = V (0, 0, 20);
		Engine.Step (2);
		GameObject[] s = GameObject.FindGameObjectsWithTag ("S"); // the car's, then the bus's
		for (int i = 0; i < 4; i++)
			Near (i < 2 ? V (10, 1, 0) : bus.TransformPoint (V (1, 0, 1)), s [i].transform.position);
		Assert.Equal (90, s [3].transform.eulerAngles.y, 2);
		// Each quad is its own; the bus's lies along the bus.
		Near (V (-2, 0, -1), s [3].GetComponent<MeshFilter> ().mesh.vertices [0]);
		Near (Vector3.zero, s [1].GetComponent<MeshFilter> ().mesh.vertices [0]);
	}

	[Fact]
	public void SpritesCycleFromTheFirst ()
	{	GameObject go = Off ();
		SpriteAnimate a = go.AddComponent<SpriteAnimate> ();
		Texture[] t = { new Texture (), new Texture (), new Texture () };
		a.Sprites = t;
		a.material = new Material (null);
		// At 0.26 seconds a frame, twenty steps give one change.
		a.UpdateRate = 0.26f;
		go.SetActive (true);
		Engine.Step (20);
		Assert.Same (t [1], a.material.mainTexture);
		go.SetActive (false);
		// Re-enabling restarts the cycle from the first sprite and its timer.
		go.SetActive (true);
		Assert.Same (t [0], a.material.mainTexture);
		Engine.Step (20); // one change
		Assert.Same (t [1], a.material.mainTexture);
		Engine.Step (30); // two more, wrapping
		Assert.Same (t [0], a.material.mainTexture);
	}

	[Fact]
	public void CameratrackFacesTargetElseCamera ()
	{	cameratrack track = Add<cameratrack> ();
		track.target = new GameObject ().transform;
		track.target.position = V (10, 0, 0);
		Engine.Step ();
		Near (Vector3.right, track.transform.forward);
		// With no target the component faces the current camera.
		track.target = null;
		Camera cam = Add<Camera> ();
		cam.transform.position = V (0, 0, -5);
		CameraManager.SetCurrent (cam);
		Engine.Step ();
		Near (Vector3.back, track.transform.forward);
		// Once that camera is gone, the last facing is kept and no error is logged.
		GameObject.DestroyImmediate (cam.gameObject);
		track.transform.position = V (0, 0, -10);
		Assert.DoesNotContain ("Error", Log (() => Engine.Step ()));
		Near (Vector3.back, track.transform.forward);
	}

	[Fact]
	public void ChangecameraOnLeftControl ()
	{	changecamera change = Add<changecamera> ();
		Transform view = change.CameraView = new GameObject ().transform;
		Engine.Step ();
		// The stock view sits at z −3.25.
		Near (V (0, .1f, -3.25f), view.localPosition);
		// Holding left control moves the view forward to z 12; releasing it moves it back.
		Input.SetKey (KeyCode.LeftControl, true);
		Engine.Step (2);
		Near (V (0, .1f, 12), view.localPosition);
		Input.SetKey (KeyCode.LeftControl, false);
		Engine.Step ();
		Near (V (0, .1f, -3.25f), view.localPosition);
	}

	[Fact]
	public void SwapcameraReversesWhileHeld ()
	{	swapcamera.sc.Clear ();
		GameObject car = Off ();
		swapcamera swap = car.AddComponent<swapcamera> ();
		Camera normal = swap.normal = Add<Camera> (), reversed = swap.reversed = Add<Camera> ();
		car.SetActive (true);
		GraphicRaycaster canvas = Add<GraphicRaycaster> ();
		Image button = Add<Image> ("", canvas);
		button.gameObject.AddComponent<swapcameraHelper> ();
		button.screenRect = new Rect (0, 0, 100, 100);
		// After each step exactly one of the two cameras is enabled, and it is the one
		// CameraManager reports as current.
		Action<bool> expect = back =>
		{	Engine.Step ();
			Assert.True (normal.enabled != back && reversed.enabled == back);
			Assert.Same (back ? reversed.transform : normal.transform, CameraManager.TransformCurrent);
		};
		expect (false);
		Input.SetKey (KeyCode.LeftShift, true);
		expect (true);
		Input.SetKey (KeyCode.LeftShift, false);
		// Joystick button 3 reverses only while a controller name is reported.
		Input.SetKey (KeyCode.JoystickButton3, true);
		expect (false); // no controller plugged in
		Input.SetJoystickNames ("Pad");
		expect (true);
		Input.SetKey (KeyCode.JoystickButton3, false);
		Input.SetKey (KeyCode.JoystickButton4, true);
		expect (true);
		Input.SetKey (KeyCode.JoystickButton4, false);
		// A touch inside the button's rect reverses the view; one outside does not.
		Input.SetTouches (new Vector2 (50, 50));
		expect (true);
		Input.SetTouches (new Vector2 (1800, 1000));
		expect (false);
		// A full-screen image added later lies over the button and takes the touch.
		Add<Image> ("", canvas).screenRect = new Rect (0, 0, 1920, 1080); // an overlay on top
		Input.SetTouches (new Vector2 (50, 50));
		expect (false);
	}

	[Fact]
	public void BridgeHueOnMaterialsAndLights ()
	{	BridgeColorer colorer = Add<BridgeColorer> ();
		colorer.materials = new[] { new Material (null) };
		Light light = Add<Light> ("", Add<BridgeLights> ());
		// Hue 0.25 at full saturation and value is RGB (0.5, 1, 0), on both the material and the
		// light.
		Engine.Step (151); // hue 0.25 at 2.5 s
		foreach (Color c in new[] { colorer.materials [0].GetColor ("_Color"), light.color })
			Near (V (0.5f, 1, 0), V (c.r, c.g, c.b));
	}
}
