using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GameObject look-ups that also see inactive objects.
/// </summary>
public static class GameObjectExtension {

	/// <summary>
	/// Like GameObject.Find, but inactive objects are found too. Searches the active scene's roots
	/// and their children in order; null when no object has the name.
	/// </summary>
	public static GameObject Find (string name) {
		GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
		for (int i = 0; i < roots.Length; i++)
		{
			Transform found = FindIn(roots[i].transform, name);
			if (found != null)
				return found.gameObject;
		}
		return null;
	}

	// Checks t, then each child's branch in turn.
	static Transform FindIn (Transform t, string name) {
		if (t.name == name)
			return t;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform found = FindIn(t.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}
}
