// Stand-in for the publisher SDK's C# side of rich media (global RichMediaService): banner show and close events.
using System;
using UnityEngine;

public static class RichMediaService
{
	/// <summary>The Java class whose instance shows the banner.</summary>
	public const string JavaClassName = "com.cytavan.sdk.richmedia.AMRichMedia";

	private static AndroidJavaObject _showing;

	static RichMediaService()
	{
		Host.Resetting += () =>
		{
			_showing = null;
			didShowEvent = null;
			didCloseEvent = null;
		};
	}

	/// <summary>Raised when the banner appears; the argument is empty when it showed normally.</summary>
	public static event Action<string> didShowEvent;

	/// <summary>Raised when the banner closes: "clicked" when the user tapped it, else "closed".</summary>
	public static event Action<string> didCloseEvent;

	/// <summary>Stand-in extra: a banner is on screen.</summary>
	public static bool StandInIsShowing
	{
		get { return _showing != null; }
	}

	/// <summary>Stand-in extra: the SDK raises didShowEvent with this result (a banner shown).</summary>
	public static void StandInShow(string result = "")
	{
		Host.Record("RichMedia shown" + (string.IsNullOrEmpty(result) ? string.Empty : " " + result));
		if (didShowEvent != null)
		{
			didShowEvent(result);
		}
	}

	/// <summary>Stand-in extra: the user closes the banner ("clicked" when tapped); didCloseEvent is raised.</summary>
	public static void StandInClose(string result = "closed")
	{
		if (_showing != null)
		{
			_showing.SetFlag("isShowing", false);
			_showing = null;
		}
		Host.Record("RichMedia closed " + result);
		if (didCloseEvent != null)
		{
			didCloseEvent(result);
		}
	}

	internal static void JavaShown(AndroidJavaObject richMedia)
	{
		if (_showing != null)
		{
			return;
		}
		_showing = richMedia;
		Host.RunLater(() =>
		{
			if (_showing == richMedia)
			{
				StandInShow(string.Empty);
			}
		});
	}
}
