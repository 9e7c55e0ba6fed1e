// Stand-in for the Google Analytics plugin's GoogleAnalytics client: records every event hit (Host.Record) in a list.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GoogleAnalytics
{
	/// <summary>Stand-in extra: one event hit.</summary>
	public sealed class EventHit
	{
		public EventHit(string category, string action, string label, int value, string levelName)
		{
			Category = category;
			Action = action;
			Label = label;
			Value = value;
			LevelName = levelName;
		}

		public string Category { get; private set; }

		public string Action { get; private set; }

		public string Label { get; private set; }

		/// <summary>-1 when no value was sent.</summary>
		public int Value { get; private set; }

		/// <summary>The loaded level's name when the hit asked to track it, else null.</summary>
		public string LevelName { get; private set; }

		public override string ToString()
		{
			string text = Category + "/" + Action;
			if (!string.IsNullOrEmpty(Label)) text += " label=" + Label;
			if (Value >= 0) text += " value=" + Value.ToString(CultureInfo.InvariantCulture);
			if (LevelName != null) text += " level=" + LevelName;
			return text;
		}
	}

	static GoogleAnalytics()
	{
		Host.Resetting += () => Client = new GoogleAnalytics();
	}

	private GoogleAnalytics()
	{
		Hits = new List<EventHit>();
	}

	public static GoogleAnalytics Client { get; private set; } = new GoogleAnalytics();

	/// <summary>Stand-in extra: the event hits sent, in order.</summary>
	public List<EventHit> Hits { get; private set; }

	public void SendEventHit(string category, string action, string label = "", int val = -1, bool trackLevelName = false)
	{
		var hit = new EventHit(category, action, label, val, trackLevelName ? Application.loadedLevelName : null);
		Hits.Add(hit);
		Host.Record("GoogleAnalytics event " + hit);
	}
}
