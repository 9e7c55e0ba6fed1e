// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState and AnimationClip: a timed play state per clip.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public AnimationClip()
		{
		}
	}

	public class AnimationState
	{
		public AnimationState()
		{
			speed = 1f;
			weight = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public int layer { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] private AnimationClip m_Clip;
		[SerializeField] private AnimationClip[] m_Animations = new AnimationClip[0];

		[NonSerialized] private Dictionary<string, AnimationState> m_States;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public AnimationState this[string name]
		{
			get { return State(name, false); }
		}

		public bool Play()
		{
			if (m_Clip == null)
			{
				return false;
			}
			return Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = State(animation, false);
			if (s == null)
			{
				return false;
			}
			StopAllStates();
			s.enabled = true;
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States().Values).GetEnumerator();
		}

		private void StopAllStates()
		{
			if (m_States == null)
			{
				return;
			}
			foreach (AnimationState s in m_States.Values)
			{
				s.enabled = false;
			}
		}

		private Dictionary<string, AnimationState> States()
		{
			if (m_States == null)
			{
				m_States = new Dictionary<string, AnimationState>();
				if (m_Clip != null)
				{
					Add(m_Clip);
				}
				if (m_Animations != null)
				{
					foreach (AnimationClip c in m_Animations)
					{
						if (c != null)
						{
							Add(c);
						}
					}
				}
			}
			return m_States;
		}

		private void Add(AnimationClip c)
		{
			string key = c.name ?? "";
			if (!m_States.ContainsKey(key))
			{
				AnimationState s = new AnimationState();
				s.name = key;
				s.clip = c;
				m_States[key] = s;
			}
		}

		private AnimationState State(string name, bool create)
		{
			Dictionary<string, AnimationState> states = States();
			AnimationState s;
			if (name != null && states.TryGetValue(name, out s))
			{
				return s;
			}
			if (m_Clip != null && (m_Clip.name ?? "") == (name ?? "") && !states.ContainsKey(m_Clip.name ?? ""))
			{
				Add(m_Clip);
				return states[m_Clip.name ?? ""];
			}
			if (!create || name == null)
			{
				return null;
			}
			s = new AnimationState();
			s.name = name;
			states[name] = s;
			return s;
		}
	}
}
