using UnityEngine;

/// <summary>
/// A cop car's chase brain. It sits disabled until a chase starts.
/// </summary>
public class ChaseAI : MonoBehaviour {

	[SerializeField] CarPhysics target;
	/// <summary>
	/// The car being chased. Left empty, it is the player's car, so it is known even before the
	/// chase starts.
	/// </summary>
	public CarPhysics Target { get { return target ? target : CarPhysics.Player; } set { target = value; } }
	public int CopLevel;
	public int Aggressiveness;
	/// <summary>
	/// Distance to the target, kept each fixed step.
	/// </summary>
	public float distanceToTarget;

	void FixedUpdate () {
		distanceToTarget = Vector3.Distance(transform.position, Target.transform.position);
	}
}
