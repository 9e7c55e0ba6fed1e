// Stand-in for Unity's UnityEngine.GameObject: components, active state down the hierarchy, tags, layers, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Each object keeps only its own m_ActiveSelf, and activeInHierarchy walks the parent chain on
	/// every read. SetActive notifies Engine only when that walk gives a different answer before
	/// and after the change.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		internal bool m_IsAsset;
		internal bool m_Keep;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name ?? "";
			Engine.RegisterObject(this);
			m_Transform = (Transform)AddComponentInternal(typeof(Transform), false);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components == null)
				return;
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
				Engine.ActiveChanged(this, now);
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here, and null or empty becomes "Untagged". Unity instead
			// rejects a tag that is not defined in its tag manager.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
			// other value.
			set { m_Layer = value; }
		}

		public bool CompareTag(string tag)
		{
			// This is a plain string comparison, so a tag that is not defined simply gives false.
			// Unity logs an error for an undefined tag.
			return m_Tag == tag;
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed)
				throw new InvalidOperationException("AddComponent on a destroyed GameObject '" + m_Name + "'");
			return AddComponentInternal(componentType, true);
		}

		internal Component AddComponentInternal(Type componentType, bool requirements)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a Component type");
				return null;
			}
			if (componentType.IsAbstract || componentType.IsInterface || componentType.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: can't add the abstract type '" + componentType.Name + "' to '" + m_Name + "'");
				return null;
			}
			if (componentType == typeof(Transform) && m_Transform != null)
				return m_Transform;
			if (requirements)
				AddRequired(componentType);
			Component c = Serializer.HasConstructor(componentType)
				? (Component)Activator.CreateInstance(componentType, true)
				: NewWithoutConstructor(componentType);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.RegisterComponent(c);
			Engine.ComponentAdded(c);
			return c;
		}

		/// <summary>Adds the [RequireComponent] types of componentType that this object lacks.</summary>
		internal void AddRequired(Type componentType)
		{
			foreach (Type req in Engine.RequiredComponents(componentType))
				if (GetComponent(req) == null && !req.IsAbstract && !req.IsInterface)
					AddComponentInternal(req, true);
		}

		static Component NewWithoutConstructor(Type t)
		{
			var c = (Component)RuntimeHelpers.GetUninitializedObject(t);
			c.m_InstanceId = NextInstanceId();
			c.m_Name = "";
			if (c is Behaviour b)
				b.m_Enabled = true;
			if (c is MonoBehaviour mb)
				mb.InitFields();
			return c;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < m_Components.Count; i++)
				if (m_Components[i] is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			if (type == null)
				return null;
			for (int i = 0; i < m_Components.Count; i++)
				if (type.IsInstanceOfType(m_Components[i]))
					return m_Components[i];
			return null;
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Type t = m_Components[i].GetType();
				if (t.Name == type || t.FullName == type)
					return m_Components[i];
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c is T t ? t : default(T);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return FindInChildren(this, type, includeInactive);
		}

		static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return null;
			Component c = go.GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				c = FindInChildren(child.m_GameObject, type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(this, includeInactive, c =>
			{
				if (c is T t)
					list.Add(t);
			});
			return list.ToArray();
		}

		static void CollectInChildren(GameObject go, bool includeInactive, Action<Component> visit)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
				visit(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				CollectInChildren(child.m_GameObject, includeInactive, visit);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		// ---- finding ----

		/// <summary>An active object by name, or by path ("A/B", "/Root/Child").</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (Engine.MatchesPath(go, name))
					return go;
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
