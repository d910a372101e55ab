using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Turns the mixer's tunnel echo on while something on LayersToMask lies overhead.
/// </summary>
public class TunnelEcho : MonoBehaviour {

	/// <summary>
	/// True while there is a roof within 100 units above the listener.
	/// </summary>
	public static bool isInTunnel;
	public LayerMask LayersToMask;
	public AudioMixer mixer;

	void Update () {
		isInTunnel = Physics.Raycast(transform.position, Vector3.up, 100, LayersToMask.value);
		// 0 dB in a tunnel, -80 dB (silent) outside.
		mixer.SetFloat("Tunnel Echo", isInTunnel ? 0f : -80f);
	}
}
