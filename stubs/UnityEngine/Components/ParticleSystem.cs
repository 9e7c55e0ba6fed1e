// Stand-in for Unity's UnityEngine.ParticleSystem: emits nothing; a play state (non-looping stops after its duration).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField] private float m_Duration = 5f;
		[SerializeField] private bool m_Loop = true;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private float m_EmissionRate = 10f;
		[SerializeField] private float m_StartDelay;
		[SerializeField] private float m_StartLifetime = 5f;
		[SerializeField] private float m_PlaybackSpeed = 1f;

		private enum State
		{
			Unstarted,
			Playing,
			Stopped
		}

		// Runtime state: not copied by Instantiate.
		[NonSerialized] private State m_State = State.Unstarted;
		[NonSerialized] private float m_StartTime;

		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }

		public bool isPlaying { get { return Current() == State.Playing; } }
		public bool isStopped { get { return Current() == State.Stopped; } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (Current() != State.Playing)
			{
				m_StartTime = Time.time;
			}
			m_State = State.Playing;
			ForChildren(withChildren, delegate(ParticleSystem p) { p.Play(false); });
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_State = State.Stopped;
			ForChildren(withChildren, delegate(ParticleSystem p) { p.Stop(false); });
		}

		// Before any call a system plays from the first look if playOnAwake; a finished non-looping one is stopped.
		private State Current()
		{
			if (m_State == State.Unstarted)
			{
				// The play clock of a playOnAwake system starts at this first query, unlike Unity,
				// which starts playing when the object wakes, so a system first checked late stops
				// later here.
				m_State = m_PlayOnAwake ? State.Playing : State.Stopped;
				m_StartTime = Time.time;
			}
			if (m_State == State.Playing && !m_Loop && m_PlaybackSpeed > 0f
				&& (Time.time - m_StartTime) * m_PlaybackSpeed >= m_StartDelay + m_Duration + m_StartLifetime)
			{
				m_State = State.Stopped;
			}
			return m_State;
		}

		private void ForChildren(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren)
			{
				return;
			}
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
			{
				if (p != null && (object)p != (object)this)
				{
					action(p);
				}
			}
		}
	}
}
