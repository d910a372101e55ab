using UnityEngine;

public class RaceProgression : MonoBehaviour {

	static RaceProgression instance;

	/// <summary>
	/// One marker per stage, indexed by progress.
	/// </summary>
	public GameObject[] Events;

	/// <summary>
	/// The next race's marker, or null when none shows.
	/// </summary>
	public static Transform CurrentEvent;

	public static int GetProgress () {
		return PlayerPrefs.GetInt ("Progress", 0);
	}

	/// <summary>
	/// Ten events a tier. Example: progress 26 gives tier 3.
	/// </summary>
	public static int GetTier () {
		return GetProgress () / 10 + 1;
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		UpdateEventEnabled ();
	}

	/// <summary>
	/// Shows only the current stage's marker, and none while a chase challenge is pending.
	/// </summary>
	public static void UpdateEventEnabled () {
		if (!instance)
			return;
		int progress = GetProgress ();
		bool chase = ArrayPrefs.GetBool ("ChaseChallenge", false);
		CurrentEvent = null;
		for (int i = 0; i < instance.Events.Length; i++) {
			bool current = i == progress && !chase;
			instance.Events [i].SetActive (current);
			if (current)
				CurrentEvent = instance.Events [i].transform;
		}
	}
}
