// Stand-in for the Flurry analytics plugin (KHD.FlurryAnalytics): records every event (Host.Record) in a list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics
	{
		/// <summary>Stand-in extra: one logged event.</summary>
		public sealed class LoggedEvent
		{
			public LoggedEvent(string name, Dictionary<string, string> parameters, bool isTimed)
			{
				Name = name;
				Parameters = parameters;
				IsTimed = isTimed;
			}

			public string Name { get; private set; }

			/// <summary>The event's parameters (empty for LogEvent).</summary>
			public Dictionary<string, string> Parameters { get; private set; }

			public bool IsTimed { get; private set; }

			public override string ToString()
			{
				if (Parameters.Count == 0)
				{
					return Name;
				}
				return Name + " {" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}";
			}
		}

		static FlurryAnalytics()
		{
			Host.Resetting += () => Instance = new FlurryAnalytics();
		}

		private FlurryAnalytics()
		{
			Events = new List<LoggedEvent>();
		}

		public static FlurryAnalytics Instance { get; private set; } = new FlurryAnalytics();

		/// <summary>Stand-in extra: the events logged, in order.</summary>
		public List<LoggedEvent> Events { get; private set; }

		/// <summary>Stand-in extra: StartSession was called.</summary>
		public bool SessionStarted { get; private set; }

		/// <summary>Stand-in extra: the version given to SetAppVersion.</summary>
		public string AppVersion { get; private set; }

		public void SetAppVersion(string version)
		{
			AppVersion = version;
			Host.Record("Flurry SetAppVersion " + version);
		}

		/// <summary>
		/// sendErrorsToFlurry is ignored here, unlike the plugin, which passes it to the Flurry
		/// SDK.
		/// </summary>
		public void StartSession(string iOSApiKey, string androidApiKey, bool sendErrorsToFlurry)
		{
			SessionStarted = true;
			Host.Record("Flurry StartSession " + (Application.platform == RuntimePlatform.Android ? androidApiKey : iOSApiKey));
		}

		public void LogEvent(string eventName, bool isTimed = false)
		{
			Log(new LoggedEvent(eventName, new Dictionary<string, string>(), isTimed));
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed = false)
		{
			var copy = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
			Log(new LoggedEvent(eventName, copy, isTimed));
		}

		/// <summary>
		/// Events stay in Events and the record; none reaches Flurry, unlike the plugin.
		/// </summary>
		private void Log(LoggedEvent logged)
		{
			Events.Add(logged);
			Host.Record("Flurry LogEvent " + logged + (logged.IsTimed ? " (timed)" : string.Empty));
		}
	}
}
