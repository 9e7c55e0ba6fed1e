// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of game scripts, with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each coroutine is recorded both in m_Coroutines, which the Stop methods scan, and in
	/// Engine.Coroutines. It is advanced once at once, so it runs to its first yield inside
	/// StartCoroutine.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal void InitFields()
		{
			if (m_Coroutines == null)
				m_Coroutines = new List<Coroutine>();
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineInternal(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (string.IsNullOrEmpty(methodName))
				throw new ArgumentNullException("methodName");
			MessageMethod m = ScriptInfo.Get(GetType()).Pick(methodName, value, value != null);
			if (m == null || !m.ReturnsEnumerator)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanRunCoroutines())
				return ReportInactive();
			object result;
			try
			{
				result = m.Call(this, value);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
			return StartCoroutineInternal(result as IEnumerator, methodName);
		}

		bool CanRunCoroutines()
		{
			return !m_Destroyed && m_GameObject != null && !m_GameObject.m_IsAsset && !m_GameObject.m_Destroyed
				&& m_GameObject.activeInHierarchy;
		}

		Coroutine ReportInactive()
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return null;
		}

		internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (!CanRunCoroutines())
				return ReportInactive();
			var co = new Coroutine(this, routine, methodName);
			m_Coroutines.Add(co);
			Engine.Coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return;
			foreach (Coroutine co in m_Coroutines.ToArray())
				if (ReferenceEquals(co.m_Root, routine))
					co.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
				if (co.m_MethodName == methodName)
					co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
				co.Stop();
		}

		// ---- invokes ----

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, 0f);
		}
	}
}
