// Stands in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// A destroyed object tests false and equals null, as in the engine.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{	bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals (a, b) : aLive == bLive;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		/// <summary>
		/// A GameObject (or a component's GameObject) is copied with its children and components into
		/// the scene, and wakes at once; any other object is copied as it is.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{	if (original is GameObject go)
				return (T)(Object)Engine.Copy (go, out _);
			if (original is Component c)
			{	Engine.Copy (c.gameObject, out var map);
				return (T)map [c];
			}
			return (T)original.MemberwiseClone ();
		}
		/// <summary>
		/// Destroys at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{	if (obj)
				Engine.pendingDestroy.Add (obj);
		}
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		/// <summary>
		/// This stub keeps the whole root when given a child object, where Unity only accepts root
		/// objects and ignores a child with a warning.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{	GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T> () where T : Object
		{	foreach (GameObject go in Engine.objects.ToArray ())
				if (go.inScene && go.activeInHierarchy && go.GetComponent<T> () is T t)
					return t;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string can be stored here, while Unity throws when a tag that is not defined in the
		/// project is assigned; the finders below match such tags too.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		[NonSerialized] internal bool active = true, isPrefab, keep;
		[NonSerialized] internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{	this.name = name;
			transform = new Transform ();
			transform.Attach (this);
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{ get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Prefabs, and everything under them, are out of the scene: no messages, no Find.
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

		public void SetActive (bool value)
		{	if (active == value)
				return;
			active = value;
			Engine.RefreshTree (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{	foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null)
					AddComponent (r.type);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.Attach (this);
			components.Add (c);
			if (c is Behaviour b)
				Engine.Refresh (b);
			return c;
		}

		public Component GetComponent (Type type)
		{	foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType (c))
					return c;
			return null;
		}
		public T GetComponent<T> ()
		{	foreach (Component c in components)
				if (!c.destroyed && c is T t)
					return t;
			return default (T);
		}
		public T GetComponentInChildren<T> (bool includeInactive = false)
		{	foreach (GameObject go in Hierarchy (includeInactive))
				if (go.GetComponent<T> () is T t)
					return t;
			return default (T);
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{	List<T> list = new List<T> ();
			foreach (GameObject go in Hierarchy (includeInactive))
				foreach (Component c in go.components)
					if (!c.destroyed && c is T t)
						list.Add (t);
			return list.ToArray ();
		}
		/// <summary>
		/// This stub climbs through inactive ancestors and returns their components, where Unity's
		/// default search returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T> ()
		{	for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T> () is T found)
					return found;
			return default (T);
		}

		/// <summary>
		/// Calls the named method on every component of this object and its active children that has it.
		/// </summary>
		public void BroadcastMessage (string methodName)
		{	foreach (GameObject go in Hierarchy (false))
				foreach (Component c in go.components.ToArray ())
					Engine.Send (c, methodName);
		}

		/// <summary>
		/// This object and its children, depth first; inactive ones only when asked for.
		/// </summary>
		internal IEnumerable<GameObject> Hierarchy (bool includeInactive)
		{	if (!includeInactive && !activeInHierarchy)
				yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray ())
				foreach (GameObject go in child.gameObject.Hierarchy (includeInactive))
					yield return go;
		}

		/// <summary>
		/// The name must match whole, whereas Unity treats a name containing '/' as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find (string name)
		{	foreach (GameObject go in Engine.objects)
				if (go.name == name && go.inScene && go.activeInHierarchy)
					return go;
			return null;
		}
		public static GameObject FindWithTag (string tag)
		{	GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all [0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{	return Engine.objects.FindAll (go => go.tag == tag && go.inScene && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		internal void Attach (GameObject go) { m_GameObject = go; }

		public T GetComponent<T> () { return m_GameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return m_GameObject.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		// awoken: Awake was sent; live: OnEnable was sent and OnDisable not since; started: Start was sent.
		[NonSerialized] internal bool awoken, live, started;

		public bool enabled
		{	get { return m_Enabled; }
			set
			{	if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.Refresh (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{ Engine.invokes.Add (new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == this); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}

	public sealed class WaitForEndOfFrame { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	[AttributeUsage (AttributeTargets.Field | AttributeTargets.Enum)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}
