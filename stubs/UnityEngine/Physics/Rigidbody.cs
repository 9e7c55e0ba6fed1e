// Stand-in for Unity's UnityEngine.Rigidbody: forces and gravity each physics step; stops against colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each call of Integrate turns accumulated forces, gravity, drag and an enabled ConstantForce
	/// into velocity and spin, then moves the body. Unity's solver collides the real collider
	/// shapes. Here the body collides as one axis-aligned box, the union of its colliders' bounds.
	/// That box is swept against the given solids one axis at a time: Y, then X, then Z.
	/// </summary>
	public class Rigidbody : Component
	{
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_Drag;
		[SerializeField] private float m_AngularDrag = 0.05f;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private RigidbodyConstraints m_Constraints = RigidbodyConstraints.None;
		[SerializeField] private bool m_DetectCollisions = true;
		[SerializeField] private float m_MaxAngularVelocity = 7f;

		// Runtime state: not copied by Instantiate.
		[NonSerialized] private Vector3 m_Velocity;
		[NonSerialized] private Vector3 m_AngularVelocity;
		[NonSerialized] private Vector3 m_Force;
		[NonSerialized] private Vector3 m_Torque;
		[NonSerialized] private Vector3 m_VelocityChange;
		[NonSerialized] private Vector3 m_AngularVelocityChange;
		[NonSerialized] private bool m_Sleeping;

		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set
			{
				m_IsKinematic = value;
				if (value)
				{
					ClearAccumulated();
				}
			}
		}

		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; m_Sleeping = false; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		// Moves at once (Unity moves at the next physics step).
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
			ClearAccumulated();
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		// Forces act over the next physics step; impulses and velocity changes apply whole at that step.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			m_Sleeping = false;
			Accumulate(ref m_Force, ref m_VelocityChange, force, mode);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode)
		{
			AddTorque(new Vector3(x, y, z), mode);
		}

		// The body's inertia is taken as its mass about every axis.
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			m_Sleeping = false;
			Accumulate(ref m_Torque, ref m_AngularVelocityChange, torque, mode);
		}

		// Force and Acceleration act over the step (sum); Impulse and VelocityChange apply whole (change).
		private void Accumulate(ref Vector3 sum, ref Vector3 change, Vector3 value, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					sum += value;
					break;
				case ForceMode.Acceleration:
					sum += value * m_Mass;
					break;
				case ForceMode.Impulse:
					change += value / m_Mass;
					break;
				case ForceMode.VelocityChange:
					change += value;
					break;
			}
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		// Pushes away from the explosion; the strength falls linearly to 0 at explosionRadius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 center = transform.position;
			float distance = Vector3.Distance(center, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 direction = center - from;
			direction = direction.sqrMagnitude < 1e-12f ? Vector3.up : direction.normalized;
			float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * scale), mode);
		}

		private void ClearAccumulated()
		{
			m_Force = Vector3.zero;
			m_Torque = Vector3.zero;
			m_VelocityChange = Vector3.zero;
			m_AngularVelocityChange = Vector3.zero;
		}

		// One physics step: forces -> velocity -> a move that stops at solids -> rotation.
		internal void Integrate(float dt, List<Collider> own, List<Solid> solids)
		{
			if (m_IsKinematic || dt <= 0f)
			{
				ClearAccumulated();
				return;
			}
			ConstantForce cf = GetComponent<ConstantForce>();
			bool pushed = cf != null && cf.enabled;
			if (m_Sleeping && !pushed)
			{
				return;
			}
			m_Sleeping = false;

			Quaternion rot = transform.rotation;
			Vector3 force = m_Force;
			Vector3 torque = m_Torque;
			if (pushed)
			{
				force += cf.force + rot * cf.relativeForce;
				torque += cf.torque + rot * cf.relativeTorque;
			}

			Vector3 acceleration = force / m_Mass;
			if (m_UseGravity)
			{
				acceleration += Physics.gravity;
			}
			Vector3 v = m_Velocity + acceleration * dt + m_VelocityChange;
			v *= Math.Max(0f, 1f - m_Drag * dt);
			if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;

			Vector3 w = m_AngularVelocity + torque / m_Mass * dt + m_AngularVelocityChange;
			w *= Math.Max(0f, 1f - m_AngularDrag * dt);
			if (w.magnitude > m_MaxAngularVelocity)
			{
				w = w.normalized * m_MaxAngularVelocity;
			}
			if ((m_Constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			ClearAccumulated();

			Vector3 delta = v * dt;
			if (delta.sqrMagnitude > 0f)
			{
				Vector3 min, max;
				if (OwnBox(own, out min, out max))
				{
					Vector3 start = min;
					PhysicsBoxes.Depenetrate(ref min, ref max, solids, null);
					for (int axis = 0; axis < 3; axis++)
					{
						int order = axis == 0 ? 1 : axis == 1 ? 0 : 2;
						float d = delta[order];
						if (d == 0f)
						{
							continue;
						}
						int hitIndex;
						float allowed = PhysicsBoxes.Sweep(min, max, order, d, solids, out hitIndex);
						min[order] += allowed;
						max[order] += allowed;
						if (hitIndex >= 0)
						{
							// A blocked axis only loses its velocity. There is no bounce, friction
							// or material response, which Unity's solver would apply.
							v[order] = 0f;
						}
					}
					transform.position = transform.position + (min - start);
				}
				else
				{
					transform.position = transform.position + delta;
				}
			}
			m_Velocity = v;

			m_AngularVelocity = w;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 1e-6f)
			{
				transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
			}
		}

		// The union of the boxes of this body's colliders.
		private static bool OwnBox(List<Collider> own, out Vector3 min, out Vector3 max)
		{
			min = Vector3.zero;
			max = Vector3.zero;
			bool any = false;
			if (own == null)
			{
				return false;
			}
			foreach (Collider c in own)
			{
				if (c == null)
				{
					continue;
				}
				Bounds b = c.bounds;
				if (!any)
				{
					min = b.min;
					max = b.max;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, b.min);
					max = Vector3.Max(max, b.max);
				}
			}
			return any;
		}
	}
}
