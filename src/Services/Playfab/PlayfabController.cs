/*
 * Wraps the PlayFab client API for a player who logs in through Facebook. Login takes the Facebook
 * token and hands it to a PlayfabLogin child component created in OnCreate. A successful login
 * loads the friend list and raises OnLoginEvent, and the child's user-data callback raises
 * OnUserDataRecievedEvent. Friends are cached with a flag. Leaderboards are requested with one
 * call per name, and each result is raised with its name. Every PlayFab callback error is logged
 * and forwarded as OnError. All events are static, so listeners subscribe without holding the
 * instance.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Com;
using CytaVan.Core.Facebook;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Services.Playfab
{
public class PlayfabController : SingletonMonoBehaviour<PlayfabController>
{
	private const string TITLE_ID = "YOUR_TITLE_ID";

	private PlayfabLogin _loginModule;

	private List<FriendInfo> _friendsList;

	////---------
	///  EVENTS
	///  --------
	///  

	public static event Action<List<FriendInfo>> OnFriendsListRecievedEvent;
	public static event Action<List<PlayerLeaderboardEntry>, string> OnLeaderboardRecievedEvent;
	public static event Action OnLoginEvent;
	public static event Action OnUserDataRecievedEvent;
	public static event Action<string> OnError;

	////----------
	///   PUBLIC
	///   ---------

	public bool IsFriendsListRecieved { get; private set; }

	public bool IsLeaderboardsRecieved { get; private set; }

	public bool IsLogined
	{
		get
		{
			return _loginModule.IsLogined;
		}
	}

	public UserAccountInfo UserData 
	{ 
		get
		{
			return _loginModule.LoggedInUserInfo;
		}
	}

	////----------
	///   PRIVATE
	///   ---------

	protected override void OnCreate()
	{
		base.OnCreate();

		// A duplicate destroys itself and returns early, so it never sets the title id or creates
		// a login module.
		if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		PlayFabSettings.TitleId = PlayfabController.TITLE_ID;
		// The login component lives on a child object, so it is destroyed together with this
		// controller.
		var childObj = new GameObject("PlayfabLogin");
		childObj.transform.parent = this.transform;
		_loginModule = childObj.AddComponent<PlayfabLogin>();
	}

	public void Login()
	{
		if (!string.IsNullOrEmpty(FacebookController.Instance.GetAccessToken()))
		{
			// Removing the handlers before adding them keeps repeated Login calls from stacking
			// them. Removing a handler that was never added does nothing.
			_loginModule.OnLoginSuccess -= OnLoginSuccessHandler;
			_loginModule.OnLoadUserData -= RaiseOnUserDataRecieved;
			_loginModule.OnLoginFail -= RaiseOnError;

			_loginModule.OnLoginSuccess += OnLoginSuccessHandler;
			_loginModule.OnLoadUserData += RaiseOnUserDataRecieved;
			_loginModule.OnLoginFail += RaiseOnError;

			// When the token is null or empty, nothing happens and no event is raised.
			_loginModule.Login(FacebookController.Instance.GetAccessToken());
		}
	}

	public void LoadFriends()
	{
		// When the client is not logged in, the request is skipped silently.
		if (PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.GetFriendsList(
				new GetFriendsListRequest
			{
				IncludeFacebookFriends = true,
				IncludeSteamFriends = false
			},
				OnFriendsListRecieved,
				OnPlayFabCallbackError);
		}
	}

	public List<FriendInfo> GetFriends()
	{
		return _friendsList;
	}

	public void LoadLeaderboards(List<string> leaderboards)
	{
		// Each name sends its own request, so results can arrive in any order and one at a time.
		foreach (string leaderboardName in leaderboards)
		{
			var request = new GetFriendLeaderboardAroundPlayerRequest();
			request.IncludeFacebookFriends = true;
			request.StatisticName = leaderboardName;
			// The per-iteration copy makes each callback report its own leaderboard name, whatever
			// foreach capture rules the C# version applies.
			var name = leaderboardName;
			PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(request, 
				(result) => 
				{
					this.OnLeaderboardRecieved(result, name);
				}, 
				this.OnPlayFabCallbackError);	
		}
	}

	public void UpdateLeaderboardScore(string leaderboardName, int score)
	{
		// When not logged in, the update is dropped with no error event.
		if (IsLogined)
		{
			var statsRequest = new UpdatePlayerStatisticsRequest();
			statsRequest.Statistics = new List<StatisticUpdate>();
			var data = new StatisticUpdate();
			data.StatisticName = leaderboardName;
			data.Value = score;
			statsRequest.Statistics.Add(data);
			PlayFabClientAPI.UpdatePlayerStatistics(statsRequest, OnUpdatePlayerStatistics, OnPlayFabCallbackError);
			Debug.LogFormat("<color=yellow>Update leaderboard {0} score: {1}</color>", leaderboardName, score);
		}
	}

	/// <summary>
	/// The session ticket is unused. Friends are requested before OnLoginEvent is raised.
	/// </summary>
	private void OnLoginSuccessHandler(string result)
	{
		this.LoadFriends();
		this.RaiseOnLogin();
	}

	private void RaiseOnFriendsListRecieved(List<FriendInfo> friends)
	{
		// The list is cached and flagged before listeners run, so they can already call
		// GetFriends.
		_friendsList = friends;
		IsFriendsListRecieved = true;

		if (OnFriendsListRecievedEvent != null)
			OnFriendsListRecievedEvent(friends);
	}

	private void RaiseOnLogin()
	{
		if (OnLoginEvent != null)
			OnLoginEvent();
	}

	private void RaiseOnUserDataRecieved()
	{
		if (OnUserDataRecievedEvent != null)
			OnUserDataRecievedEvent();
	}

	private void RaiseOnError(string msg)
	{
		if (OnError != null)
			OnError(msg);
	}

	private void OnPlayFabCallbackError(PlayFabError error)
	{
		var msg = error.ErrorMessage;

		Debug.LogErrorFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnPlayFabCallbackError " + msg);	
		RaiseOnError(error.ErrorMessage);
	}

	private void OnFriendsListRecieved(GetFriendsListResult result)
	{
		RaiseOnFriendsListRecieved(result.Friends);
	}

	/// <summary>
	/// The name goes along with the entries so listeners can tell the separate per-name results
	/// apart.
	/// </summary>
	private void OnLeaderboardRecieved(GetFriendLeaderboardAroundPlayerResult result, string leaderboardName)
	{
		if (OnLeaderboardRecievedEvent != null)
			OnLeaderboardRecievedEvent(result.Leaderboard, leaderboardName);
	}

	private void OnUpdatePlayerStatistics(UpdatePlayerStatisticsResult result)
	{
		Debug.Log("<color=green>Statistic success update!</color>");
	}
}
}
