/*
 * Moves the particle system to a position under the given parent and emits 20 particles.
 * Components are cached in Start, so emit needs Start to have run.
 */
using UnityEngine;

public class Sparks : MonoBehaviour {
    ParticleSystem particleSystem;
    Transform m_transform;

	// Use this for initialization
	void Start ()
	{
        particleSystem = GetComponent<ParticleSystem>();
	    m_transform = transform;
	}

    public void emit(Vector3 position, Transform Parent)
    {
        m_transform.position = position;
        m_transform.parent = Parent;
        particleSystem.Emit(20);
    }
}
