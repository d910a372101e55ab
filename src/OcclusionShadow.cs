using UnityEngine;

/// <summary>
/// A quad shadow the size of an object's ground footprint. It follows its target's position and
/// heading.
/// </summary>
public class OcclusionShadow : MonoBehaviour {

	public Transform target;

	/// <summary>
	/// Shapes the quad to the x and z extent of obj's renderers' combined bounds, around the
	/// bounds' centre, at height 0. The bounds are read with obj unturned, so the extent lies along
	/// its own axes as the quad turns with its heading.
	/// </summary>
	public void SetVerts (Transform obj) {
		Renderer[] r = obj.GetComponentsInChildren<Renderer>();
		Quaternion rotation = obj.rotation;
		obj.rotation = Quaternion.identity;
		Bounds b = r[0].bounds;
		for (int i = 1; i < r.Length; i++)
			b.Encapsulate(r[i].bounds);
		obj.rotation = rotation;
		Vector3 min = b.min - b.center;
		Vector3 max = b.max - b.center;

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = new[] {
			new Vector3(min.x, 0, min.z),
			new Vector3(min.x, 0, max.z),
			new Vector3(max.x, 0, max.z),
			new Vector3(max.x, 0, min.z)
		};
		// Clockwise seen from above, so the quad faces up.
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
	}

	void LateUpdate () {
		transform.position = target.position;
		// Only the heading is copied, so the shadow stays flat.
		transform.eulerAngles = new Vector3(0, target.eulerAngles.y, 0);
	}
}
