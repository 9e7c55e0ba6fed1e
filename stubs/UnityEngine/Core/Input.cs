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
			tapCount = phase == TouchPhase.Began ? 1 : 0;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static Vector3 s_Acceleration = Vector3.zero;
		static Touch[] s_Touches = new Touch[0];
		static Touch[] s_NextTouches;
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();        // held this frame
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_HoldRequests = new HashSet<KeyCode>(); // held until released
		static readonly HashSet<KeyCode> s_PressRequests = new HashSet<KeyCode>(); // one frame

		/// <summary>The device's acceleration in g (the host tilts it).</summary>
		public static Vector3 acceleration
		{
			get { return s_Acceleration; }
			set { s_Acceleration = value; }
		}

		public static Vector3 mousePosition { get; set; }

		public static bool multiTouchEnabled { get; set; } = true;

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
			s_NextTouches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		/// <summary>The key is down on the next frame and up on the one after.</summary>
		public static void PressKey(KeyCode key)
		{
			s_PressRequests.Add(key);
		}

		internal static void BeginFrame()
		{
			var now = new HashSet<KeyCode>(s_HoldRequests);
			now.UnionWith(s_PressRequests);
			s_PressRequests.Clear();
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in now)
				if (!s_Held.Contains(k))
					s_Down.Add(k);
			foreach (KeyCode k in s_Held)
				if (!now.Contains(k))
					s_Up.Add(k);
			s_Held.Clear();
			s_Held.UnionWith(now);
			if (s_NextTouches != null)
			{
				s_Touches = s_NextTouches;
				s_NextTouches = null;
			}
		}

		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
		}

		internal static void Reset()
		{
			s_Acceleration = Vector3.zero;
			s_Touches = new Touch[0];
			s_NextTouches = null;
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_HoldRequests.Clear();
			s_PressRequests.Clear();
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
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
