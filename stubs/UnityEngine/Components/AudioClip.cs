// Stand-in for Unity's UnityEngine.AudioClip: a named clip with a length (default 1 s); holds no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_Length = 1f;

		// Stand-in extra: settable, so a test or builder can give a clip its duration.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value < 0f ? 0f : value; }
		}
	}
}
