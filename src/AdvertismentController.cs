/*
 * Singleton that sets up Heyzap ads once an internet check succeeds and exposes static calls to
 * show, check and fetch ads. Setup is tried on Start and on each level load, guarded by static
 * flags so that one check runs at a time and Heyzap is set up at most once. The video,
 * incentivized and interstitial listeners pause and mute audio while an ad shows and restore it on
 * hide or failure. They forward those states to static events.
 */
using UnityEngine;
using System;
using Heyzap;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using Assets.Scripts.Com;
using Assets.Scripts.Com.Services;
using Assets.Scripts.Com.Services.Advertisment.UnityAd;

public class AdvertismentController : SingletonMonoBehaviour<AdvertismentController>
{
	public const string RewardAdMiniChupsTag = "minichups";

	public const string RewardAdContinueGame = "continueGame";

	public static event Action onShowAd;
	public static event Action onFullScreenAdClosed;
	public static event Action<string> onRewardAdRecieved;
	public static event Action onAdFailed;

	/// <summary>
	/// _isRequestStarted blocks overlapping connectivity checks, and _isAdInitialized stops further
	/// attempts after the first success. A failed check clears only the first flag, so a later
	/// level load retries.
	/// </summary>
	static bool _isRequestStarted = false;
	static bool _isAdInitialized = false;
	/// <summary>
	/// Set by the incentivized completion state, then read and cleared on the hide state, carrying
	/// the outcome between the two callbacks.
	/// </summary>
	static bool _isRewardComplete = false;
	static AdvertismentController _instance = null;
	private static Dictionary<string, int> adsSpawnTable;


	void OnLevelWasLoaded (int levelId)
	{
		LoadHZAP ();
	}

	void Start ()
	{
		LoadHZAP ();
	}

	void LoadHZAP ()
	{
		if (!_isRequestStarted && !_isAdInitialized) {
			_isRequestStarted = true;
			// The connectivity request runs as a coroutine on this object and calls back
			// InternetSuccesses or InternetFailed when it finishes.
			StartCoroutine (Assets.Scripts.Com.Services.InternetConnection.CheckConnection (InternetSuccesses, InternetFailed, Assets.Scripts.Com.Services.InternetConnection.ConnectionLostMessage.none));		       
		}
	}

	void InternetSuccesses ()
	{
		_isRequestStarted = false;
		_isAdInitialized = true;
		Init ();
	}

	void  InternetFailed ()
	{
		_isRequestStarted = false;
	}

	void Init ()
	{
		InitHeyzap ();
	}

	void InitHeyzap ()
	{
		// Each listener matches adState strings: show pauses and mutes global audio, while hide
		// and failed restore it and raise the closed event.
		HZVideoAd.AdDisplayListener videoAdListener = delegate (string adState, string adTag) {
			Debug.Log (String.Format ("videoAdListener State: {0}, Tag: {1}", adState, adTag));
			if (adState.Equals ("show")) {
				RaiseOnShowAd ();

				AudioListener.pause = true;
				AudioListener.volume = 0;
			}
			if (adState.Equals ("hide")) {
				AudioListener.pause = false;
				AudioListener.volume = 1;

				FullScreenAdClosed ();
			}
			if (adState.Equals ("failed")) {
				AudioListener.pause = false;
				AudioListener.volume = 1;
				FullScreenAdClosed ();
				// A failed video ad raises the closed event before the failed event.
				RaiseOnFailedAd ();
			}
		};

		HZVideoAd.SetDisplayListener (videoAdListener);

		HZIncentivizedAd.AdDisplayListener incentivizedAdlistener = delegate(string adState, string adTag) {
     
			Debug.Log (String.Format ("incentivizedAdlistener State: {0}, Tag: {1}", adState, adTag));

			if (adState.Equals ("show")) {
				RaiseOnShowAd ();

				AudioListener.pause = true;
				AudioListener.volume = 0;
			}

			if (adState.Equals ("hide")) {				
				AudioListener.pause = false;
				AudioListener.volume = 1;

				FullScreenAdClosed ();

				// The reward event fires on hide only for an ad watched to the end; one closed
				// early counts as failed.
				if (_isRewardComplete)
					RaiseOnRewardAd (adTag);
				else
					RaiseOnFailedAd ();
				// Cleared after each hide so the next incentivized ad starts as not complete.
				_isRewardComplete = false;
			}

			if (adState.Equals ("failed")) {
				AudioListener.pause = false;
				AudioListener.volume = 1;
				FullScreenAdClosed ();
				RaiseOnFailedAd ();
			}

			if (adState.Equals ("incentivized_result_complete")) {
				_isRewardComplete = true;
				// Only the mini-chups tag grants something here, adding one to the stored count.
				// Other tags get nothing here and depend on the tag passed to the reward event on
				// hide.
				switch (adTag) {
				case RewardAdMiniChupsTag:
					GlobalValues.MiniChups++;
					break;
				}
			}
		};

		HZIncentivizedAd.SetDisplayListener (incentivizedAdlistener);

	
		HZInterstitialAd.AdDisplayListener interstitialListener = delegate(string adState, string adTag) {
			Debug.Log (String.Format ("interstitialListener State: {0}, Tag: {1}", adState, adTag));

			if (adState.Equals ("show")) {
				RaiseOnShowAd ();

				AudioListener.pause = true;
				AudioListener.volume = 0;
			}

			if (adState.Equals ("hide")) {
				AudioListener.pause = false;
				AudioListener.volume = 1;

				FullScreenAdClosed ();
			}

			if (adState.Equals ("failed")) {
				AudioListener.pause = false;
				AudioListener.volume = 1;

				// Unlike the video and incentivized listeners, this one raises failed before
				// closed.
				RaiseOnFailedAd ();
				FullScreenAdClosed ();
			}
		};

		HZInterstitialAd.SetDisplayListener (interstitialListener);

		// Listeners are registered before Heyzap starts, and then video and incentivized ads are
		// fetched; interstitials are not fetched here.
		HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

		HZVideoAd.Fetch ();
		HZIncentivizedAd.Fetch ();
	}

	public static bool ShowVideoAd ()
	{
		if (HZVideoAd.IsAvailable ()) {
			// The analytics event is logged only when an ad is actually shown, and the return
			// value tells the caller whether that happened.
			StatisticController.LogEvent ("PROFIT", "show_ads", string.Empty, 0);
			HZVideoAd.Show ();
			return true;
		} else {
			return false;
		}
	}


	public static void ShowRewardAd (string tag)
	{
		if (IsRewardAdAvailable ()) {
			StatisticController.LogEvent ("PROFIT", "show_ads", string.Empty, 0);
			HZIncentivizedShowOptions show_options = new HZIncentivizedShowOptions ();
            
			// The tag comes back as adTag in the incentivized listener, where it selects the
			// reward.
			show_options.Tag = tag;
			HZIncentivizedAd.ShowWithOptions (show_options);	
		}
	}

	public static void ShowInterstitialAd ()
	{
		HZInterstitialAd.Show ();
	}

	public static bool IsRewardAdAvailable ()
	{
		return HZIncentivizedAd.IsAvailable ();
	}

	public static bool IsInterstitialAvailable ()
	{
		return HZInterstitialAd.IsAvailable ();
	}

	public static bool IsVideoAdAvailable ()
	{
		return HZVideoAd.IsAvailable ();
	}

	/// <summary>
	/// Public so UnityAdBanner can raise the same closed event when a Unity Ads view ends.
	/// </summary>
	public static void FullScreenAdClosed ()
	{
		if (onFullScreenAdClosed != null) {
			onFullScreenAdClosed ();
		}
	}

	static void RaiseOnRewardAd (string tag)
	{
		if (onRewardAdRecieved != null) {
			onRewardAdRecieved (tag);
		}
	}

	static void RaiseOnShowAd ()
	{
		if (onShowAd != null) {
			onShowAd ();
		}
	}

	static void RaiseOnFailedAd ()
	{
		if (onAdFailed != null) {
			onAdFailed ();
		}
	}

    /// <summary>
    /// Fetchs the video ad.
    /// </summary>
	public static void FetchVideoAd ()
	{
		HZVideoAd.Fetch ();
	}
}
