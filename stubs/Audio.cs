// Stands in for UnityEngine's audio types: clips, sources, the listener and the mixer. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool ignoreListenerPause;
		float m_Volume = 1;
		bool m_Playing;

		// Kept within 0..1, as the engine does.
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		// Playing from Play with a clip until Stop: with no sound card, a clip never ends by itself.
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = clip != null; }
		public void Stop() { m_Playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public AudioVelocityUpdateMode velocityUpdateMode;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		// False when the parameter was never set.
		public bool GetFloat(string name, out float value)
		{
			return values.TryGetValue(name, out value);
		}
	}
}
