// Stand-in for Unity's UnityEngine.AudioListener: the global pause and volume values (nothing is heard).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		private static bool s_Pause;
		private static float s_Volume = 1f;

		static AudioListener()
		{
			Host.Resetting += delegate
			{
				s_Pause = false;
				s_Volume = 1f;
			};
		}

		public static bool pause
		{
			get { return s_Pause; }
			set { s_Pause = value; }
		}

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = value; }
		}
	}
}
