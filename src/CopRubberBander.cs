/*
 * Each physics step resets MaxTorque from the car's starting torque toward the chased target's
 * torque, scaled by aggressiveness and cop level, then adds a bonus that grows with distance to
 * the target.
 */
using UnityEngine;

public class CopRubberBander : MonoBehaviour {

	float Force;
	CarPhysics CP;
	ChaseAI chaseAI;

	// Use this for initialization
	void Start () {
		CP = GetComponent<CarPhysics>();
		chaseAI = GetComponent<ChaseAI>();
		Force = CP.MaxTorque;
	}
	
	void FixedUpdate () {
		float tForce = Mathf.Max(Force,chaseAI.Target.MaxTorque);
		
		float lvlScale = 0f;

        if(chaseAI.CopLevel == 0)
        {
		lvlScale = chaseAI.Aggressiveness/18f;
		tForce = Mathf.Lerp(Mathf.Min(chaseAI.Target.MaxTorque-2,Force),tForce,lvlScale);
        }
        else
        {
		lvlScale = (chaseAI.Aggressiveness+3)/21f;
		tForce = Mathf.Lerp(Force,tForce,lvlScale);
        }

		// Lerp clamps its fraction, so the bonus peaks at 150 units; level 1 with aggressiveness 6
		// gives scale 9/21 and a peak near 3.86.
		float distanceForce = Mathf.Lerp(0,lvlScale * (chaseAI.CopLevel + 2) * 3, chaseAI.distanceToTarget/150f );
		
		CP.MaxTorque = tForce + distanceForce;
	}
}
