// Stand-in for Unity's native engine core: scene objects, script lifecycle, the player loop, destroys, invokes, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the scene's objects and components in lists and drives them frame by frame. Step runs
	/// one frame in this order: due RunLater actions, async ticks, pending Starts, fixed steps with
	/// physics and fixed-update coroutines, Update, invokes, coroutines, LateUpdate, OnGUI,
	/// end-of-frame coroutines, destroys and a pending scene load. Destroyed entries stay in the
	/// lists until Compact removes them. BeginDefer and EndDefer hold back Awake for objects built
	/// in a batch, such as a scene or an Instantiate, until the whole batch exists.
	/// </summary>
	internal static class Engine
	{
		// scene objects and components in creation order (assets are not listed)
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Component> s_UpdateList = new List<Component>();
		static readonly List<Component> s_FixedList = new List<Component>();
		static readonly List<Component> s_LateList = new List<Component>();
		static readonly List<Component> s_GuiList = new List<Component>();
		static readonly List<Component> s_PendingStart = new List<Component>();

		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();
		static readonly List<LaterEntry> s_Later = new List<LaterEntry>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();

		internal static int AssetDepth;
		static int s_DeferDepth;
		static List<Component> s_Deferred;
		static bool s_NeedsCompact;
		static int s_PendingLoad = -1;
		static bool s_FirstSceneLoaded;

		internal static bool InStep;
		internal static bool InFixed;
		internal static bool InEndOfFrame;
		internal static int FixedRounds;

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Due;
			public float Repeat;
			public bool Cancelled;
		}

		sealed class LaterEntry
		{
			public Action Action;
			public double Due;
			public bool Scaled;
			public int Frame;
		}

		// ---------------------------------------------------------------- registry

		internal static void RegisterObject(GameObject go)
		{
			go.m_IsAsset = AssetDepth > 0;
			if (!go.m_IsAsset)
				s_Objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			c.m_Info = ScriptInfo.Get(c.GetType());
			if (c.m_GameObject.m_IsAsset)
				return;
			s_Components.Add(c);
			ScriptInfo i = c.m_Info;
			if (i.Update != null)
				s_UpdateList.Add(c);
			if (i.FixedUpdate != null)
				s_FixedList.Add(c);
			if (i.LateUpdate != null)
				s_LateList.Add(c);
			if (i.OnGUI != null)
				s_GuiList.Add(c);
		}

		/// <summary>Scene objects in creation order (destroyed ones until the frame ends; don't mutate while iterating).</summary>
		internal static List<GameObject> SceneObjects()
		{
			return s_Objects;
		}

		internal static List<GameObject> RootObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					list.Add(go);
			return list;
		}

		internal static List<Object> FindObjects(Type type, bool firstOnly)
		{
			var result = new List<Object>();
			if (type == null)
				return result;
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in s_Objects)
				{
					if (go.m_Destroyed || !go.activeInHierarchy)
						continue;
					result.Add(go);
					if (firstOnly)
						return result;
				}
				if (type == typeof(GameObject))
					return result;
			}
			foreach (Component c in s_Components)
			{
				if (c.m_Destroyed || !type.IsInstanceOfType(c) || !c.m_GameObject.activeInHierarchy)
					continue;
				result.Add(c);
				if (firstOnly)
					return result;
			}
			return result;
		}

		static readonly Dictionary<Type, Type[]> s_Required = new Dictionary<Type, Type[]>();

		internal static Type[] RequiredComponents(Type t)
		{
			Type[] result;
			if (s_Required.TryGetValue(t, out result))
				return result;
			var list = new List<Type>();
			foreach (object a in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the m_Type0 of each RequireComponent is read here. Unity's attribute can
				// name up to three types, and all of them are added there.
				Type r = ((RequireComponent)a).m_Type0;
				if (r != null && !list.Contains(r))
					list.Add(r);
			}
			result = list.ToArray();
			s_Required[t] = result;
			return result;
		}

		internal static bool MatchesPath(GameObject go, string path)
		{
			if (path.IndexOf('/') < 0)
				return go.m_Name == path;
			bool absolute = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			Transform t = go.m_Transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.m_GameObject.m_Name != parts[i])
					return false;
				t = t.m_Parent;
			}
			return !absolute || t == null;
		}

		// ---------------------------------------------------------------- lifecycle

		static object Call(object target, MessageMethod m, object arg)
		{
			try
			{
				return m.Call(target, arg);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.m_GameObject.m_IsAsset)
				return;
			if (s_DeferDepth > 0)
			{
				Queue(c);
				return;
			}
			if (c.m_GameObject.activeInHierarchy)
				Wake(c);
		}

		static void Queue(Component c)
		{
			if (!c.m_Queued)
			{
				c.m_Queued = true;
				s_Deferred.Add(c);
			}
		}

		/// <summary>Awake (once), then OnEnable if the component is enabled and its object active.</summary>
		internal static void Wake(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject.m_Destroyed)
				return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c.m_Info.Awake != null)
					Call(c, c.m_Info.Awake, null);
				if (c.m_Destroyed)
					return;
			}
			if (!c.m_EnabledState && c.EnabledFlag && c.m_GameObject.activeInHierarchy && !c.m_GameObject.m_Destroyed)
			{
				c.m_EnabledState = true;
				if (!c.m_Started && !c.m_StartQueued)
				{
					if (c.m_Info.NeedsStart)
					{
						c.m_StartQueued = true;
						s_PendingStart.Add(c);
					}
					else
					{
						c.m_Started = true;
					}
				}
				if (c.m_Info.OnEnable != null)
					Call(c, c.m_Info.OnEnable, null);
			}
		}

		static void Disable(Component c)
		{
			if (!c.m_EnabledState)
				return;
			c.m_EnabledState = false;
			if (c.m_Info.OnDisable != null)
				Call(c, c.m_Info.OnDisable, null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_GameObject == null || b.m_GameObject.m_IsAsset || b.m_Destroyed)
				return;
			if (b.m_Enabled)
			{
				if (b.m_Awoken)
					Wake(b);
			}
			else
			{
				Disable(b);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset || go.m_Destroyed)
				return;
			if (nowActive)
				ActivateTree(go);
			else
				DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (s_DeferDepth > 0 && !c.m_Awoken)
					Queue(c);
				else
					Wake(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf)
					ActivateTree(child.m_GameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Disable(c);
				if (c is MonoBehaviour mb && mb.m_Coroutines.Count > 0)
					mb.StopAllCoroutines();
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf)
					DeactivateTree(child.m_GameObject);
		}

		/// <summary>The parent of an object changed: run OnEnable/OnDisable if its active state changed.</summary>
		internal static void HierarchyMoved(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now != wasActive)
				ActiveChanged(go, now);
		}

		// ---- deferred Awake (scene builders, Instantiate) ----

		internal static void BeginDefer()
		{
			if (s_DeferDepth++ == 0)
				s_Deferred = new List<Component>();
		}

		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0)
				return;
			List<Component> list = s_Deferred;
			s_Deferred = null;
			// the objects are now "deserialized": serialized fields never stay null (Unity's rule)
			foreach (Component c in list)
			{
				if (!c.m_Destroyed)
				{
					try
					{
						Serializer.Normalize(c);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			foreach (Component c in list)
			{
				c.m_Queued = false;
				if (c.m_Destroyed || c.m_GameObject.m_Destroyed)
					continue;
				if (c.m_GameObject.activeInHierarchy)
					Wake(c);
			}
		}

		// ---------------------------------------------------------------- destroying

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj is GameObject go && go.m_IsAsset || obj is Component ac && ac.m_GameObject != null && ac.m_GameObject.m_IsAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (t > 0f)
			{
				s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
				return;
			}
			if (!obj.m_DestroyQueued)
			{
				obj.m_DestroyQueued = true;
				s_PendingDestroy.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < s_DelayedDestroy.Count; i++)
			{
				KeyValuePair<Object, double> e = s_DelayedDestroy[i];
				if (Time.s_Time >= e.Value - 1e-6)
				{
					s_DelayedDestroy.RemoveAt(i--);
					if (!e.Key.m_Destroyed)
						ScheduleDestroy(e.Key, 0f);
				}
			}
			for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch)
				{
					o.m_DestroyQueued = false;
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				DestroyGameObject(go);
			}
			else if (obj is Transform tr)
			{
				Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					ScriptInfo info = ScriptInfo.Get(obj.GetType());
					if (info.OnDisable != null)
						Call(obj, info.OnDisable, null);
					if (info.OnDestroy != null)
						Call(obj, info.OnDestroy, null);
				}
				obj.m_Destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			if (!go.m_IsAsset)
			{
				if (go.activeInHierarchy)
					DeactivateTree(go);
				CallOnDestroyTree(go);
				if (go.m_Destroyed)
					return;
			}
			Transform t = go.m_Transform;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			MarkDestroyedTree(go);
			s_NeedsCompact = true;
		}

		static void CallOnDestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c.m_Awoken && !c.m_Destroyed && c.m_Info.OnDestroy != null)
					Call(c, c.m_Info.OnDestroy, null);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				CallOnDestroyTree(child.m_GameObject);
		}

		static void MarkDestroyedTree(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				c.m_EnabledState = false;
				if (c is MonoBehaviour mb)
				{
					if (mb.m_Coroutines.Count > 0)
						mb.StopAllCoroutines();
					CancelInvokes(mb, null);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
				MarkDestroyedTree(child.m_GameObject);
		}

		static void DestroyComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (go != null && !go.m_IsAsset)
			{
				Disable(c);
				if (c.m_Awoken && c.m_Info.OnDestroy != null)
					Call(c, c.m_Info.OnDestroy, null);
			}
			c.m_Destroyed = true;
			c.m_EnabledState = false;
			if (go != null)
				go.m_Components.Remove(c);
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				CancelInvokes(mb, null);
			}
			s_NeedsCompact = true;
		}

		internal static void Keep(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c)
				go = c.m_GameObject;
			if (go == null || go.m_IsAsset)
				return;
			if (go.m_Transform.m_Parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_Keep = true;
		}

		// ---------------------------------------------------------------- messages

		internal static bool SendMessage(GameObject go, string methodName, object value, bool valueGiven, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed)
					continue;
				MessageMethod m = c.m_Info.Pick(methodName, value, valueGiven);
				if (m == null)
					continue;
				any = true;
				Call(c, m, value);
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return any;
		}

		/// <summary>Sends a message to every awake component on an active object.</summary>
		internal static void SendToAll(string methodName, object value)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Destroyed || !c.m_Awoken || !c.m_GameObject.activeInHierarchy)
					continue;
				MessageMethod m = c.m_Info.Pick(methodName, value, value != null);
				if (m != null)
					Call(c, m, value);
			}
		}

		// ---------------------------------------------------------------- invokes

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			if (owner.m_Destroyed)
				return;
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + Math.Max(0f, time), Repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)owner && (method == null || e.Method == method))
					e.Cancelled = true;
		}

		static void RunInvokes()
		{
			int n = s_Invokes.Count;
			for (int i = 0; i < n; i++)
			{
				InvokeEntry e = s_Invokes[i];
				if (e.Cancelled)
					continue;
				if (e.Owner.m_Destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (Time.s_Time < e.Due - 1e-6)
					continue;
				if (e.Repeat > 0f)
					e.Due += e.Repeat;
				else
					e.Cancelled = true;
				MessageMethod m = e.Owner.m_Info.Pick(e.Method, null, false);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
					continue;
				}
				Call(e.Owner, m, null);
			}
			s_Invokes.RemoveAll(x => x.Cancelled);
		}

		// ---------------------------------------------------------------- async operations and scenes

		internal static void AddAsync(AsyncOperation op)
		{
			s_AsyncOps.Add(op);
		}

		static void TickAsync()
		{
			foreach (AsyncOperation op in s_AsyncOps.ToArray())
			{
				if (op.m_IsDone)
				{
					s_AsyncOps.Remove(op);
					continue;
				}
				if (op.m_CreatedFrame >= Time.s_FrameCount)
					continue;
				// A scene load reaches 0.9 progress one frame after it starts, whatever the scene
				// holds; 0.9 is Unity's hold point while allowSceneActivation is false. Any other
				// operation completes outright on that frame, unlike Unity, where loading takes as
				// long as the work needs.
				if (op.m_SceneIndex >= 0)
				{
					if (op.m_Progress < 0.9f)
						op.m_Progress = 0.9f;
				}
				else
				{
					try
					{
						op.Complete();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						op.m_IsDone = true;
					}
					s_AsyncOps.Remove(op);
				}
			}
		}

		internal static void RequestLoad(int index)
		{
			s_PendingLoad = index;
		}

		static void ProcessSceneLoad()
		{
			if (s_PendingLoad >= 0)
			{
				int index = s_PendingLoad;
				s_PendingLoad = -1;
				LoadSceneNow(index);
				return;
			}
			foreach (AsyncOperation op in s_AsyncOps.ToArray())
			{
				if (op.m_SceneIndex < 0 || op.m_IsDone || op.m_Progress < 0.9f || !op.m_AllowSceneActivation)
					continue;
				s_AsyncOps.Remove(op);
				LoadSceneNow(op.m_SceneIndex);
				op.m_Progress = 1f;
				op.m_IsDone = true;
				return;
			}
		}

		internal static void LoadSceneNow(int index)
		{
			Host.SceneEntry scene = Host.GetScene(index);
			if (scene == null)
			{
				Debug.LogError("Scene " + index + " couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_Keep)
					DestroyNow(go);
			Application.s_LoadedLevelName = scene.Name;
			BeginDefer();
			try
			{
				if (scene.Build != null)
					scene.Build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				EndDefer();
			}
			// As in Unity 5, the first scene of a launch gets no OnLevelWasLoaded.
			if (s_FirstSceneLoaded)
				SendToAll("OnLevelWasLoaded", index);
			s_FirstSceneLoaded = true;
			if (!InStep)
				Compact();
		}

		// ---------------------------------------------------------------- player loop

		internal static void RunLater(Action action, float delay, bool scaled)
		{
			if (action == null)
				return;
			s_Later.Add(new LaterEntry
			{
				Action = action,
				Due = (scaled ? Time.s_Time : Time.s_UnscaledTime) + Math.Max(0f, delay),
				Scaled = scaled,
				Frame = Time.s_FrameCount
			});
		}

		static void RunLaterDue()
		{
			List<LaterEntry> due = null;
			for (int i = 0; i < s_Later.Count; i++)
			{
				LaterEntry e = s_Later[i];
				double now = e.Scaled ? Time.s_Time : Time.s_UnscaledTime;
				if (e.Frame < Time.s_FrameCount && now >= e.Due - 1e-6)
				{
					(due ??= new List<LaterEntry>()).Add(e);
					s_Later.RemoveAt(i--);
				}
			}
			if (due == null)
				return;
			foreach (LaterEntry e in due)
			{
				try
				{
					e.Action();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 16 && s_PendingStart.Count > 0; pass++)
			{
				Component[] batch = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				bool any = false;
				foreach (Component c in batch)
				{
					// Destroyed in Awake (e.g. a singleton's duplicate): gone before its first frame, no Start.
					if (c.m_Destroyed || c.m_DestroyQueued || c.m_GameObject.m_DestroyQueued)
					{
						c.m_StartQueued = false;
						continue;
					}
					if (!c.m_EnabledState)
					{
						s_PendingStart.Add(c);
						continue;
					}
					c.m_StartQueued = false;
					c.m_Started = true;
					any = true;
					if (c.m_Info.Start != null)
					{
						object r = Call(c, c.m_Info.Start, null);
						if (r is IEnumerator e && c is MonoBehaviour mb && !c.m_Destroyed)
							mb.StartCoroutineInternal(e, null);
					}
				}
				if (!any)
					break;
			}
		}

		const int UPDATE = 0, FIXED = 1, LATE = 2, GUI_ = 3;

		static void RunList(List<Component> list, int which)
		{
			int n = list.Count;
			for (int i = 0; i < n; i++)
			{
				Component c = list[i];
				if (c.m_Destroyed || !c.m_EnabledState)
					continue;
				if (which != GUI_ && !c.m_Started)
					continue;
				MessageMethod m;
				switch (which)
				{
					case UPDATE: m = c.m_Info.Update; break;
					case FIXED: m = c.m_Info.FixedUpdate; break;
					case LATE: m = c.m_Info.LateUpdate; break;
					default: m = c.m_Info.OnGUI; break;
				}
				Call(c, m, null);
			}
		}

		static void RunCoroutines(int phase)
		{
			// phase 0: after Update; 1: end of frame; 2: after a fixed step
			int n = Coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = Coroutines[i];
				if (co.m_Done)
					continue;
				if (co.OwnerGone)
				{
					co.Stop();
					continue;
				}
				bool ready;
				if (phase == 0)
					ready = co.ReadyInFrame();
				else if (phase == 1)
					ready = co.m_Kind == Coroutine.WaitKind.EndOfFrame && Time.s_FrameCount >= co.m_TargetFrame;
				else
					ready = co.m_Kind == Coroutine.WaitKind.FixedUpdate && FixedRounds >= co.m_TargetFrame;
				if (ready)
					co.Advance();
			}
		}

		internal static void Step(float dt)
		{
			if (InStep)
				throw new InvalidOperationException("Host.Step was called from inside a frame");
			InStep = true;
			try
			{
				Time.BeginFrame(dt);
				Input.BeginFrame();
				RunLaterDue();
				TickAsync();
				RunStarts();

				float fdt = Time.s_FixedDeltaTime;
				if (fdt > 0f)
				{
					Time.s_FixedAccumulator += Time.s_DeltaTime;
					while (Time.s_FixedAccumulator >= fdt - 1e-6)
					{
						Time.s_FixedAccumulator -= fdt;
						Time.s_FixedTime += fdt;
						FixedRounds++;
						InFixed = true;
						try
						{
							RunList(s_FixedList, FIXED);
							try
							{
								Physics.Simulate(fdt);
							}
							catch (Exception e)
							{
								Debug.LogException(e);
							}
							RunCoroutines(2);
						}
						finally
						{
							InFixed = false;
						}
					}
				}

				RunList(s_UpdateList, UPDATE);
				RunInvokes();
				RunCoroutines(0);
				Host.RaiseTweenStep();
				RunList(s_LateList, LATE);
				GUI.BeginFrame();
				RunList(s_GuiList, GUI_);
				GUI.EndFrame();

				InEndOfFrame = true;
				try
				{
					RunCoroutines(1);
				}
				finally
				{
					InEndOfFrame = false;
				}
				ProcessDestroys();
				ProcessSceneLoad();
				Input.EndFrame();
			}
			finally
			{
				InStep = false;
				Compact();
			}
		}

		static void Compact()
		{
			Coroutines.RemoveAll(c => c.m_Done);
			if (!s_NeedsCompact)
				return;
			s_NeedsCompact = false;
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
			s_UpdateList.RemoveAll(c => c.m_Destroyed);
			s_FixedList.RemoveAll(c => c.m_Destroyed);
			s_LateList.RemoveAll(c => c.m_Destroyed);
			s_GuiList.RemoveAll(c => c.m_Destroyed);
			s_PendingStart.RemoveAll(c => c.m_Destroyed);
		}

		/// <summary>Host.Reset: every object gone, every queue emptied.</summary>
		internal static void Reset()
		{
			// As on quitting: every object is destroyed with OnDisable and OnDestroy, so scripts drop their static subscriptions.
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					DestroyNow(go);
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
					c.m_EnabledState = false;
				}
			}
			foreach (Component c in s_Components)
				c.m_Destroyed = true;
			foreach (Coroutine co in Coroutines)
				co.m_Done = true;
			s_Objects.Clear();
			s_Components.Clear();
			s_UpdateList.Clear();
			s_FixedList.Clear();
			s_LateList.Clear();
			s_GuiList.Clear();
			s_PendingStart.Clear();
			Coroutines.Clear();
			s_Invokes.Clear();
			s_AsyncOps.Clear();
			s_Later.Clear();
			s_PendingDestroy.Clear();
			s_DelayedDestroy.Clear();
			s_DeferDepth = 0;
			s_Deferred = null;
			AssetDepth = 0;
			s_PendingLoad = -1;
			s_FirstSceneLoaded = false;
			s_NeedsCompact = false;
			InFixed = false;
			InEndOfFrame = false;
			FixedRounds = 0;
		}
	}
}
