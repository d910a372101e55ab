/*
 * Makes a custom shadow for the target. Each frame it renders a disabled camera into a 256x256
 * texture and shows that texture on a runtime quad laid onto the ground. The camera sits 3 units
 * back along the light direction. Inside a tunnel it instead follows a pivot whose angles depend
 * on the target's position. After rendering, the four corner rays of the orthographic view are
 * cast onto the ground plane hit below, and the quad mesh is rebuilt there. OnDestroy releases
 * everything Start created.
 */
using UnityEngine;

public class CustomShadowTest : MonoBehaviour {
    Material ShadowMat;
    Transform t;
    Camera cam;
    RenderTexture rt;
    public Transform target;
    Transform light;
    Mesh mesh;
    MeshRenderer meshRenderer;

    Transform tunnelShadows, tunnelShadowPivot;

	// Use this for initialization
	void Start ()
	{
        t = transform;
	    cam = GetComponent<Camera>();
        // Disabled so it renders only through the explicit Render call in LateUpdate, after it has
        // been positioned.
        cam.enabled = false;
	    rt = new RenderTexture(256, 256, 0);
	    cam.targetTexture = rt;

	    ShadowMat = new Material(Shader.Find("Hidden/Shadow"));
        ShadowMat.mainTexture = rt;

        light = GameObjectExtension.Find("Directional Light").transform;

        mesh = new Mesh();
        GameObject display = new GameObject();
        display.AddComponent<MeshFilter>().mesh = mesh;
        meshRenderer = display.AddComponent<MeshRenderer>();
        meshRenderer.material = ShadowMat;

        tunnelShadows = new GameObject().transform;
        tunnelShadowPivot = new GameObject().transform;
        tunnelShadowPivot.parent = tunnelShadows;
        mesh.vertices = new[]{new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 0)};
        mesh.triangles = new[] { 0, 1, 2, 2, 1, 3 };
        mesh.uv = new[]{new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0)};
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
        if (TunnelEcho.isInTunnel)
        {
            // Pitch repeats every 30 units of z. For example, z = 45 gives 1.5, whose fraction 0.5
            // lerps 135..45 to 90 degrees. Yaw works the same way from x, over -45..45.
            float angle = target.position.z / 30f;
            float angleX = target.position.x / 30f;
            tunnelShadows.eulerAngles = new Vector3(Mathf.Lerp(135, 45, angle - Mathf.Floor(angle)), 0, 0);
            tunnelShadowPivot.localEulerAngles = new Vector3(0,
                Mathf.Lerp(-45, 45, angleX - Mathf.Floor(angleX)), 0);
            t.position = target.position + tunnelShadowPivot.forward*-3;
            t.forward = tunnelShadowPivot.forward;
        }
        else
        {
            t.position = target.position + light.forward*-3;
            t.forward = light.forward;
        }
	    cam.Render();
	    float orthoSize = cam.orthographicSize;
        mesh.Clear();
        RaycastHit hit;
        Vector3[] v = new Vector3[4];
        // With no ground hit within 100 units, the quad is hidden and its vertices stay at zero.
        if (Physics.Raycast(t.position, t.forward, out hit, 100, CarPhysics.Player.groundLayers.value))
        {
            meshRenderer.enabled = true;
            Plane p = new Plane();
            p.SetNormalAndPosition(hit.normal, hit.point);
            Ray r = new Ray();
            r.direction = t.forward;
            // Each corner origin is offset by orthoSize along up and right, the half-extent of the
            // view for the square target texture. A corner ray that misses the plane keeps
            // Vector3.zero.
            r.origin = t.position + (t.up + t.right) * orthoSize;
            float dist;
            if (p.Raycast(r, out dist))
                v[0] = r.GetPoint(dist);
            r.origin = t.position + (-t.up + t.right) * orthoSize;
            if (p.Raycast(r, out dist)) 
                v[1] = r.GetPoint(dist);
            r.origin = t.position + (t.up + -t.right) * orthoSize;
            if (p.Raycast(r, out dist)) 
                v[2] = r.GetPoint(dist);
            r.origin = t.position + (-t.up + -t.right) * orthoSize;
            if (p.Raycast(r, out dist)) 
                v[3] = r.GetPoint(dist);
        }
        else
        {
            meshRenderer.enabled = false;
        }
        // The vertex order matches the UVs: v[0] is the up-right corner with uv (1,1). The
        // triangles are set after the vertices because Clear emptied the mesh.
        mesh.vertices = v;
        mesh.uv = new[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0)};
        mesh.triangles = new[] {0, 1, 2, 2, 1, 3};
	}

    void OnDestroy()
    {
        // The texture, material, mesh and display object were created at runtime and are released
        // here.
        DestroyImmediate(rt);
        DestroyImmediate(ShadowMat);
        DestroyImmediate(mesh);
        if (meshRenderer)
            Destroy(meshRenderer.gameObject);
        if (tunnelShadows)
            Destroy(tunnelShadows.gameObject);
    }
}
