// Stand-in for Unity's UnityEngine.Animator: keeps parameters, speed and state; AddEvent (extra) raises clip events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Stand-in extra: one animation event (see AddEvent); prefabs may list them as "m_Events".
	[Serializable]
	public struct AnimatorEvent
	{
		public string trigger;
		public float delay;
		public string message;
	}

	public class Animator : Behaviour
	{
		[SerializeField] private float m_Speed = 1f;

		// Runtime state: not copied by Instantiate.
		[NonSerialized] private Dictionary<string, bool> m_Bools;
		[SerializeField] private List<AnimatorEvent> m_Events = new List<AnimatorEvent>();
		[NonSerialized] private string m_State = "";

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		// Stand-in extra: the name last passed to SetTrigger.
		public string currentState
		{
			get { return m_State; }
		}

		// Stand-in extra: when `trigger` is set, `message` is sent to the GameObject after `delay` scaled seconds.
		public void AddEvent(string trigger, float delay, string message)
		{
			// A new list each time: a clone made by Instantiate may share the old one.
			List<AnimatorEvent> events = m_Events == null ? new List<AnimatorEvent>() : new List<AnimatorEvent>(m_Events);
			AnimatorEvent e;
			e.trigger = trigger;
			e.delay = delay;
			e.message = message;
			events.Add(e);
			m_Events = events;
		}

		public void SetTrigger(string name)
		{
			m_State = name;
			RaiseEvents(name);
		}

		public void SetBool(string name, bool value)
		{
			if (m_Bools == null)
			{
				m_Bools = new Dictionary<string, bool>();
			}
			m_Bools[name] = value;
		}

		private void RaiseEvents(string trigger)
		{
			if (m_Events == null || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (AnimatorEvent e in m_Events)
			{
				if (e.trigger != trigger)
				{
					continue;
				}
				string message = e.message;
				Host.RunLater(delegate
				{
					if (this != null && enabled && gameObject.activeInHierarchy)
					{
						gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
					}
				}, e.delay, true);
			}
		}
	}
}
