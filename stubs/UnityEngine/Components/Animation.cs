// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState and AnimationClip: a timed play state per clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Clip;

		[NonSerialized] private Dictionary<string, AnimationState> m_States;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in m_States.Values)
			{
				other.enabled = false;
			}
			s.enabled = true;
			return true;
		}

		// The state of a clip the component has had, made when the clip is first asked for.
		private AnimationState State(string name)
		{
			if (m_States == null)
			{
				m_States = new Dictionary<string, AnimationState>();
			}
			AnimationState s;
			if (name != null && m_States.TryGetValue(name, out s))
			{
				return s;
			}
			if (m_Clip == null || m_Clip.name != name)
			{
				return null;
			}
			s = new AnimationState();
			s.name = name;
			s.clip = m_Clip;
			m_States[name] = s;
			return s;
		}
	}
}
