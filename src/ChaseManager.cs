using UnityEngine;

/// <summary>
/// Holds the state of police chases.
/// </summary>
public class ChaseManager : MonoBehaviour {

	/// <summary>
	/// True while the police are after the player.
	/// </summary>
	public static bool isPlayerWanted;
}
