/*
 * Renders the target from 5 units back along the light direction into a 128x128 texture, using a
 * shadow-caster replacement shader. That texture is fed as _ShadowTex to the Projector's multiply
 * material. The camera is disabled and rendered manually each LateUpdate, after it has been moved.
 * OnDestroy frees the texture and material.
 */
using UnityEngine;

public class ProjectorShadows : MonoBehaviour
{
    Material ShadowMat;
    Transform t;
    Camera cam;
    RenderTexture rt;
    public Transform target;
    Transform light;
    Projector projector;

    void Start()
    {
        t = transform;
        cam = GetComponent<Camera>();
        cam.enabled = false;
        rt = new RenderTexture(128, 128, 0);
        cam.targetTexture = rt;
        ShadowMat = new Material(Shader.Find("Projector/Multiply"));
        cam.SetReplacementShader(Shader.Find("Hidden/ShadowCaster"), string.Empty);
        ShadowMat.SetTexture("_ShadowTex", rt);
        light = GameObjectExtension.Find("Directional Light").transform;

        projector = GetComponent<Projector>();
        projector.material = ShadowMat;
    }

    void LateUpdate()
    {
        t.position = target.position + light.forward*-5;
        t.forward = light.forward;
        cam.Render();
    }

    void OnDestroy()
    {
        DestroyImmediate(rt);
        DestroyImmediate(ShadowMat);
    }

}
