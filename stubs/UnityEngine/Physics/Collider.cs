// Stand-in for Unity's UnityEngine.Collider, BoxCollider and SphereCollider: axis-aligned world boxes.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal override bool EnabledFlag
		{
			get { return m_Enabled; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		// The world box this collider occupies.
		public Bounds bounds
		{
			// Computed every time, even when the collider is disabled or its object inactive,
			// where Unity returns an empty box.
			get { return ComputeBounds(); }
		}

		internal virtual Bounds ComputeBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		// Live = enabled, on an active object, not destroyed.
		internal bool IsLive
		{
			get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; }
		}

		internal static Vector3 AbsScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Bounds ComputeBounds()
		{
			Transform t = transform;
			// Rotation is ignored: the world box keeps the local size along world axes, where
			// Unity's bounds enclose the rotated box.
			Vector3 size = Vector3.Scale(m_Size, AbsScale(t));
			size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
			return new Bounds(t.TransformPoint(m_Center), size);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		// The box around the sphere.
		internal override Bounds ComputeBounds()
		{
			Transform t = transform;
			Vector3 s = AbsScale(t);
			float r = Math.Abs(m_Radius) * Math.Max(s.x, Math.Max(s.y, s.z));
			return new Bounds(t.TransformPoint(m_Center), new Vector3(r * 2f, r * 2f, r * 2f));
		}
	}
}
