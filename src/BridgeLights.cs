using UnityEngine;

public class BridgeLights : MonoBehaviour {
    Light[] lights;
	// Use this for initialization
	void Start () {
	    lights = GetComponentsInChildren<Light>();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
	    // Runs in LateUpdate, so it reads the colour after BridgeColorer's Update for this frame.
	    for (int i = 0; i < lights.Length; i++)
	    {
	        lights[i].color = BridgeColorer.color;
	    }
	}
}
