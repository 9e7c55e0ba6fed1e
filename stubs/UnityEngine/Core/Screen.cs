// Stand-in for Unity's UnityEngine.Screen: the display size, a value the host sets (default 1280x720).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
		}
	}
}
