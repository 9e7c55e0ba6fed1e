/*
 * Loads scenes asynchronously and can hold scene activation until a full-screen ad closes. The
 * static LoadLevel uses the instance saved in Awake. It disables tk2d UI cameras and starts the
 * load with activation held. Loads that request ads are counted in a static field. From the fourth
 * such load on, a video ad is tried before an interstitial, and closing the ad resets the count
 * and lets the scene activate. Otherwise activation is allowed at once.
 */
using System;
using UnityEngine;

public class LevelChanger : MonoBehaviour
{
    #region constants
    private const string GUICameraTag = "GUICamera";
    private const int NO_AD_LIMIT = 4;
    #endregion

    private AsyncOperation _asyncOperation;
    /// <summary>
    /// Static, so all instances share the count and it survives scene loads.
    /// </summary>
    private static int _gameLevelTransitions;
    /// <summary>
    /// Set to false by the first accepted load and never set back in this class, so later LoadLevel
    /// calls on this instance do nothing.
    /// </summary>
    private bool _isLoadEnable = true;

    void Awake()
    {
        _instance = this;
    }

    private static LevelChanger _instance = null;

    public static void LoadLevel(LevelChangerLoadConfig loadConfig)
    {
        // Needs Awake to have run on some LevelChanger, because _instance is only set there.
        if (_instance._isLoadEnable)
        {
            string levelName = LevelsDictionary.GetLevelName(loadConfig.Level);

            if (!string.IsNullOrEmpty(levelName))
            {
                _instance._isLoadEnable = false;

                //disable all GUI cameras on scene
                var uiCameras = FindObjectsOfType<tk2dUICamera>();

                foreach (var cam in uiCameras)
                {
                    cam.enabled = false;
                }

                _instance.StartLoadLevel(levelName, loadConfig.ShowAD);
            }
        }
    }

    private void StartLoadLevel(string levelName, bool showAd)
    {
        _asyncOperation = Application.LoadLevelAsync(levelName);
        // Holding activation lets the scene load in the background while an ad plays, and
        // AllowSceneActivation releases it.
        _asyncOperation.allowSceneActivation = false;

        if (showAd)
        {
            _gameLevelTransitions++;
        }

        // With the count at 3, the next ad-requesting load raises it to 4 and CanShowAd passes. If
        // neither ad type is available, the count keeps rising and the next such load tries again.
        if (showAd && AdvertismentController.IsVideoAdAvailable() && CanShowAd())
        {
            AdvertismentController.ShowVideoAd();
            // The handler removes itself when it runs, so it reacts to only one ad close.
            AdvertismentController.onFullScreenAdClosed += AllowSceneActivationByAD;
        }
        else if (showAd && AdvertismentController.IsInterstitialAvailable() && CanShowAd())
        {
            AdvertismentController.ShowInterstitialAd();
            AdvertismentController.onFullScreenAdClosed += AllowSceneActivationByAD;
        }
        else
        {
            AllowSceneActivation();
        }
    }

    private void AllowSceneActivation()
    {
        AdvertismentController.FetchVideoAd();
        Time.timeScale = 1;

        if (_asyncOperation != null)
        {
            _asyncOperation.allowSceneActivation = true;
        }
    }

    private bool CanShowAd()
    {
        return _gameLevelTransitions >= NO_AD_LIMIT;
    }

    private void AllowSceneActivationByAD()
    {
        _gameLevelTransitions = 0;
        AdvertismentController.onFullScreenAdClosed -= AllowSceneActivationByAD;
        AllowSceneActivation();
    }
}

[Serializable]
public class LevelChangerLoadConfig
{
    public LevelsDictionary.Level Level;
    public bool ShowAD;

    public LevelChangerLoadConfig(LevelsDictionary.Level level) : this(level, false)
    {
    }

    public LevelChangerLoadConfig(LevelsDictionary.Level level, bool showAd)
    {
        Level = level;
        ShowAD = showAd;
    }
}
