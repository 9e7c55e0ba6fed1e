// Stand-in for Unity's UnityEngine.Physics: gravity, ray and overlap queries over the colliders' world boxes,
// the layer collision matrix and the physics step (Rigidbody integration, then OnTriggerEnter/Exit and OnCollisionEnter/Exit messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		// Boxes this close count as touching for OnCollisionEnter/Exit (so a resting body stays in contact).
		private const float ContactDistance = 0.01f;

		private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
		private static Vector3 s_Gravity = DefaultGravity;

		private static readonly Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();
		private static int s_Stamp;

		// The layer collision matrix (Unity's Physics settings): pairs of layers that neither collide nor trigger.
		private static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

		private sealed class Pair
		{
			public Collider A;
			public Collider B;
			public bool Trigger;
			public int Stamp;
		}

		// One live collider as seen in a physics step.
		private sealed class Entry
		{
			public Collider Collider;
			public Rigidbody Body;
			public bool Trigger;
			public bool Dynamic;        // has a Rigidbody or is a CharacterController
			public bool Moving;         // a non-kinematic Rigidbody
			public Vector3 Min;
			public Vector3 Max;
		}

		static Physics()
		{
			Host.Resetting += ResetState;
		}

		private static void ResetState()
		{
			s_Gravity = DefaultGravity;
			s_Pairs.Clear();
			s_Stamp = 0;
			s_IgnoredLayers.Clear();
		}

		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) s_IgnoredLayers.Add(key); else s_IgnoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return s_IgnoredLayers.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		// ------------------------------------------------------------------ queries

		// The nearest collider box the ray enters within maxDistance (triggers too, as Unity's default).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
			{
				return false;
			}
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in LiveColliders())
			{
				RaycastHit hit;
				if (RayHit(c, origin, dir, layerMask, out hit) && hit.m_Distance <= best)
				{
					best = hit.m_Distance;
					found = true;
					hitInfo = hit;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
		{
			return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		}

		// Every collider box the ray enters within maxDistance, nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
			{
				return hits.ToArray();
			}
			foreach (Collider c in LiveColliders())
			{
				RaycastHit hit;
				if (RayHit(c, origin, dir, layerMask, out hit) && hit.m_Distance <= maxDistance)
				{
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits.ToArray();
		}

		// Where the ray (dir normalized) enters the collider's box, if the collider is in the mask.
		private static bool RayHit(Collider c, Vector3 origin, Vector3 dir, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float distance;
			Vector3 normal;
			if (!InMask(c, layerMask) || !PhysicsBoxes.RayBox(origin, dir, c.bounds, out distance, out normal))
			{
				return false;
			}
			hit.m_Collider = c;
			hit.m_Distance = distance;
			hit.m_Normal = normal;
			hit.m_Point = origin + dir * distance;
			return true;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, AllLayers);
		}

		// Every collider whose box comes within radius of position (triggers too).
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			float r2 = radius * radius;
			foreach (Collider c in LiveColliders())
			{
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= r2)
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}

		private static bool InMask(Collider c, int layerMask)
		{
			return ((1 << c.gameObject.layer) & layerMask) != 0;
		}

		private static List<Collider> LiveColliders()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>();
			List<Collider> live = new List<Collider>(all.Length);
			foreach (Collider c in all)
			{
				if (c.enabled)   // FindObjectsOfType lists only live objects on active GameObjects
				{
					live.Add(c);
				}
			}
			return live;
		}

		// ------------------------------------------------------------------ movers

		// Whether other movers and triggers notice this collider (detectCollisions of its controller/body).
		private static bool Detectable(Collider c, Rigidbody body)
		{
			CharacterController cc = c as CharacterController;
			if (cc != null && !cc.detectCollisions)
			{
				return false;
			}
			return body == null || body.detectCollisions;
		}

		// What a controller stops against: live non-trigger colliders outside its own object and children.
		internal static List<Solid> CollectSolids(CharacterController controller)
		{
			List<Solid> solids = new List<Solid>();
			Transform own = controller.transform;
			int layer = controller.gameObject.layer;
			foreach (Collider c in LiveColliders())
			{
				if (c.isTrigger || c.transform.IsChildOf(own) || GetIgnoreLayerCollision(layer, c.gameObject.layer)
					|| !Detectable(c, c.attachedRigidbody))
				{
					continue;
				}
				Bounds b = c.bounds;
				Solid s;
				s.Collider = c;
				s.Min = b.min;
				s.Max = b.max;
				solids.Add(s);
			}
			return solids;
		}

		// ------------------------------------------------------------------ the step

		// Called by the player loop after each FixedUpdate round.
		internal static void Simulate(float dt)
		{
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			if (bodies.Length == 0 && s_Pairs.Count == 0 && Object.FindObjectOfType<CharacterController>() == null)
			{
				return;   // nothing moves and nothing touches: no work
			}
			List<Entry> entries = Snapshot();

			// 1. Rigidbodies
			if (bodies.Length > 0)
			{
				Dictionary<Rigidbody, List<Collider>> ownColliders = new Dictionary<Rigidbody, List<Collider>>();
				foreach (Entry e in entries)
				{
					if (e.Body != null && !e.Trigger)
					{
						List<Collider> list;
						if (!ownColliders.TryGetValue(e.Body, out list))
						{
							list = new List<Collider>();
							ownColliders[e.Body] = list;
						}
						list.Add(e.Collider);
					}
				}
				bool anyMoved = false;
				foreach (Rigidbody body in bodies)
				{
					if (body.isKinematic)
					{
						body.Integrate(dt, null, null);   // only drops what was added to it
						continue;
					}
					List<Collider> own;
					ownColliders.TryGetValue(body, out own);
					List<Solid> solids = own != null ? SolidsFor(entries, body) : null;
					body.Integrate(dt, own, solids);
					anyMoved = true;
				}
				if (anyMoved)
				{
					foreach (Entry e in entries)
					{
						if (e.Body != null && e.Collider != null && e.Collider.IsLive)
						{
							Bounds b = e.Collider.bounds;
							e.Min = b.min;
							e.Max = b.max;
						}
					}
				}
			}

			// 2. contacts and triggers
			UpdatePairs(entries);
		}

		private static List<Entry> Snapshot()
		{
			List<Entry> entries = new List<Entry>();
			foreach (Collider c in LiveColliders())
			{
				Rigidbody body = c.attachedRigidbody;
				Entry e = new Entry();
				e.Collider = c;
				e.Body = body;
				e.Trigger = c.isTrigger;
				e.Dynamic = body != null || c is CharacterController;
				e.Moving = body != null && !body.isKinematic;
				Bounds b = c.bounds;
				e.Min = b.min;
				e.Max = b.max;
				entries.Add(e);
			}
			return entries;
		}

		private static List<Solid> SolidsFor(List<Entry> entries, Rigidbody body)
		{
			List<Solid> solids = new List<Solid>();
			foreach (Entry e in entries)
			{
				if (e.Trigger || (object)e.Body == (object)body || !Detectable(e.Collider, e.Body)
					|| GetIgnoreLayerCollision(body.gameObject.layer, e.Collider.gameObject.layer))
				{
					continue;
				}
				Solid s;
				s.Collider = e.Collider;
				s.Min = e.Min;
				s.Max = e.Max;
				solids.Add(s);
			}
			return solids;
		}

		private static long Key(Collider a, Collider b)
		{
			int ia = a.GetInstanceID();
			int ib = b.GetInstanceID();
			if (ia > ib)
			{
				int t = ia;
				ia = ib;
				ib = t;
			}
			return ((long)ia << 32) | (uint)ib;
		}

		// Finds touching pairs (one side a mover), sends Enter for new pairs and Exit for pairs that came apart.
		private static void UpdatePairs(List<Entry> entries)
		{
			s_Stamp++;
			List<Pair> entered = new List<Pair>();
			int n = entries.Count;
			for (int i = 0; i < n; i++)
			{
				Entry a = entries[i];
				if (!a.Dynamic || !Detectable(a.Collider, a.Body))
				{
					continue;
				}
				Transform aControllerTransform = a.Collider is CharacterController ? a.Collider.transform : null;
				for (int j = 0; j < n; j++)
				{
					if (j == i)
					{
						continue;
					}
					Entry b = entries[j];
					if (b.Dynamic && j < i && Detectable(b.Collider, b.Body))
					{
						continue;   // that pair was seen from b's side
					}
					if (a.Body != null && (object)a.Body == (object)b.Body)
					{
						continue;
					}
					if (GetIgnoreLayerCollision(a.Collider.gameObject.layer, b.Collider.gameObject.layer))
					{
						continue;
					}
					bool trigger = a.Trigger || b.Trigger;
					if (!trigger && !a.Moving && !b.Moving)
					{
						continue;   // no contact messages without a moving body
					}
					if (!Detectable(b.Collider, b.Body))
					{
						continue;
					}
					if (aControllerTransform != null && b.Collider.transform.IsChildOf(aControllerTransform))
					{
						continue;
					}
					float eps = trigger ? 0f : -ContactDistance;
					if (!PhysicsBoxes.Overlap(a.Min, a.Max, b.Min, b.Max, eps))
					{
						continue;
					}
					long key = Key(a.Collider, b.Collider);
					Pair pair;
					if (s_Pairs.TryGetValue(key, out pair) && pair.Trigger == trigger)
					{
						pair.Stamp = s_Stamp;
						continue;
					}
					if (pair != null)
					{
						continue;   // kind changed (isTrigger toggled): the old pair exits below, this one enters next step
					}
					pair = new Pair();
					pair.A = a.Collider;
					pair.B = b.Collider;
					pair.Trigger = trigger;
					pair.Stamp = s_Stamp;
					s_Pairs[key] = pair;
					entered.Add(pair);
				}
			}

			List<Pair> exited = null;
			List<long> stale = null;
			foreach (KeyValuePair<long, Pair> kv in s_Pairs)
			{
				if (kv.Value.Stamp == s_Stamp)
				{
					continue;
				}
				if (stale == null)
				{
					stale = new List<long>();
					exited = new List<Pair>();
				}
				stale.Add(kv.Key);
				if (kv.Value.A.IsLive && kv.Value.B.IsLive)
				{
					exited.Add(kv.Value);
				}
			}
			if (stale != null)
			{
				foreach (long key in stale)
				{
					s_Pairs.Remove(key);
				}
			}

			foreach (Pair p in entered)
			{
				Send(p, true);
			}
			if (exited != null)
			{
				foreach (Pair p in exited)
				{
					Send(p, false);
				}
			}
		}

		private static void Send(Pair p, bool enter)
		{
			if (p.Trigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				SendTo(p.A, message, p.B);
				SendTo(p.B, message, p.A);
			}
			else
			{
				string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
				SendTo(p.A, message, new Collision { m_Collider = p.B });
				SendTo(p.B, message, new Collision { m_Collider = p.A });
			}
		}

		// To the collider's object, and to its Rigidbody's object when that is another one.
		private static void SendTo(Collider receiver, string message, object argument)
		{
			if (receiver == null || receiver.gameObject == null)
			{
				return;
			}
			GameObject go = receiver.gameObject;
			Rigidbody body = receiver.attachedRigidbody;
			go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != null && (object)body.gameObject != (object)go)
			{
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
