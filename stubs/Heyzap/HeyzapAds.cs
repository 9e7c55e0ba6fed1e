// Stand-in for the Heyzap ads SDK: Fetch makes an ad available; Show raises "show", ("incentivized_result_complete"), "hide".
using System;
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		static HeyzapAds()
		{
			Host.Resetting += () => IsStarted = false;
		}

		/// <summary>True once Start was called: before it the SDK fetches nothing.</summary>
		internal static bool IsStarted { get; private set; }

		public static void Start(string publisher_id, int options)
		{
			IsStarted = true;
			Host.Record("Heyzap Start " + publisher_id);
			// Interstitials are fetched by the SDK itself: once it starts and after each one shown.
			HZInterstitialAd.Fetch();
		}
	}

	/// <summary>Stand-in helper: the state of one ad kind.</summary>
	internal sealed class HZAdUnit
	{
		internal const string DefaultTag = "default";

		private readonly string _name;
		private bool _available;
		private bool _fetching;
		private bool _showing;
		private bool _failNextShow;
		private bool _skipNextReward;
		private Action<string, string> _listener;

		internal HZAdUnit(string name)
		{
			_name = name;
			Host.Resetting += Clear;
		}

		internal bool IsAvailable { get { return _available && !_showing; } }

		internal bool IsShowing { get { return _showing; } }

		internal void SetListener(Action<string, string> listener)
		{
			_listener = listener;
		}

		internal void Fetch()
		{
			Host.Record("Heyzap " + _name + " fetch");
			// Before HeyzapAds.Start the SDK is not running and fetches nothing.
			if (_available || _fetching || !HeyzapAds.IsStarted)
			{
				return;
			}
			_fetching = true;
			// A reset (Host.Reset) drops this and the calls below with the rest of the queue.
			Host.RunLater(() =>
			{
				_fetching = false;
				_available = true;
				Raise("available", DefaultTag);
			});
		}

		/// <summary>rewarded: the ad pays a reward (incentivized); refetch: the SDK fetches the next one after "hide".</summary>
		internal void Show(string tag, bool rewarded = false, bool refetch = false)
		{
			tag = string.IsNullOrEmpty(tag) ? DefaultTag : tag;
			Host.Record("Heyzap " + _name + " show " + tag);

			if (!_available || _showing || _failNextShow)
			{
				_failNextShow = false;
				_available = false;
				Host.Record("Heyzap " + _name + " failed " + tag);
				Host.RunLater(() => Raise("failed", tag));
				return;
			}

			_showing = true;
			bool complete = !_skipNextReward;
			_skipNextReward = false;
			Host.RunLater(() =>
			{
				Raise("show", tag);
				Host.RunLater(() =>
				{
					if (rewarded)
					{
						string result = complete ? "incentivized_result_complete" : "incentivized_result_incomplete";
						Host.Record("Heyzap " + _name + " " + result + " " + tag);
						Raise(result, tag);
					}
					Host.RunLater(() =>
					{
						_showing = false;
						_available = false;
						Host.Record("Heyzap " + _name + " hide " + tag);
						Raise("hide", tag);
						if (refetch)
						{
							Fetch();
						}
					});
				});
			});
		}

		internal void FailNextShow()
		{
			_failNextShow = true;
		}

		internal void SkipNextReward()
		{
			_skipNextReward = true;
		}

		private void Raise(string state, string tag)
		{
			if (_listener != null)
			{
				_listener(state, tag);
			}
		}

		private void Clear()
		{
			_available = false;
			_fetching = false;
			_showing = false;
			_failNextShow = false;
			_skipNextReward = false;
			_listener = null;
		}
	}

	/// <summary>Stand-in helper: the members the three ad kinds share, each kind with its own HZAdUnit (HZVideoAd: "video").</summary>
	public abstract class HZAd<TKind>
	{
		public delegate void AdDisplayListener(string state, string tag);

		internal static readonly HZAdUnit Unit = new HZAdUnit(typeof(TKind).Name.Substring(2, typeof(TKind).Name.Length - 4).ToLowerInvariant());

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			Unit.SetListener(listener == null ? null : new Action<string, string>(listener));
		}

		public static void Fetch()
		{
			Unit.Fetch();
		}

		public static bool IsAvailable()
		{
			return Unit.IsAvailable;
		}
	}

	public class HZVideoAd : HZAd<HZVideoAd>
	{
		public static void Show()
		{
			Unit.Show(HZAdUnit.DefaultTag);
		}

		/// <summary>Stand-in extra: an ad is on screen (between Show and "hide").</summary>
		public static bool StandInIsShowing { get { return Unit.IsShowing; } }
	}

	public class HZIncentivizedShowOptions
	{
		public string Tag { get; set; }
	}

	public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
	{
		public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
		{
			Unit.Show(showOptions == null ? null : showOptions.Tag, rewarded: true);
		}

		/// <summary>Stand-in extra: the next Show fails (the listener gets "failed").</summary>
		public static void StandInFailNextShow()
		{
			Unit.FailNextShow();
		}

		/// <summary>Stand-in extra: the viewer closes the next ad early ("incentivized_result_incomplete").</summary>
		public static void StandInSkipNextReward()
		{
			Unit.SkipNextReward();
		}
	}

	public class HZInterstitialAd : HZAd<HZInterstitialAd>
	{
		public static void Show()
		{
			Unit.Show(HZAdUnit.DefaultTag, refetch: true);
		}
	}
}
