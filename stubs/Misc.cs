// Stands in for UnityEngine's Resources, PlayerPrefs, Debug, Application and Input (with Touch and KeyCode).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// An asset named path when a file Assets/Resources/<path>.<extension> exists under the working folder, else null.
		public static T Load<T>(string path) where T : Object
		{
			if (string.IsNullOrEmpty(path))
				return null;
			if (loaded.TryGetValue(path, out Object cached) && cached != null && cached is T)
				return (T)cached;
			string full = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Length == 0)
				return null;
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = path;
			loaded[path] = asset;
			return asset;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (ReferenceEquals(assetToUnload, null))
				return;
			foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(entry.Value, assetToUnload))
					loaded.Remove(entry.Key);
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		// No renderer: writes an empty file of that name into the working folder.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(Directory.GetCurrentDirectory(), filename), new byte[0]);
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { LeftControl, LeftShift, JoystickButton3, JoystickButton4 }

	// The input device: its state is set by the code building a scene, and by tests.
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Vector2[] touches = new Vector2[0];
		static string[] joystickNames = new string[0];

		public static float GetAxisRaw(string axisName)
		{
			axes.TryGetValue(axisName, out float v);
			return v;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		// True only in the frame (Time.frameCount) the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return downFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return new Touch { position = touches[index] }; }

		public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

		public static void SetAxis(string name, float value) { axes[name] = value; }

		// A press of a key not already held records the current frame as its down frame.
		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key))
				downFrame[key] = Time.frameCount;
			else if (!isHeld)
				held.Remove(key);
		}

		public static void SetTouches(params Vector2[] positions) { touches = (Vector2[])(positions ?? new Vector2[0]).Clone(); }

		public static void SetJoystickNames(params string[] names) { joystickNames = (string[])(names ?? new string[0]).Clone(); }

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			downFrame.Clear();
			touches = new Vector2[0];
			joystickNames = new string[0];
		}
	}
}
