// Stand-in for the PlayFab SDK's request and result models (PlayFab.ClientModels): plain data.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class LoginWithFacebookRequest
	{
		public string TitleId;
		public string AccessToken;
		public bool? CreateAccount;
	}

	/// <summary>
	/// Carries only SessionTicket; PlayFab's LoginResult also gives the PlayFabId and NewlyCreated,
	/// among other fields.
	/// </summary>
	public class LoginResult
	{
		public string SessionTicket;
	}

	public class GetAccountInfoRequest
	{
	}

	public class GetAccountInfoResult
	{
		public UserAccountInfo AccountInfo;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public DateTime Created;
		public UserFacebookInfo FacebookInfo;
	}

	public class UserFacebookInfo
	{
		public string FacebookId;
		public string FullName;
	}

	public class GetFriendsListRequest
	{
		public bool? IncludeFacebookFriends;
		public bool? IncludeSteamFriends;
	}

	public class GetFriendsListResult
	{
		public List<FriendInfo> Friends;
	}

	public class FriendInfo
	{
		public string FriendPlayFabId;
		public UserFacebookInfo FacebookInfo;
	}

	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	public class UpdatePlayerStatisticsResult
	{
	}

	public class GetFriendLeaderboardAroundPlayerRequest
	{
		public string StatisticName;
		public bool? IncludeFacebookFriends;
	}

	public class GetFriendLeaderboardAroundPlayerResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public int StatValue;
		public int Position;
	}
}
