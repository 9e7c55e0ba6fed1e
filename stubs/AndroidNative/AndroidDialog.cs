// Stand-in for Android Native's pop-ups (AndroidDialog, AndroidMessage, AndroidDialogResult): open until the host or a test answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult
{
	YES = 0,
	NO = 1
}

/// <summary>Stand-in extra: what AndroidDialog and AndroidMessage share, and the open pop-ups the host answers.</summary>
public abstract class AndroidNativePopup
{
	private static readonly List<AndroidNativePopup> _open = new List<AndroidNativePopup>();

	static AndroidNativePopup()
	{
		Host.Resetting += () => _open.Clear();
	}

	protected AndroidNativePopup(string kind, string title, string message, string[] buttons)
	{
		Kind = kind;
		Title = title;
		Message = message;
		Buttons = buttons;
		_open.Add(this);
		Host.Record("AndroidNative " + kind + " \"" + title + "\" \"" + message + "\" [" + string.Join("|", buttons) + "]");
	}

	public event Action<AndroidDialogResult> ActionComplete;

	/// <summary>The pop-up on top (the last one opened and not answered), or null.</summary>
	public static AndroidNativePopup Current
	{
		get { return _open.Count > 0 ? _open[_open.Count - 1] : null; }
	}

	/// <summary>Every open pop-up, oldest first.</summary>
	public static IReadOnlyList<AndroidNativePopup> OpenPopups
	{
		get { return _open.AsReadOnly(); }
	}

	/// <summary>"dialog" or "message".</summary>
	public string Kind { get; private set; }

	public string Title { get; private set; }

	public string Message { get; private set; }

	/// <summary>The button labels, in order (a dialog: yes, no; a message: ok).</summary>
	public string[] Buttons { get; private set; }

	/// <summary>Presses a button by index (a dialog: 0 = yes, 1 = no; a message: 0 = ok, which answers YES).</summary>
	public void Answer(int button)
	{
		if (button < 0 || button >= Buttons.Length)
		{
			throw new ArgumentOutOfRangeException("button", "The " + Kind + " has " + Buttons.Length + " button(s)");
		}
		if (!_open.Remove(this))
		{
			throw new InvalidOperationException("The " + Kind + " \"" + Title + "\" is already answered");
		}
		Host.Record("AndroidNative " + Kind + " \"" + Title + "\" answered " + Buttons[button]);
		if (ActionComplete != null)
		{
			ActionComplete(button == 0 ? AndroidDialogResult.YES : AndroidDialogResult.NO);
		}
	}
}

public class AndroidDialog : AndroidNativePopup
{
	private AndroidDialog(string title, string message, string yes, string no)
		: base("dialog", title, message, new[] { yes, no })
	{
	}

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		return new AndroidDialog(title, message, yes, no);
	}
}

public class AndroidMessage : AndroidNativePopup
{
	private AndroidMessage(string title, string message, string ok)
		: base("message", title, message, new[] { ok })
	{
	}

	public static AndroidMessage Create(string title, string message, string ok)
	{
		return new AndroidMessage(title, message, ok);
	}
}
