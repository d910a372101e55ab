/*
 * Creates a helper child at the rigidbody's centre of mass, or else at the centre of all child
 * renderer bounds. It then attaches a blob shadow and an occlusion shadow to that helper, with the
 * occlusion shadow's vertices set from this transform.
 */
using UnityEngine;

public class SpawnShadow : MonoBehaviour {
    void Start()
    {
        Transform helper = new GameObject().transform;
        helper.parent = transform;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb)
        {
            helper.localPosition = rb.centerOfMass;
        }
        else
        {
            MeshRenderer[] m = GetComponentsInChildren<MeshRenderer>();

            // Starts from the first renderer, so at least one MeshRenderer must exist.
            Bounds b = m[0].bounds;
            for (int i = 0; i < m.Length; i++)
            {
                b.Encapsulate(m[i].bounds);
            }
            helper.position = b.center;
        }
        helper.localRotation = Quaternion.identity;

        Instantiate(GraphicsManager.instance.BlobShadowNoScale).GetComponent<BlobShadow>().SetTarget(helper);
        OcclusionShadow occ = Instantiate(GraphicsManager.instance.OcclusionShadow).GetComponent<OcclusionShadow>();
        occ.target = helper;
        occ.SetVerts(transform);
    }
}
