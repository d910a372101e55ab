// Stands in for the engine's player loop: the scene, the frame (its messages, coroutines, invokes and destroys), Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine does around the scripts. The code that builds a scene (the start, the tests) uses
	/// Prefab, Step and Reset; the rest is the engine's own.
	/// </summary>
	public static class Engine
	{
		public static float frameTime = 1 / 60f;
		// The game time of the next fixed step; inFixed while FixedUpdate runs.
		internal static float fixedTime;
		internal static bool inFixed;

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> pendingDestroy = new List<Object> ();
		internal static List<Coroutine> waitingFrame = new List<Coroutine> (), waitingEnd = new List<Coroutine> ();
		internal static List<Invoke> invokes = new List<Invoke> ();
		internal static string sceneName = "";
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		/// <summary>
		/// A GameObject kept out of the scene, as a prefab asset is: it and whatever is put under it get
		/// no messages and no Find finds them; Instantiate gives a live copy in the scene.
		/// </summary>
		public static GameObject Prefab (string name)
		{	GameObject go = new GameObject (name);
			go.isPrefab = true;
			return go;
		}

		/// <summary>
		/// Runs frames: pending Starts (none for a component already bound for destruction), FixedUpdate
		/// with trigger entries once for each whole fixed step of game time passed, Update, coroutines
		/// after yield null, due invokes, LateUpdate, coroutines at end of frame, end-of-frame destroys;
		/// then the clock moves by frameTime.
		/// </summary>
		public static void Step (int frames = 1)
		{	for (int f = 0; f < frames; f++)
			{	foreach (Behaviour b in Live ())
					if (b.live && !b.started && !pendingDestroy.Contains (b) && !pendingDestroy.Contains (b.gameObject))
					{	b.started = true;
						Send (b, "Start");
					}
				// A little slack keeps float sums from dropping a step: at 1/60 s a frame, 50 steps a second.
				for (inFixed = true; Time.timeScale > 0 && fixedTime <= Time.time + 1e-4f; fixedTime += Time.fixedDeltaTime)
				{	Message ("FixedUpdate");
					Physics.StepTriggers ();
				}
				inFixed = false;
				Message ("Update");
				List<Coroutine> due = waitingFrame.FindAll (c => c.frame < Time.frameCount);
				waitingFrame.RemoveAll (due.Contains);
				due.ForEach (Resume);
				foreach (Invoke i in invokes.ToArray ())
					for (int n = 0; Time.time >= i.next && n < 100 && i.owner && i.owner.gameObject.activeInHierarchy; n++)
					{	i.next += Mathf.Max (i.rate, 1e-4f);
						Send (i.owner, i.method);
					}
				Message ("LateUpdate");
				List<Coroutine> ends = waitingEnd;
				waitingEnd = new List<Coroutine> ();
				ends.ForEach (Resume);
				List<Object> doomed = pendingDestroy;
				pendingDestroy = new List<Object> ();
				doomed.ForEach (DestroyNow);

				Time.unscaledTime += frameTime;
				Time.realtimeSinceStartup += frameTime;
				Time.time += frameTime * Time.timeScale;
				Time.frameCount++;
			}
		}

		/// <summary>
		/// An empty scene, clock, input and PlayerPrefs: everything, kept objects and prefabs too, is
		/// destroyed as a quit would.
		/// </summary>
		public static void Reset ()
		{	foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null)
					DestroyNow (go);
			pendingDestroy.Clear ();
			waitingFrame.Clear ();
			waitingEnd.Clear ();
			invokes.Clear ();
			Physics.touching.Clear ();
			sceneName = "";
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = fixedTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.DeleteAll ();
			Input.Reset ();
		}

		static List<Behaviour> Live ()
		{	List<Behaviour> list = new List<Behaviour> ();
			foreach (GameObject go in objects.ToArray ())
				foreach (Component c in go.components)
					if (c is Behaviour b && b.live)
						list.Add (b);
			return list;
		}

		static void Message (string method)
		{	foreach (Behaviour b in Live ())
				if (b.live && b.started)
					Send (b, method);
		}

		/// <summary>
		/// Calls the named method, private or public, when the component has one; an exception out of it
		/// is printed as an error and the frame goes on.
		/// </summary>
		internal static void Send (Component c, string method, params object[] args)
		{	MethodInfo m = Method (c.GetType (), method, args.Length);
			if (m == null)
				return;
			try
			{	object result = m.Invoke (c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine (mb, routine);
			}
			catch (TargetInvocationException e)
			{	Debug.LogError (e.InnerException);
			}
		}

		static MethodInfo Method (Type type, string name, int argCount)
		{	if (methods.TryGetValue ((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length == argCount)
						found = m;
			return methods [(type, name)] = found;
		}

		/// <summary>
		/// Sends Awake on first activation, then OnEnable or OnDisable as the component's state changes.
		/// </summary>
		internal static void Refresh (Behaviour b)
		{	GameObject go = b.gameObject;
			if (!b.destroyed && !b.awoken && go.inScene && go.activeInHierarchy)
			{	b.awoken = true;
				Send (b, "Awake");
			}
			bool should = !b.destroyed && b.awoken && b.enabled && go.inScene && go.activeInHierarchy;
			if (should && !b.live)
			{	b.live = true;
				Send (b, "OnEnable");
			}
			else if (!should && b.live)
			{	b.live = false;
				Send (b, "OnDisable");
			}
		}

		internal static void RefreshTree (GameObject root)
		{	foreach (GameObject go in root.Hierarchy (true))
				foreach (Component c in go.components.ToArray ())
					if (c is Behaviour b)
						Refresh (b);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{	Coroutine c = new Coroutine { owner = owner, routine = routine };
			Resume (c);
			return c;
		}

		static void Resume (Coroutine c)
		{	if (!c.owner || !c.owner.gameObject.activeInHierarchy)
				return;
			try
			{	if (!c.routine.MoveNext ())
					return;
			}
			catch (Exception e)
			{	Debug.LogError (e);
				return;
			}
			if (c.routine.Current is WaitForEndOfFrame)
				waitingEnd.Add (c);
			else
			{	c.frame = Time.frameCount;
				waitingFrame.Add (c);
			}
		}

		/// <summary>
		/// Destroys now: OnDisable and OnDestroy where they are due, then children.
		/// </summary>
		internal static void DestroyNow (Object o)
		{	if (!o)
				return;
			if (o is GameObject go)
			{	foreach (Component c in go.components.ToArray ())
					Kill (c);
				foreach (Transform child in go.transform.children.ToArray ())
					DestroyNow (child.gameObject);
				go.destroyed = true;
				go.transform.Detach ();
				objects.Remove (go);
			}
			else if (o is Component c)
			{	Kill (c);
				c.gameObject.components.Remove (c);
			}
			else
				o.destroyed = true;
		}

		static void Kill (Component c)
		{	if (c is Behaviour b)
			{	if (b.live)
				{	b.live = false;
					Send (b, "OnDisable");
				}
				if (b.awoken)
					Send (b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>
		/// Copies a GameObject with its children and components into the scene: fields that point into the
		/// copied hierarchy point at the copies. It wakes once the whole copy stands.
		/// </summary>
		internal static GameObject Copy (GameObject original, out Dictionary<Object, Object> map)
		{	map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, null, map);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields (from, (Component)pair.Value, map);
			copy.isPrefab = false;
			RefreshTree (copy);
			return copy;
		}

		static GameObject CopyTree (GameObject from, Transform parent, Dictionary<Object, Object> map)
		{	GameObject to = new GameObject (from.name) { tag = from.tag, layer = from.layer, active = from.active };
			if (parent == null)
				to.isPrefab = true;
			else
				to.transform.Attach (parent);
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			map [from] = to;
			map [from.transform] = to.transform;
			foreach (Component c in from.components)
				if (!(c is Transform) && !c.destroyed)
				{	Component k = (Component)Activator.CreateInstance (c.GetType (), true);
					k.Attach (to);
					to.components.Add (k);
					map [c] = k;
				}
			foreach (Transform child in from.transform.children)
				CopyTree (child.gameObject, to.transform, map);
			return to;
		}

		// The engine's own types keep all their state; a script keeps its public and [SerializeField] fields.
		static void CopyFields (object from, object to, Dictionary<Object, Object> map)
		{	for (Type t = from.GetType (); t != typeof (Component) && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined (typeof (SerializeField)) || t.Assembly == typeof (Engine).Assembly))
						f.SetValue (to, CopyValue (f.GetValue (from), map));
		}

		static object CopyValue (object value, Dictionary<Object, Object> map)
		{	switch (value)
			{
			case null:
				return null;
			case Object o:
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			case Array a:
				Array array = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					array.SetValue (CopyValue (a.GetValue (i), map), i);
				return array;
			case IList l when value.GetType ().IsGenericType:
				IList list = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in l)
					list.Add (CopyValue (item, map));
				return list;
			}
			Type type = value.GetType ();
			if (type.IsClass && type.IsSerializable && type.Assembly != typeof (object).Assembly)
			{	object copy = Activator.CreateInstance (type, true);
				CopyFields (value, copy, map);
				return copy;
			}
			return value;
		}

		internal static void LoadScene (string name)
		{	foreach (GameObject go in SceneManagement.SceneManager.GetActiveScene ().GetRootGameObjects ())
				DestroyNow (go);
			sceneName = name;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		// Inside FixedUpdate, the fixed step.
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.frameTime * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get { return Engine.frameTime; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return Engine.sceneName; } }
		/// <summary>
		/// The scene's roots; objects kept by DontDestroyOnLoad are not the scene's.
		/// </summary>
		public GameObject[] GetRootGameObjects ()
		{ return Engine.objects.FindAll (go => go.transform.parent == null && go.inScene && !go.keep).ToArray (); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene () { return new Scene (); }
		/// <summary>
		/// Destroys everything in the scene not kept by DontDestroyOnLoad; the new scene's objects are the
		/// loader's to build.
		/// </summary>
		public static void LoadScene (string sceneName) { Engine.LoadScene (sceneName); }
	}
}
