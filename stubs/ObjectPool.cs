// Stands in for the outside ObjectPool script: a small working pool of deactivated objects kept by name.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;
	public GameObject[] objectPrefabs;
	[System.NonSerialized] Dictionary<string, List<GameObject>> pooled;

	void Awake()
	{
		instance = this;
	}

	public void PoolObject(GameObject obj)
	{
		if (pooled == null)
			pooled = new Dictionary<string, List<GameObject>>();
		obj.SetActive(false);
		if (!pooled.TryGetValue(obj.name, out List<GameObject> list))
			pooled[obj.name] = list = new List<GameObject>();
		if (!list.Contains(obj))
			list.Add(obj);
	}

	// A kept object of that name, activated; else (unless onlyPooled) a new copy of the prefab of that name; else null.
	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		if (pooled != null && pooled.TryGetValue(objectType, out List<GameObject> list))
		{
			while (list.Count > 0)
			{
				GameObject obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				if (obj != null)
				{
					obj.SetActive(true);
					return obj;
				}
			}
		}
		if (onlyPooled || objectPrefabs == null)
			return null;
		foreach (GameObject prefab in objectPrefabs)
		{
			if (prefab != null && prefab.name == objectType)
			{
				GameObject copy = Instantiate(prefab);
				copy.name = prefab.name;
				return copy;
			}
		}
		return null;
	}
}
