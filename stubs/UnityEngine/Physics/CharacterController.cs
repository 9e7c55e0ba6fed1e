// Stand-in for Unity's UnityEngine.CharacterController: an upright box that Move slides axis by axis against colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		[SerializeField] private float m_Radius = 0.5f;
		[SerializeField] private float m_Height = 2f;
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		/// <summary>
		/// Unity exposes this as the public stepOffset property and also has slopeLimit, skinWidth
		/// and minMoveDistance; here it has no accessor and those settings do not exist.
		/// </summary>
		[SerializeField] private float m_StepOffset = 0.3f;
		[SerializeField] private bool m_DetectCollisions = true;

		// Runtime state: not copied by Instantiate.
		[NonSerialized] private Vector3 m_Velocity;
		/// <summary>
		/// Unity exposes these through collisionFlags; here only isGrounded reads them.
		/// </summary>
		[NonSerialized] private CollisionFlags m_Flags;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		// Off: other bodies and triggers ignore this controller (its own Move still collides).
		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }

		// The actual motion of the last Move divided by that frame's deltaTime.
		public Vector3 velocity { get { return m_Velocity; } }
		public bool isGrounded { get { return (m_Flags & CollisionFlags.Below) != 0; } }

		// Radius scales with the larger of x/z scale, height with y scale; never shorter than the sphere.
		internal override Bounds ComputeBounds()
		{
			Transform t = transform;
			Vector3 s = AbsScale(t);
			float r = Math.Abs(m_Radius) * Math.Max(s.x, s.z);
			float halfHeight = Math.Max(Math.Abs(m_Height) * s.y * 0.5f, r);
			return new Bounds(t.TransformPoint(m_Center), new Vector3(r * 2f, halfHeight * 2f, r * 2f));
		}

		/// <summary>
		/// Unity also has SimpleMove, which applies gravity itself; this stub offers only Move.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!IsLive)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Transform t = transform;
			Vector3 startPosition = t.position;
			Bounds box = bounds;
			Vector3 min = box.min;
			Vector3 max = box.max;
			Vector3 startCenter = box.center;

			List<Solid> solids = Physics.CollectSolids(this);
			List<Collider> hits = new List<Collider>();
			CollisionFlags flags = CollisionFlags.None;

			Vector3 pushed = PhysicsBoxes.Depenetrate(ref min, ref max, solids, hits);
			if (pushed.y > 0f)
			{
				flags |= CollisionFlags.Below;
			}

			MoveAxis(1, motion.y, ref min, ref max, solids, hits, ref flags);
			MoveAxis(0, motion.x, ref min, ref max, solids, hits, ref flags);
			MoveAxis(2, motion.z, ref min, ref max, solids, hits, ref flags);

			Vector3 newCenter = (min + max) * 0.5f;
			Vector3 newPosition = startPosition + (newCenter - startCenter);
			t.position = newPosition;

			float dt = Time.deltaTime;
			m_Velocity = dt > 0f ? (newPosition - startPosition) / dt : Vector3.zero;
			m_Flags = flags;

			SendHits(hits);
			return flags;
		}

		private void MoveAxis(int axis, float distance, ref Vector3 min, ref Vector3 max, List<Solid> solids, List<Collider> hits, ref CollisionFlags flags)
		{
			if (distance == 0f)
			{
				return;
			}
			int hitIndex;
			float allowed = PhysicsBoxes.Sweep(min, max, axis, distance, solids, out hitIndex);
			if (hitIndex >= 0 && axis != 1 && m_StepOffset > 0f)
			{
				// A ledge no higher than stepOffset: climb onto it if there is room.
				float rise = solids[hitIndex].Max.y - min.y;
				if (rise > 0f && rise <= m_StepOffset)
				{
					Vector3 lift = new Vector3(0f, rise + PhysicsBoxes.Eps, 0f);
					Vector3 rMin = min + lift;
					Vector3 rMax = max + lift;
					if (!PhysicsBoxes.OverlapsAny(rMin, rMax, solids))
					{
						int raisedHit;
						float raisedAllowed = PhysicsBoxes.Sweep(rMin, rMax, axis, distance, solids, out raisedHit);
						if (Math.Abs(raisedAllowed) > Math.Abs(allowed))
						{
							hits.Add(solids[hitIndex].Collider);
							min = rMin;
							max = rMax;
							allowed = raisedAllowed;
							hitIndex = raisedHit;
							flags |= CollisionFlags.Below;
						}
					}
				}
			}
			min[axis] += allowed;
			max[axis] += allowed;
			if (hitIndex < 0)
			{
				return;
			}
			hits.Add(solids[hitIndex].Collider);
			if (axis == 1)
			{
				flags |= distance < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			else
			{
				flags |= CollisionFlags.Sides;
			}
		}

		private void SendHits(List<Collider> hits)
		{
			if (hits.Count == 0)
			{
				return;
			}
			HashSet<Collider> sent = new HashSet<Collider>();
			foreach (Collider h in hits)
			{
				if (!sent.Add(h))
				{
					continue;
				}
				if (this == null || !gameObject.activeInHierarchy)
				{
					return;
				}
				// Only collider is filled in; Unity's hit also carries point, normal,
				// moveDirection and moveLength.
				ControllerColliderHit message = new ControllerColliderHit();
				message.m_Collider = h;
				gameObject.SendMessage("OnControllerColliderHit", message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
