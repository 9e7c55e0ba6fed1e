// Stand-in helper for Unity's physics (not a Unity type): box sweeps, overlap and ray/box tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A blocking (non-trigger) collider and its box, as seen at the start of a move.
	internal struct Solid
	{
		public Collider Collider;
		public Vector3 Min;
		public Vector3 Max;
	}

	internal static class PhysicsBoxes
	{
		// Boxes must overlap by more than this on an axis to count as overlapping there.
		public const float Eps = 1e-4f;
		// A box already this far into a solid still stops at its face (float noise).
		public const float Skin = 1e-3f;

		public static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float eps)
		{
			return aMin.x < bMax.x - eps && aMax.x > bMin.x + eps
				&& aMin.y < bMax.y - eps && aMax.y > bMin.y + eps
				&& aMin.z < bMax.z - eps && aMax.z > bMin.z + eps;
		}

		// The distance `box` can travel along `axis` (signed, toward `distance`) before meeting a solid.
		public static float Sweep(Vector3 min, Vector3 max, int axis, float distance, List<Solid> solids, out int hitIndex)
		{
			hitIndex = -1;
			float allowed = distance;
			int a1 = (axis + 1) % 3;
			int a2 = (axis + 2) % 3;
			for (int i = 0; i < solids.Count; i++)
			{
				Solid s = solids[i];
				if (!(min[a1] < s.Max[a1] - Eps && max[a1] > s.Min[a1] + Eps && min[a2] < s.Max[a2] - Eps && max[a2] > s.Min[a2] + Eps))
				{
					continue;
				}
				if (distance > 0f)
				{
					float gap = s.Min[axis] - max[axis];
					if (gap < -Skin)
					{
						continue;
					}
					if (gap < allowed)
					{
						allowed = Math.Max(0f, gap);
						hitIndex = i;
					}
				}
				else
				{
					float gap = min[axis] - s.Max[axis];
					if (gap < -Skin)
					{
						continue;
					}
					if (-gap > allowed)
					{
						allowed = Math.Min(0f, -gap);
						hitIndex = i;
					}
				}
			}
			return allowed;
		}

		public static bool OverlapsAny(Vector3 min, Vector3 max, List<Solid> solids)
		{
			for (int i = 0; i < solids.Count; i++)
			{
				if (Overlap(min, max, solids[i].Min, solids[i].Max, Eps))
				{
					return true;
				}
			}
			return false;
		}

		// Pushes the box out of every solid it sits inside, along the shortest way (up on a tie).
		public static Vector3 Depenetrate(ref Vector3 min, ref Vector3 max, List<Solid> solids, List<Collider> hits)
		{
			Vector3 total = Vector3.zero;
			for (int pass = 0; pass < 4; pass++)
			{
				bool moved = false;
				for (int i = 0; i < solids.Count; i++)
				{
					Solid s = solids[i];
					if (!Overlap(min, max, s.Min, s.Max, Skin))
					{
						continue;
					}
					Vector3 push = new Vector3(0f, s.Max.y - min.y, 0f);
					float best = push.y;
					Consider(ref push, ref best, new Vector3(0f, -(max.y - s.Min.y), 0f));
					Consider(ref push, ref best, new Vector3(s.Max.x - min.x, 0f, 0f));
					Consider(ref push, ref best, new Vector3(-(max.x - s.Min.x), 0f, 0f));
					Consider(ref push, ref best, new Vector3(0f, 0f, s.Max.z - min.z));
					Consider(ref push, ref best, new Vector3(0f, 0f, -(max.z - s.Min.z)));
					min += push;
					max += push;
					total += push;
					moved = true;
					if (hits != null)
					{
						hits.Add(s.Collider);
					}
				}
				if (!moved)
				{
					break;
				}
			}
			return total;
		}

		private static void Consider(ref Vector3 push, ref float best, Vector3 candidate)
		{
			float length = Math.Abs(candidate.x) + Math.Abs(candidate.y) + Math.Abs(candidate.z);
			if (length < best)
			{
				best = length;
				push = candidate;
			}
		}

		// Slab test. A ray starting inside the box does not hit it (as in Unity).
		public static bool RayBox(Vector3 origin, Vector3 direction, Bounds box, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 lo = box.min;
			Vector3 hi = box.max;
			if (origin.x > lo.x && origin.x < hi.x && origin.y > lo.y && origin.y < hi.y && origin.z > lo.z && origin.z < hi.z)
			{
				return false;
			}
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			int enterAxis = -1;
			float enterSign = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis];
				float d = direction[axis];
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo[axis] || o > hi[axis])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - o) / d;
				float t2 = (hi[axis] - o) / d;
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tMin || enterAxis < 0 && t1 >= tMin)
				{
					tMin = Math.Max(tMin, t1);
					enterAxis = axis;
					enterSign = sign;
				}
				if (t2 < tMax)
				{
					tMax = t2;
				}
				if (tMin > tMax)
				{
					return false;
				}
			}
			distance = tMin;
			if (enterAxis >= 0)
			{
				normal[enterAxis] = enterSign;
			}
			else
			{
				normal = -direction.normalized;
			}
			return true;
		}
	}
}
