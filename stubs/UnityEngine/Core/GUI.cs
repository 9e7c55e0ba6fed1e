// Stand-in for Unity's UnityEngine.GUI (a button the host can press) and UnityEngine.Gizmos (draws nothing).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUI
	{
		static readonly HashSet<string> s_Pending = new HashSet<string>();
		static readonly HashSet<string> s_Pressed = new HashSet<string>();
		static readonly List<string> s_Drawn = new List<string>();
		static List<string> s_LastDrawn = new List<string>();

		/// <summary>True once, in the OnGUI pass after the host called Press with this text.</summary>
		public static bool Button(Rect position, string text)
		{
			s_Drawn.Add(text);
			return s_Pressed.Remove(text ?? "");
		}

		/// <summary>Stand-in extra: the host presses the OnGUI button with that text (next OnGUI pass).</summary>
		public static void Press(string text)
		{
			s_Pending.Add(text ?? "");
		}

		/// <summary>Stand-in extra: the button texts drawn in the last OnGUI pass.</summary>
		public static IReadOnlyList<string> Buttons
		{
			get { return s_LastDrawn; }
		}

		internal static void BeginFrame()
		{
			s_Pressed.Clear();
			s_Pressed.UnionWith(s_Pending);
			s_Pending.Clear();
			s_Drawn.Clear();
		}

		internal static void EndFrame()
		{
			s_Pressed.Clear();
			// a new list only when the buttons changed: a list handed out never changes, and a frame allocates nothing
			if (!s_LastDrawn.SequenceEqual(s_Drawn))
				s_LastDrawn = new List<string>(s_Drawn);
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Pressed.Clear();
			s_Drawn.Clear();
			s_LastDrawn = new List<string>();
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
