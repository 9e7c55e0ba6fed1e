// Stand-in for Unity's UnityEngine.Application (platform, reachability, paths, scene loads, OpenURL, Quit) and SceneManager.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		static string s_PersistentDataPath;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static string version { get; set; } = "1.0";

		/// <summary>Where PlayerPrefs and caches are written (host setting); unset, a temp folder and no PlayerPrefs file.</summary>
		public static string persistentDataPath
		{
			get { return s_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-data"); }
			set { s_PersistentDataPath = string.IsNullOrEmpty(value) ? null : value; }
		}

		internal static bool PersistentDataPathSet
		{
			get { return s_PersistentDataPath != null; }
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		public static void LoadLevel(string name)
		{
			int index = Host.SceneIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.RequestLoad(index);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			int index = Host.SceneIndex(levelName);
			var op = new AsyncOperation();
			if (index < 0)
			{
				Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
				op.m_IsDone = true;
				op.m_Progress = 1f;
				return op;
			}
			op.m_SceneIndex = index;
			Engine.AddAsync(op);
			return op;
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded, unlike Unity, which opens it with the device's browser or
			// handler.
			Host.Record("OpenURL " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.SendToAll("OnApplicationQuit", null);
			// The process keeps running and only Host.QuitRequested is set, unlike a Unity player,
			// which shuts down.
			Host.QuitRequested = true;
			Host.Record("Quit");
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			s_LoadedLevelName = "";
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_Name;

		internal Scene(string name)
		{
			m_Name = name;
		}

		public string name
		{
			get { return m_Name ?? ""; }
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene(Application.s_LoadedLevelName);
		}
	}
}
