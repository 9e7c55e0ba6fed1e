// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode: device values the host sets, touches for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
			deltaTime = 0f;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public float deltaTime { get; set; }
	}

	public static class Input
	{
		static Vector3 s_Acceleration = Vector3.zero;
		static Touch[] s_Touches = Array.Empty<Touch>();
		static Touch[] s_NextTouches;
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();        // held this frame
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PressRequests = new HashSet<KeyCode>(); // held on the next frame

		/// <summary>The device's acceleration in g (the host tilts it).</summary>
		public static Vector3 acceleration
		{
			get { return s_Acceleration; }
			set { s_Acceleration = value; }
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length)
				throw new ArgumentException("Index out of bounds.");
			return s_Touches[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return s_Held.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_Up.Contains(key);
		}

		// ---- host side ----

		/// <summary>Touches for the next frame (they last that one frame).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_NextTouches = touches != null ? (Touch[])touches.Clone() : Array.Empty<Touch>();
		}

		/// <summary>The key is down on the next frame and up on the one after.</summary>
		public static void PressKey(KeyCode key)
		{
			s_PressRequests.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Up.Clear();
			foreach (KeyCode k in s_Held)
				if (!s_PressRequests.Contains(k))
					s_Up.Add(k);
			s_Held.Clear();
			s_Held.UnionWith(s_PressRequests);
			s_PressRequests.Clear();
			if (s_NextTouches != null)
			{
				s_Touches = s_NextTouches;
				s_NextTouches = null;
			}
		}

		internal static void EndFrame()
		{
			s_Touches = Array.Empty<Touch>();
		}

		internal static void Reset()
		{
			s_Acceleration = Vector3.zero;
			s_Touches = Array.Empty<Touch>();
			s_NextTouches = null;
			s_Held.Clear();
			s_Up.Clear();
			s_PressRequests.Clear();
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		RightArrow = 275,
		LeftArrow = 276
	}
}
