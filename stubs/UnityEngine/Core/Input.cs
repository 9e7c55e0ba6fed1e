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
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Exclaim = 33,
		DoubleQuote = 34,
		Hash = 35,
		Dollar = 36,
		Ampersand = 38,
		Quote = 39,
		LeftParen = 40,
		RightParen = 41,
		Asterisk = 42,
		Plus = 43,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		Colon = 58,
		Semicolon = 59,
		Less = 60,
		Equals = 61,
		Greater = 62,
		Question = 63,
		At = 64,
		LeftBracket = 91,
		Backslash = 92,
		RightBracket = 93,
		Caret = 94,
		Underscore = 95,
		BackQuote = 96,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		Keypad0 = 256,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		Numlock = 300,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326,
		Mouse4 = 327,
		Mouse5 = 328,
		Mouse6 = 329
	}
}
