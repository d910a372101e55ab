/*
 * Renders the six cube directions into six separate render textures with one disabled camera. Each
 * Update renders FacesPerFrame faces, resuming where the previous frame stopped. Render aims the
 * camera along an axis, sets the matching target texture, renders, and records the next face in
 * currentFace.
 */
using UnityEngine;

/* Rendering 
 * X Positive
 * X Negative
 * Y Positive
 * Y Negative
 * Z Positive
 * Z Negative
 */

public class RealtimeReflections : MonoBehaviour {
    public Cubemap cubemap;
    public RenderTexture XPositive, XNegative;
    public RenderTexture YPositive, YNegative;
    public RenderTexture ZPositive, ZNegative;
    public int FacesPerFrame;
    public float FarClipPlane;
    public float NearClipPlane;
    public LayerMask CullingMask;
    private Transform RenderObj;
    private Camera renderCam;
    private int currentFace;

	// Use this for initialization
	void Start ()
	{
        RenderObj = new GameObject().transform;
        RenderObj.position = transform.position;
        RenderObj.parent = transform;

        renderCam = RenderObj.gameObject.AddComponent<Camera>();
        renderCam.enabled = false;
        renderCam.renderingPath = RenderingPath.Forward;
        renderCam.cullingMask = CullingMask.value;
        renderCam.farClipPlane = FarClipPlane;
        renderCam.nearClipPlane = NearClipPlane;
        renderCam.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
        // A snapshot is taken because Render overwrites currentFace. For example, currentFace 4
        // and FacesPerFrame 3 render faces 4, 5 and 0, leaving currentFace at 1. A sum above 11
        // still exceeds 5 after wrapping and reaches the error branch.
        int face = currentFace;
        for (int i = 0; i < FacesPerFrame; i++)
        {
            int thisFace = face + i;
            if (thisFace > 5)
                thisFace -= 6;
            Render(thisFace);
        }
	}

    /// <summary>
    /// Face 0 to 5 follows the order listed at the top: +X, -X, +Y, -Y, +Z, -Z.
    /// </summary>
    void Render(int Face)
    {
        if (Face == 0) //Positive X
        {
            RenderObj.forward = Vector3.right;
            renderCam.targetTexture = XPositive;
            renderCam.Render();
            currentFace = 1;
        }
        else if (Face == 1) //Negative X
        {
            RenderObj.forward = Vector3.left;
            renderCam.targetTexture = XNegative;
            renderCam.Render();
            currentFace = 2;
        }
        else if (Face == 2) //Positive Y
        {
            RenderObj.forward = Vector3.up;
            renderCam.targetTexture = YPositive;
            renderCam.Render();
            currentFace = 3;
        }
        else if (Face == 3) //Negtive Y
        {
            RenderObj.forward = Vector3.down;
            renderCam.targetTexture = YNegative;
            renderCam.Render();
            currentFace = 4;
        }
        else if (Face == 4) //Positive Z
        {
            RenderObj.forward = Vector3.forward;
            renderCam.targetTexture = ZPositive;
            renderCam.Render();
            currentFace = 5;
        }
        else if (Face == 5) //Negative Z
        {
            RenderObj.forward = Vector3.back;
            renderCam.targetTexture = ZNegative;
            renderCam.Render();
            currentFace = 0;
        }
        else
        {
            Debug.LogError("Face index is out of range!");
        }
    }
}
