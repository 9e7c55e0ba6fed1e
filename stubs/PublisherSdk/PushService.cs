// Stand-in for the publisher SDK's C# side of push notifications (global PushService): the event
// the Java SDK raises when a remote notification arrives, raised here by the host or a test.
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
}
