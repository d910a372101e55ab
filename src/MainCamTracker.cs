/*
 * Keeps a separately created audio listener, with a tunnel echo, on whatever camera CameraManager
 * reports as current, and sets the mixer's Gameplay Pitch from camera changes.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MainCamTracker : MonoBehaviour {
	
	Transform m_transform;
	public LayerMask echoMask;
	public AudioMixer audioMixer;
	Transform t;
	Transform lastT;
	Vector3 lastPosition;
	
	void Awake()
	{
		m_transform = new GameObject().transform;
		AudioListener listener = m_transform.gameObject.AddComponent<AudioListener>();
		listener.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		TunnelEcho echo = m_transform.gameObject.AddComponent<TunnelEcho>();
		echo.LayersToMask = echoMask;
		echo.mixer = audioMixer;
	}

	void LateUpdate () {
		PositionUpdate();
	}
	void OnEnable()
	{
		PositionUpdate();
	}
	void PositionUpdate()
	{
		t = CameraManager.TransformCurrent;
		// Pitch drops to 0 on a switch between two cameras and returns to 1 once the same camera
		// is seen twice in a row.
		if(lastT != t)
		{
			if(t != null && lastT != null)
			{
				audioMixer.SetFloat("Gameplay Pitch",0);
			}
		}
		else{audioMixer.SetFloat("Gameplay Pitch",1);}
		lastT = t;
		if(!t) {return;}
		// Squared distance over squared frame time is compared with 300 squared, so movement above
		// 300 units per second also drops pitch to 0.
		if((t.position - lastPosition).sqrMagnitude / Mathf.Pow(Time.deltaTime,2) > 300*300)
		{
			audioMixer.SetFloat("Gameplay Pitch",0);
		}
		lastPosition = t.position;
		m_transform.forward = t.forward;
		m_transform.position = t.position;
	}
}
