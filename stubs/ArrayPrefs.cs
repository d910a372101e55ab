// Stands in for the outside ArrayPrefs script: booleans kept as ints (1/0) in PlayerPrefs under the same key.
using UnityEngine;

public static class ArrayPrefs
{
	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
