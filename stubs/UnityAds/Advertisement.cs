// Stand-in for Unity Ads (UnityEngine.Advertisements): ready and ad results come on a later frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed = 0,
		Skipped = 1,
		Finished = 2
	}

	public class ShowOptions
	{
		public bool pause { get; set; }

		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool _initialized;
		private static bool _initializing;
		private static bool _showing;

		static Advertisement()
		{
			Host.Resetting += () =>
			{
				_initialized = false;
				_initializing = false;
				_showing = false;
			};
		}

		/// <summary>Unity Ads runs on the mobile players only.</summary>
		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android; }
		}

		public static bool isInitialized
		{
			get { return _initialized; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			Host.Record("UnityAds Initialize " + appId + (testMode ? " test" : string.Empty));
			if (_initialized || _initializing)
			{
				return;
			}
			_initializing = true;
			// A reset (Host.Reset) drops the calls queued here with the rest of the queue.
			Host.RunLater(() =>
			{
				_initializing = false;
				_initialized = true;
			});
		}

		/// <summary>Every zone has an ad ready once the SDK is initialized and no ad is playing.</summary>
		public static bool isReady(string zoneId)
		{
			return _initialized && !_showing;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Host.Record("UnityAds Show " + zoneId);
			Action<ShowResult> callback = options == null ? null : options.resultCallback;
			if (!isReady(zoneId))
			{
				Host.RunLater(() => Answer(callback, ShowResult.Failed, zoneId));
				return;
			}

			_showing = true;
			Host.RunLater(() =>
			{
				_showing = false;
				Answer(callback, ShowResult.Finished, zoneId);
			});
		}

		private static void Answer(Action<ShowResult> callback, ShowResult result, string zoneId)
		{
			Host.Record("UnityAds " + zoneId + " " + result);
			if (callback != null)
			{
				callback(result);
			}
		}
	}
}
