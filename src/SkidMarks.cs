/*
 * Builds one dynamic mesh of skid-mark quads from a ring buffer of mark sections. A caller adds a
 * section with AddSkidMark and passes back the number returned by its previous call, or -1 to
 * start a new strip. Each linked pair becomes one quad from the previous section's left and right
 * edge points to the current one's. LateUpdate rebuilds the whole mesh, but only on frames where
 * marks were added. Vertices are world positions, so the object is kept at the origin.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SkidMarks : MonoBehaviour
{
    private Mesh mesh;
    private int indexShift;

    public int updateRate = 3;
    public int maxMarks = 1024;
    public float markWidth = 0.275f;
    public float groundOffset = 0.02f;
    public float minDistance = 0.1f;
    private int numMarks;
    private int counter;
    public static bool Enabled = true;
    private markSection[] skidmarks;
    private bool updated;
    private MeshFilter m_MeshFilter;
    public int Counter { get { return counter; } }
    void Start()
    {
        if (transform.position != Vector3.zero)
            transform.position = Vector3.zero;
    }

    void Awake()
    {
        // The buffer size is fixed here from maxMarks. Every slot is allocated once and reused.
        skidmarks = new markSection[maxMarks];
        for (int i = 0; i < maxMarks; i++)
        {
            skidmarks[i] = new markSection();
        }
        m_MeshFilter = GetComponent<MeshFilter>();
        mesh = m_MeshFilter.mesh;
        if (mesh == null)
        {
            mesh = new Mesh();
            m_MeshFilter.mesh = mesh;
        }
        // Hints that the mesh is rewritten often.
        mesh.MarkDynamic();
    }

    /// <summary>
    /// Returns the running sequence number of the new section, not its slot. It returns -1 when
    /// disabled or when intensity is negative, and intensity above 1 is clamped to 1. The slot is
    /// numMarks % maxMarks, so once the buffer is full the oldest section is overwritten.
    /// </summary>
    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex, float width)
    {
        if (!Enabled)
            return -1;
        if (intensity > 1)
            intensity = 1;
        if (intensity < 0.0f)
            return -1;

        markSection curr = skidmarks[numMarks % maxMarks];

        curr.pos = pos + normal * groundOffset;
        curr.normal = normal;
        curr.intensity = intensity;
        curr.lastIndex = lastIndex;

        if (lastIndex != -1)
        {
            markSection last = skidmarks[lastIndex % maxMarks];
            Vector3 dir = curr.pos - last.pos;
            // The tangent is perpendicular to both the direction of travel and the normal. The
            // edges lie half the width to each side, so width 0.275 puts each edge 0.1375 from the
            // centre.
            Vector3 tangent = Vector3.Cross(dir, normal).normalized;
            curr.posl = curr.pos + tangent * width * 0.5f;
            curr.posr = curr.pos - tangent * width * 0.5f;
            curr.tangent = new Vector4(tangent.x, tangent.y, tangent.z, 1.0f);

            // A strip's first section had no direction when it was added, so its tangent and edge
            // points are set here.
            if (last.lastIndex == -1)
            {
                last.tangent = curr.tangent;
                last.posl = curr.pos + tangent * width * 0.5f;
                last.posr = curr.pos - tangent * width * 0.5f;
            }
        }

        ++numMarks;
        updated = true;

        return numMarks - 1;
    }

    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        return AddSkidMark(pos, normal, intensity, lastIndex, markWidth);
    }

    void LateUpdate()
    {
        if (!updated)
            return;
        updated = false;

        mesh.Clear();

        int quadsCount = 0;
        // A slot counts only if it links to a predecessor that has not been overwritten. For
        // example, with maxMarks 1024 and numMarks 1500, lastIndex must exceed 476. The second
        // pass uses the same test, so the arrays are filled exactly.
        for (int i = 0; i < numMarks && i < maxMarks; i++)
        {
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
                ++quadsCount;
        }

        Vector3[] vertices = new Vector3[quadsCount * 4];
        Vector3[] normals = new Vector3[quadsCount * 4];
        Vector4[] tangents = new Vector4[quadsCount * 4];
        Color[] colors = new Color[quadsCount * 4];
        Vector2[] uvs = new Vector2[quadsCount * 4];
        int[] triangles = new int[quadsCount * 6];

        quadsCount = 0;
        for (int i = 0; i < numMarks && i < maxMarks; i++)
        {
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
            {
                markSection curr = skidmarks[i];
                markSection last = skidmarks[curr.lastIndex % maxMarks];

                // Order per quad is previous left, previous right, current left, current right.
                vertices[quadsCount * 4 + 0] = last.posl;
                vertices[quadsCount * 4 + 1] = last.posr;
                vertices[quadsCount * 4 + 2] = curr.posl;
                vertices[quadsCount * 4 + 3] = curr.posr;

                normals[quadsCount * 4 + 0] = last.normal;
                normals[quadsCount * 4 + 1] = last.normal;
                normals[quadsCount * 4 + 2] = curr.normal;
                normals[quadsCount * 4 + 3] = curr.normal;

                tangents[quadsCount * 4 + 0] = last.tangent;
                tangents[quadsCount * 4 + 1] = last.tangent;
                tangents[quadsCount * 4 + 2] = curr.tangent;
                tangents[quadsCount * 4 + 3] = curr.tangent;

                // Black, with alpha carrying the intensity of each end.
                colors[quadsCount * 4 + 0] = new Color(0, 0, 0, last.intensity);
                colors[quadsCount * 4 + 1] = new Color(0, 0, 0, last.intensity);
                colors[quadsCount * 4 + 2] = new Color(0, 0, 0, curr.intensity);
                colors[quadsCount * 4 + 3] = new Color(0, 0, 0, curr.intensity);

                uvs[quadsCount * 4 + 0] = new Vector2(0, 0);
                uvs[quadsCount * 4 + 1] = new Vector2(1, 0);
                uvs[quadsCount * 4 + 2] = new Vector2(0, 1);
                uvs[quadsCount * 4 + 3] = new Vector2(1, 1);

                // The writes are out of order on purpose: quad 0 yields triangles (0,2,1) and
                // (2,3,1), which sets the winding.
                triangles[quadsCount * 6 + 0] = quadsCount * 4 + 0;
                triangles[quadsCount * 6 + 2] = quadsCount * 4 + 1;
                triangles[quadsCount * 6 + 1] = quadsCount * 4 + 2;

                triangles[quadsCount * 6 + 3] = quadsCount * 4 + 2;
                triangles[quadsCount * 6 + 5] = quadsCount * 4 + 1;
                triangles[quadsCount * 6 + 4] = quadsCount * 4 + 3;

                ++quadsCount;
            }
        }


        // Vertices go in before triangles, because the cleared mesh has none for the indices to
        // refer to.
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.tangents = tangents;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.uv = uvs;
    }

    /// <summary>
    /// A reusable slot. lastIndex holds the predecessor's sequence number, or -1 at the start of a
    /// strip.
    /// </summary>
    public class markSection
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
        public int lastIndex;
        public float intensity;
    }

    void OnDestroy()
    {
        if (mesh)
            DestroyImmediate(mesh);
    }
}
