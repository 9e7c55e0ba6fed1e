// Stand-in for Unity's coroutine types: yield instructions, Coroutine, AsyncOperation and ResourceRequest.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A Coroutine keeps a stack of nested enumerators and records what its last yield waits for.
	/// Engine checks ReadyInFrame after Update, checks end-of-frame waits at the frame's end,
	/// checks fixed-update waits after each fixed step, and calls Advance when a wait is over.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		internal bool m_AllowSceneActivation = true;
		internal int m_CreatedFrame;
		internal int m_SceneIndex = -1;

		internal AsyncOperation()
		{
			m_CreatedFrame = Time.s_FrameCount;
		}

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}

		internal virtual void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal string m_Path;
		internal Type m_Type;
		internal Object m_Asset;

		internal ResourceRequest(string path, Type type)
		{
			m_Path = path;
			m_Type = type;
		}

		public Object asset
		{
			get
			{
				if (!m_IsDone)
					Complete();
				return m_Asset;
			}
		}

		internal override void Complete()
		{
			if (m_IsDone)
				return;
			m_Asset = Resources.Load(m_Path, m_Type);
			base.Complete();
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind { NextFrame, Seconds, EndOfFrame, FixedUpdate, Custom, Coroutine, Async }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
		internal WaitKind m_Kind;
		internal double m_ResumeAt;
		internal int m_TargetFrame;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done;
		List<Coroutine> m_Waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			m_Owner = owner;
			m_Root = root;
			m_MethodName = methodName;
			m_Stack.Add(root);
		}

		internal void Stop()
		{
			if (m_Done)
				return;
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
			m_Stack.Clear();
			m_Wait = null;
		}

		internal bool OwnerGone
		{
			get
			{
				return m_Owner.m_Destroyed || m_Owner.m_GameObject == null || m_Owner.m_GameObject.m_Destroyed
					|| !m_Owner.m_GameObject.activeInHierarchy;
			}
		}

		/// <summary>Runs the routine up to its next yield (the current wait is over).</summary>
		internal void Advance()
		{
			m_Frame = Time.s_FrameCount;
			int nested = 0;
			while (!m_Done)
			{
				IEnumerator top = m_Stack[m_Stack.Count - 1];
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_Done)
					return;
				if (!more)
				{
					m_Stack.RemoveAt(m_Stack.Count - 1);
					if (m_Stack.Count == 0)
					{
						Stop();
						ResumeWaiters();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner && !(y is CustomYieldInstruction))
				{
					if (++nested > 10000)
					{
						Debug.LogError("Coroutine nests too deep");
						Stop();
						return;
					}
					m_Stack.Add(inner);
					continue;
				}
				SetWait(y);
				return;
			}
		}

		/// <summary>Coroutines that yielded this one continue as soon as it finishes (as in Unity).</summary>
		void ResumeWaiters()
		{
			if (m_Waiters == null)
				return;
			List<Coroutine> waiters = m_Waiters;
			m_Waiters = null;
			foreach (Coroutine w in waiters)
			{
				if (w.m_Done || w.m_Kind != WaitKind.Coroutine || !ReferenceEquals(w.m_Wait, this))
					continue;
				if (w.OwnerGone)
					w.Stop();
				else
					w.Advance();
			}
		}

		void SetWait(object y)
		{
			m_Wait = y;
			if (y == null)
				m_Kind = WaitKind.NextFrame;
			else if (y is WaitForSeconds ws)
			{
				m_Kind = WaitKind.Seconds;
				m_ResumeAt = Time.s_Time + ws.m_Seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				m_Kind = WaitKind.EndOfFrame;
				m_TargetFrame = Engine.InStep && !Engine.InEndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
			}
			else if (y is WaitForFixedUpdate)
			{
				m_Kind = WaitKind.FixedUpdate;
				m_TargetFrame = Engine.FixedRounds + 1;
			}
			else if (y is CustomYieldInstruction)
				m_Kind = WaitKind.Custom;
			else if (y is Coroutine inner)
			{
				m_Kind = WaitKind.Coroutine;
				if (!inner.m_Done)
					(inner.m_Waiters ?? (inner.m_Waiters = new List<Coroutine>())).Add(this);
			}
			else if (y is AsyncOperation)
				m_Kind = WaitKind.Async;
			else
				m_Kind = WaitKind.NextFrame;
		}

		/// <summary>Whether the wait is over in the coroutine phase of the current frame.</summary>
		internal bool ReadyInFrame()
		{
			if (m_Frame >= Time.s_FrameCount)
				return false;
			switch (m_Kind)
			{
				case WaitKind.NextFrame:
					return true;
				case WaitKind.Seconds:
					return Time.s_Time >= m_ResumeAt - 1e-6;
				case WaitKind.Custom:
					try
					{
						return !((CustomYieldInstruction)m_Wait).keepWaiting;
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						Stop();
						return false;
					}
				case WaitKind.Coroutine:
					return ((Coroutine)m_Wait).m_Done;
				case WaitKind.Async:
					return ((AsyncOperation)m_Wait).m_IsDone;
				default:
					return false;
			}
		}
	}
}
