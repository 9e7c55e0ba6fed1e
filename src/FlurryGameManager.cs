/*
 * Persistent singleton that starts a Flurry analytics session at Start. It logs FirstLaunch once,
 * using GlobalValues.IsFirstStart as the guard, and forwards game events to Flurry.
 */
using KHD;
using UnityEngine;
using System.Collections.Generic;

public class FlurryGameManager : MonoBehaviour
{
    private const string _flurryKey = "YOUR_FLURRY_API_KEY";

    public static FlurryGameManager instance;

    void Awake()
    {
        // A later copy destroys itself and returns, so instance keeps pointing at the first
        // manager.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
       
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        FlurryAnalytics.Instance.SetAppVersion(Application.version);
        FlurryAnalytics.Instance.StartSession(_flurryKey, "insert_android_key", true);
        if (GlobalValues.IsFirstStart)
        {
            FlurryAnalytics.Instance.LogEvent(FlurryEvent.FirstLaunch.ToString(), false);
            // Clearing the flag here stops FirstLaunch from being logged again on later starts.
            GlobalValues.IsFirstStart = false;
        }
    }

    public void PushEvent(string eventName, bool eventState)
    {
        // The bool is added to the event name; for example, ("TapBuy", true) logs "TapBuy_True".
        FlurryAnalytics.Instance.LogEvent(eventName + "_" + eventState);
    }

    public void PushEvent(string eventName, Dictionary<string, string> eventParams)
    {
        FlurryAnalytics.Instance.LogEventWithParameters(eventName, eventParams);
    }

    /// <summary>
    /// Start turns these names into logged event names with ToString, so renaming a member changes
    /// the analytics name.
    /// </summary>
    public enum FlurryEvent
    {
        InApp = 0,
        TapBuy,
        BuyAppleSuccess,
        BuyServerSuccess,
        TapAnotherApp,
        FirstLaunch,
        TapSocial
    }
}
