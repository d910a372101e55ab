// Stands in for the engine's physics: box colliders as world boxes, raycasts against them and trigger entries; no bodies move.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box turned with its object, as a world-aligned box.
		/// </summary>
		public override Bounds bounds
		{	get
			{	Bounds b = new Bounds (transform.TransformPoint (center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{	Vector3 corner = new Vector3 ((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate (transform.TransformPoint (center + new Vector3 (corner.x * size.x, corner.y * size.y, corner.z * size.z)));
				}
				return b;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{ return Cast (origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{ return Cast (origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{ return Cast (origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

		static List<Collider> Colliders ()
		{	List<Collider> list = new List<Collider> ();
			foreach (GameObject go in Engine.objects)
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed)
							list.Add (col);
			return list;
		}

		static float Axis (Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		/// <summary>
		/// The nearest collider on a layer in the mask whose box the ray enters within the distance; a box
		/// the ray starts inside is not hit.
		/// </summary>
		static bool Cast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{	hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders ())
			{	if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore))
					continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 normal = Vector3.zero;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{	float o = Axis (origin, i), di = Axis (d, i), lo = Axis (b.min, i), hi = Axis (b.max, i);
					if (Mathf.Abs (di) < 1e-8f)
					{	miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / di, t2 = (hi - o) / di;
					if (t1 > t2)
					{	float s = t1; t1 = t2; t2 = s;
					}
					if (t1 > near)
					{	near = t1;
						normal = new Vector3 (i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * (di > 0 ? -1 : 1);
					}
					far = Mathf.Min (far, t2);
					miss = near > far;
				}
				if (miss || near < 0 || near > maxDistance || (found && near >= hit.distance))
					continue;
				found = true;
				hit = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
			}
			return found;
		}

		/// <summary>
		/// Sends OnTriggerEnter to both objects in the fixed step where a trigger's box starts to overlap
		/// another collider's; colliders under one root don't meet.
		/// </summary>
		internal static void StepTriggers ()
		{	List<Collider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{	Collider a = all [i], b = all [j];
					// No Rigidbody is needed here: any trigger pair from different roots meets,
					// whereas Unity sends trigger messages only when one of the two colliders has
					// a Rigidbody.
					if ((!a.isTrigger && !b.isTrigger) || a.transform.root == b.transform.root || !Overlap (a.bounds, b.bounds))
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b)))
						entered.Add ((a, b));
				}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{	Enter (a.gameObject, b);
				Enter (b.gameObject, a);
			}
		}

		static bool Overlap (Bounds a, Bounds b)
		{	for (int i = 0; i < 3; i++)
				if (Axis (a.min, i) >= Axis (b.max, i) || Axis (b.min, i) >= Axis (a.max, i))
					return false;
			return true;
		}

		/// <summary>
		/// Only live behaviours receive the message here, unlike Unity, which also sends trigger
		/// events to disabled MonoBehaviours.
		/// </summary>
		static void Enter (GameObject go, Collider other)
		{	foreach (Component c in go.components.ToArray ())
				if (c is Behaviour b && b.live)
					Engine.Send (b, "OnTriggerEnter", other);
		}
	}
}
