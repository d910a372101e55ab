using UnityEngine;

public class changecamera : MonoBehaviour {

    public Transform CameraView;
	
	void Start () {
	
	}
	
	void Update () {

        // While the key is held, the view sits 12 ahead; otherwise it sits 3.25 behind.
        if (Input.GetKey(KeyCode.LeftControl))
            CameraView.transform.localPosition = new Vector3(0, .1f, 12);
        else
        CameraView.transform.localPosition = new Vector3(0, .1f, -3.25f);
	
	}
}
