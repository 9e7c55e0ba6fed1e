// Stand-in for Unity's UnityEngine.AudioSource: plays nothing; keeps clip, volume, loop and a play state
// that ends after the clip's length (unscaled time, like real audio).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;

        // Runtime state: not copied by Instantiate.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_StartTime;
        [System.NonSerialized] private float m_PausedAt;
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

        // Seconds into the current clip.
        public float time
        {
            get
            {
                if (!m_Playing)
                {
                    return 0f;
                }
                float elapsed = ((m_Paused ? m_PausedAt : Now) - m_StartTime) * System.Math.Abs(m_Pitch);
                float length = m_Clip != null ? m_Clip.length : 0f;
                if (m_Loop && length > 0f)
                {
                    return elapsed % length;
                }
                return System.Math.Min(elapsed, length);
            }
            set
            {
                m_StartTime = (m_Paused ? m_PausedAt : Now) - value / System.Math.Max(0.0001f, System.Math.Abs(m_Pitch));
            }
        }

        public bool isPlaying
        {
            get
            {
                if (m_Paused)
                {
                    return false;
                }
                return MainPlaying() || Now < m_OneShotsEnd;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Now;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotsEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (!m_Paused && (MainPlaying() || Now < m_OneShotsEnd))
            {
                m_Paused = true;
                m_PausedAt = Now;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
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
