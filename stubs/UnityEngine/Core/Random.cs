// Stand-in for Unity's UnityEngine.Random: a seedable xorshift128 generator with Unity's ranges.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint s_X, s_Y, s_Z, s_W;

		static Random()
		{
			InitState(0);
		}

		public static void InitState(int seed)
		{
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; }
		}

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An int in [min, max) (max excluded); min if they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (max > min)
				return (int)(min + (long)(Next() % (uint)((long)max - min)));
			return (int)(min - (long)(Next() % (uint)((long)min - max)));
		}

		// A point in the cube around the unit sphere: the draws are kept where they fall inside the sphere.
		static Vector3 InCube()
		{
			return new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = InCube();
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = InCube();
					float m = v.sqrMagnitude;
					if (m > 1e-4f && m <= 1f)
						return v / (float)Math.Sqrt(m);
				}
			}
		}
	}
}
