/*
 * Refreshes a shared static cube render texture from this object's position. Start renders all
 * faces once. Each LateUpdate renders FacesPerFrame more faces in rotation, so with 1 per frame
 * the whole cube refreshes every six frames. The static Enabled flag and CubeMap gate all
 * rendering.
 */
using UnityEngine;

public class RealtimeReflection : MonoBehaviour
{
    public static RenderTexture CubeMap;
    private Transform RenderObj;
    private Camera renderCam;
    public const int CullingMask = 0x20000001;
    public const float FarClipPlane = 200.0f;
    public const float NearClipPlane = 0.25f;
    private int renderTimes;
    public static int FacesPerFrame = 1;
    public static bool Enabled = true;

    void Start()
    {
        RenderObj = new GameObject().transform;
        RenderObj.position = transform.position;
        RenderObj.parent = transform;

        renderCam = RenderObj.gameObject.AddComponent<Camera>();
        renderCam.enabled = false;
        renderCam.renderingPath = RenderingPath.Forward;
        renderCam.cullingMask = CullingMask;
        renderCam.farClipPlane = 40000; //Increased because of Distance Shadows
        renderCam.nearClipPlane = NearClipPlane;
        // Layer 0 is culled at 200 units. The other entries are 0, which means they use the
        // camera's far clip plane.
        float[] cullDistances = new float[32];
        cullDistances[0] = FarClipPlane;
        renderCam.layerCullDistances = cullDistances;

        if (CubeMap) //Don't render if no cubemap given, otherwise it'll cause a leak
            renderCam.RenderToCubemap(CubeMap);
    }

    void LateUpdate()
    {
        if (Enabled && CubeMap) //Don't render if no cubemap given, otherwise it'll cause a leak
            Reflect();
    }

    void Reflect()
    {
        // Identity rotation keeps the cube faces aligned with the world axes.
        RenderObj.rotation = Quaternion.identity;

        for (int i = 0; i < FacesPerFrame; i++) {
            // Each bit of the mask selects one face. For example, renderTimes 7 gives 7 % 6 = 1
            // and mask 2, the second face.
            renderCam.RenderToCubemap(CubeMap, 1 << (renderTimes % 6));
            renderTimes++;
        }
    }
}
