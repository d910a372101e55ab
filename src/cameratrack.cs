using UnityEngine;

public class cameratrack : MonoBehaviour {

    public Transform target;

	
	// Update is called once per frame
	void Update () {
        // With no target set, it faces the camera CameraManager reports as current.
        if(target != null)
            this.transform.LookAt(target);
        else
        this.transform.LookAt(CameraManager.TransformCurrent);

	
	}
}
