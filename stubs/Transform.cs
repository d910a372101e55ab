// Stands in for the engine's Transform: the hierarchy and the pose (no scale), in degrees with Euler angles applied Z, X, then Y.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		[NonSerialized] Transform m_Parent;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();

		internal Transform () { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler (value); } }

		public Vector3 position
		{	get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint (m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Quaternion.Inverse (m_Parent.rotation) * (value - m_Parent.position); }
		}
		public Quaternion rotation
		{	get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse (m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Setting the parent keeps the world pose.
		/// </summary>
		public Transform parent
		{	get { return m_Parent; }
			set
			{	if (ReferenceEquals (value, m_Parent))
					return;
				Vector3 p = position;
				Quaternion r = rotation;
				Detach ();
				if (value != null)
					Attach (value);
				position = p;
				rotation = r;
				Engine.RefreshTree (gameObject);
			}
		}
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		internal void Attach (Transform parent)
		{	m_Parent = parent;
			parent.children.Add (this);
		}
		internal void Detach ()
		{	m_Parent?.children.Remove (this);
			m_Parent = null;
		}

		/// <summary>
		/// With no scale modelled, a point is only rotated and then offset by the position, where
		/// Unity's TransformPoint also applies the object's scale.
		/// </summary>
		public Vector3 TransformPoint (Vector3 p) { return rotation * p + position; }
		public void Translate (Vector3 translation) { position += rotation * translation; }
		public void Rotate (float xAngle, float yAngle, float zAngle)
		{ m_LocalRotation = m_LocalRotation * Quaternion.Euler (xAngle, yAngle, zAngle); }
		// A missing or destroyed target leaves the rotation as it is.
		public void LookAt (Transform target)
		{	if (target)
				LookAt (target.position);
		}
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}
}
