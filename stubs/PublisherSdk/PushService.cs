// Stand-in for the publisher SDK's C# side of push notifications (global PushService).
using System;
using UnityEngine;

public static class PushService
{
	static PushService()
	{
		Host.Resetting += () => didReceiveRemoteNotificationEvent = null;
	}

	/// <summary>Raised with the notification's payload (the campaign id) when one arrives.</summary>
	public static event Action<string> didReceiveRemoteNotificationEvent;

	/// <summary>Stand-in extra: a push arrives with this payload; didReceiveRemoteNotificationEvent is raised.</summary>
	public static void StandInReceive(string payload)
	{
		Host.Record("Push received " + payload);
		if (didReceiveRemoteNotificationEvent != null)
		{
			didReceiveRemoteNotificationEvent(payload);
		}
	}
}
