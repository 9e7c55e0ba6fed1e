// Stand-in for Unity's UnityEngine.Time: simulated frame time advanced by Host.Step (scaled and unscaled).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static double s_FixedTime;
		internal static double s_FixedAccumulator;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static float s_TimeScale = 1f;
		internal static int s_FrameCount;

		/// <summary>Scaled seconds of this frame (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime
		{
			get { return Engine.InFixed ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float time
		{
			get { return Engine.InFixed ? (float)s_FixedTime : (float)s_Time; }
		}

		/// <summary>Unscaled simulated seconds since the start (not the wall clock).</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)s_UnscaledTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = Math.Max(0.0001f, value); }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				// Only negative or NaN values are refused here; Unity also refuses values above
				// 100, as the logged message says.
				if (value < 0f || float.IsNaN(value))
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				s_TimeScale = value;
			}
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void BeginFrame(float dt)
		{
			if (dt < 0f || float.IsNaN(dt))
				dt = 0f;
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_DeltaTime = dt * s_TimeScale;
			s_UnscaledTime += dt;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = s_FixedTime = s_FixedAccumulator = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FixedDeltaTime = 0.02f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
		}
	}
}
