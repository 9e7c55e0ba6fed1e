/*
 * Static analytics helper that sends events to GoogleAnalytics. CheckFirstStart hooks rich-media
 * and push callbacks so they are logged as RICHMEDIA and PUSH events tagged with the current level
 * or the push payload, and it sets a first-start flag in PlayerPrefs.
 */
using UnityEngine;

public class StatisticController
{
    private static string FirstStartPrefs = "STATISTIC_FIRST_START";

    public static void LogEvent(string eventCatagory, string eventAction, string eventLabel = "", long eventValue = 0)
    {
        // eventValue is cast from long to int unchecked, so values above int.MaxValue wrap around.
        GoogleAnalytics.Client.SendEventHit(eventCatagory, eventAction, eventLabel, (int)eventValue, true);
    }

    public static void CheckFirstStart()
    {
        // Adds handlers on each call, so calling this twice logs each callback twice.
        RichMediaService.didShowEvent += ShowRichMedia;
        RichMediaService.didCloseEvent += CloseRichMedia;
        PushService.didReceiveRemoteNotificationEvent += ReceiveRemoteNotification;

        // Only records that a first start happened; nothing else depends on it here.
        if (PlayerPrefs.GetInt(FirstStartPrefs, 0) == 0)
        {
            PlayerPrefs.SetInt(FirstStartPrefs, 1);
        }
    }

    private static void ShowRichMedia(string result)
    {
        // A show is logged only when the result is null or empty.
        if (string.IsNullOrEmpty(result))
        {
            LogEvent("RICHMEDIA", "show_rm_banner", Application.loadedLevelName);
        }
    }

    private static void CloseRichMedia(string result)
    {
        // Only the exact string "clicked" counts as a tap; any other result, including null, is
        // logged as a close.
        if (result == "clicked")
        {   LogEvent("RICHMEDIA", "tap_rm_banner", Application.loadedLevelName);
        }
        else
        {
            LogEvent("RICHMEDIA", "close_rm_banner", Application.loadedLevelName);
        }
    }

    private static void ReceiveRemoteNotification(string result)
    {
        if (!string.IsNullOrEmpty(result))
        {
            // The payload is prefixed with "ru_" in the label; for example, "42" becomes "ru_42".
            LogEvent("PUSH", "server", string.Format("ru_{0}", result));
        }
    }
}
