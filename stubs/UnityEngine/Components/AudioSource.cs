// Stand-in for Unity's UnityEngine.AudioSource: plays nothing but records each play by clip name; a play state that ends after the clip's length.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Loop;
		/// <summary>
		/// Never read, so nothing plays on Awake; Unity plays the clip then when this is set.
		/// </summary>
		[SerializeField] private bool m_PlayOnAwake = true;

		// Runtime state: not copied by Instantiate.
		[System.NonSerialized] private bool m_Playing;
		[System.NonSerialized] private float m_StartTime;
		[System.NonSerialized] private float m_OneShotsEnd = float.NegativeInfinity;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool isPlaying
		{
			get { return MainPlaying() || Now < m_OneShotsEnd; }
		}

		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			Host.Record("Audio play " + m_Clip.name);
			m_Playing = true;
			m_StartTime = Now;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			Host.Record("Audio play " + clip.name);
			float end = Now + clip.length / System.Math.Max(0.0001f, System.Math.Abs(m_Pitch));
			if (end > m_OneShotsEnd)
			{
				m_OneShotsEnd = end;
			}
		}

		private bool MainPlaying()
		{
			if (!m_Playing || m_Clip == null)
			{
				return false;
			}
			if (m_Loop)
			{
				return true;
			}
			float elapsed = (Now - m_StartTime) * System.Math.Abs(m_Pitch);
			return elapsed < m_Clip.length;
		}

		private static float Now
		{
			get { return Time.realtimeSinceStartup; }
		}
	}
}
