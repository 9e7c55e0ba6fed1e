// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject with its lifecycle state.

namespace UnityEngine
{
	/// <summary>
	/// Holds a component's link to its GameObject and the lifecycle flags Engine reads; tag, name
	/// and the GetComponent calls go through the owning GameObject.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal ScriptInfo m_Info;
		internal bool m_Awoken;
		internal bool m_EnabledState;   // OnEnable ran and OnDisable has not since
		internal bool m_Started;
		internal bool m_StartQueued;
		internal bool m_Queued;         // waiting in a deferred Awake list

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		internal virtual bool EnabledFlag
		{
			get { return true; }
		}

		internal override string GetName()
		{
			return m_GameObject != null ? m_GameObject.m_Name : m_Name;
		}

		internal override void SetName(string value)
		{
			if (m_GameObject != null)
				m_GameObject.m_Name = value ?? "";
			else
				m_Name = value ?? "";
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override bool EnabledFlag
		{
			get { return m_Enabled; }
		}
	}
}
