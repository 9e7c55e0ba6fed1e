// Stand-in for the part of the Unity player the game never sees: scenes, the frame loop, test reset, log and field setters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class SceneEntry
		{
			public string Name;
			public Action Build;
		}

		static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();
		static readonly List<string> s_Events = new List<string>();

		// ---------------------------------------------------------------- scenes

		/// <summary>Registers a scene builder; its index is the order of registration (a re-registration keeps it).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("scene name is empty");
			int i = SceneIndex(name);
			if (i >= 0)
				s_Scenes[i].Build = build;
			else
				s_Scenes.Add(new SceneEntry { Name = name, Build = build });
		}

		/// <summary>Loads a registered scene at once (as a pending load processed now).</summary>
		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0)
				throw new ArgumentException("scene '" + name + "' is not registered");
			Engine.LoadSceneNow(i);
		}

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
				if (s_Scenes[i].Name == name)
					return i;
			return -1;
		}

		internal static SceneEntry GetScene(int index)
		{
			return index >= 0 && index < s_Scenes.Count ? s_Scenes[index] : null;
		}

		// ---------------------------------------------------------------- player loop

		/// <summary>One frame of dt unscaled seconds.</summary>
		public static void Step(float dt)
		{
			Engine.Step(dt);
		}

		/// <summary>Steps 1/60 s frames until that much simulated (unscaled) time has passed.</summary>
		public static void Run(float seconds)
		{
			const float dt = 1f / 60f;
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames; i++)
				Engine.Step(dt);
		}

		/// <summary>Steps 1/60 s frames until the condition holds or maxSeconds passed; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds * 60f - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (condition())
					return true;
				Engine.Step(1f / 60f);
			}
			return condition();
		}

		/// <summary>Raised once a frame after coroutines, before LateUpdate (tween stand-ins move here).</summary>
		public static event Action TweenStep;

		internal static void RaiseTweenStep()
		{
			Raise(TweenStep);
		}

		/// <summary>Calls each handler in turn; one that throws is logged and the others still run.</summary>
		static void Raise(Action handlers)
		{
			if (handlers == null)
				return;
			foreach (Action a in handlers.GetInvocationList())
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		/// <summary>Runs the action on a later frame once delaySeconds of unscaled (or scaled) time passed.</summary>
		public static void RunLater(Action action, float delaySeconds = 0f, bool scaledTime = false)
		{
			Engine.RunLater(action, delaySeconds, scaledTime);
		}

		/// <summary>Sends OnApplicationPause(paused) to every script.</summary>
		public static void SendApplicationPause(bool paused)
		{
			Engine.SendToAll("OnApplicationPause", paused);
		}

		/// <summary>The root objects of the scene (DontDestroyOnLoad ones included), in creation order.</summary>
		public static GameObject[] RootObjects()
		{
			return Engine.RootObjects().ToArray();
		}

		// ---------------------------------------------------------------- tests

		/// <summary>Raised at the end of Reset; stand-ins subscribe to clear their own state.</summary>
		public static event Action Resetting;

		/// <summary>Clears objects, queues, time, PlayerPrefs, Random and device values, then raises Resetting.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			PlayerPrefs.ClearMemory();
			Random.InitState(0);
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			GUI.Reset();
			Resources.ClearCache();
			s_Events.Clear();
			QuitRequested = false;
			Raise(Resetting);
		}

		// ---------------------------------------------------------------- output

		/// <summary>Where Debug.Log* lines and recorded events are written (default: the console).</summary>
		public static Action<string> Log = Console.WriteLine;

		internal static void Write(string line)
		{
			Action<string> log = Log;
			if (log != null)
				log(line);
		}

		/// <summary>A service stand-in records an event: added to Events and logged.</summary>
		public static void Record(string what)
		{
			s_Events.Add(what);
			Write("[Event] " + what);
		}

		public static List<string> Events
		{
			get { return s_Events; }
		}

		public static bool QuitRequested { get; set; }

		// ---------------------------------------------------------------- serialized fields

		/// <summary>Sets a serialized field (on stand-ins any field or settable property), converted as the prefab loader does.</summary>
		public static void Set(Component component, string field, object value)
		{
			if (Object.IsNull(component))
				throw new ArgumentNullException("component");
			Serializer.SetMember(component, field, value, Serializer.SceneContext(component));
		}

		/// <summary>Sets serialized fields from JSON by the prefab rules; {"ref":"path"} also finds scene paths.</summary>
		public static void SetJson(Component component, string json)
		{
			if (Object.IsNull(component))
				throw new ArgumentNullException("component");
			Serializer.ApplyJson(component, json, Serializer.SceneContext(component));
		}
	}
}
