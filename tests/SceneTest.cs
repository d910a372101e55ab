using System;
using System.IO;
using UnityEngine;

// The engine's state is shared, so tests run one at a time.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, clock, input and PlayerPrefs.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest () { Engine.Reset (); }

	/// <summary>
	/// A new object (under parent, when given) with one component.
	/// </summary>
	protected static T Add<T> (string name = "Object", Component parent = null) where T : Component
	{	GameObject go = new GameObject (name);
		if (parent)
			go.transform.parent = parent.transform;
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// What the run printed (the engine's log).
	/// </summary>
	protected static string Log (Action run)
	{	TextWriter old = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try { run (); }
		finally { Console.SetOut (old); }
		return log.ToString ();
	}
}
