// Stand-in for the PlayFab client SDK: a title (Facebook login, friends, statistics) kept in persistentDataPath; answers on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		static PlayFabSettings()
		{
			Host.Resetting += () => TitleId = null;
		}

		public static string TitleId { get; set; }
	}

	/// <summary>
	/// Holds only the HTTP code, status and message, while PlayFab's PlayFabError also has the
	/// Error code enum, ErrorDetails and GenerateErrorReport().
	/// </summary>
	public class PlayFabError
	{
		public PlayFabError(int httpCode, string httpStatus, string errorMessage)
		{
			HttpCode = httpCode;
			HttpStatus = httpStatus;
			ErrorMessage = errorMessage;
		}

		public int HttpCode;
		public string HttpStatus;
		public string ErrorMessage;

		public override string ToString()
		{
			return HttpCode + " " + HttpStatus + ": " + ErrorMessage;
		}
	}

	public static class PlayFabClientAPI
	{
		public static bool IsClientLoggedIn()
		{
			return PlayFabStandIn.LoggedInPlayer != null;
		}

		/// <summary>
		/// customData is dropped here, while PlayFab's SDK hands it back on the result's
		/// CustomData.
		/// </summary>
		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Host.Record("PlayFab LoginWithFacebook");
			string titleId = request == null || string.IsNullOrEmpty(request.TitleId) ? PlayFabSettings.TitleId : request.TitleId;
			string token = request == null ? null : request.AccessToken;
			bool create = request != null && request.CreateAccount == true;
			Answer(errorCallback, false, () =>
			{
				if (string.IsNullOrEmpty(titleId))
				{
					return new PlayFabError(400, "BadRequest", "Must have PlayFabSettings.TitleId set to call this method");
				}
				if (string.IsNullOrEmpty(token) || token != FB.StandIn.TokenString)
				{
					return new PlayFabError(400, "BadRequest", "Invalid Facebook access token");
				}
				string facebookId = FB.StandIn.UserId;
				PlayFabStandIn.Player player = PlayFabStandIn.FindByFacebookId(facebookId);
				bool created = false;
				if (player == null)
				{
					if (!create)
					{
						return new PlayFabError(400, "BadRequest", "User not found");
					}
					player = PlayFabStandIn.Create(facebookId, FB.StandIn.UserName);
					PlayFabStandIn.Save();
					created = true;
				}
				PlayFabStandIn.LoggedInPlayer = player;
				string ticket = player.PlayFabId + "-" + PlayFabStandIn.NextTicket() + "-" + titleId;
				Host.Record("PlayFab logged in " + player.PlayFabId + (created ? " (new account)" : string.Empty));
				if (resultCallback != null)
				{
					resultCallback(new LoginResult { SessionTicket = ticket });
				}
				return null;
			});
		}

		public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Host.Record("PlayFab GetAccountInfo");
			Answer(errorCallback, true, () =>
			{
				PlayFabStandIn.Player me = PlayFabStandIn.LoggedInPlayer;
				var info = new UserAccountInfo { PlayFabId = me.PlayFabId, Created = me.Created, FacebookInfo = FacebookInfo(me) };
				if (resultCallback != null)
				{
					resultCallback(new GetAccountInfoResult { AccountInfo = info });
				}
				return null;
			});
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Host.Record("PlayFab GetFriendsList");
			// IncludeSteamFriends is never read, and only Facebook friends with an account are
			// listed; PlayFab also returns friends added with AddFriend, and linked Steam friends
			// when asked.
			bool facebook = request != null && request.IncludeFacebookFriends == true;
			Answer(errorCallback, true, () =>
			{
				var friends = new List<FriendInfo>();
				if (facebook)
				{
					foreach (PlayFabStandIn.Player friend in PlayFabStandIn.FacebookFriendsOfLoggedInPlayer())
					{
						friends.Add(new FriendInfo { FriendPlayFabId = friend.PlayFabId, FacebookInfo = FacebookInfo(friend) });
					}
				}
				if (resultCallback != null)
				{
					resultCallback(new GetFriendsListResult { Friends = friends });
				}
				return null;
			});
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			List<StatisticUpdate> updates = request == null || request.Statistics == null ? new List<StatisticUpdate>() : request.Statistics.ToList();
			Host.Record("PlayFab UpdatePlayerStatistics " + string.Join(", ", updates.Select(u => u.StatisticName + "=" + u.Value.ToString(CultureInfo.InvariantCulture))));
			Answer(errorCallback, true, () =>
			{
				if (updates.Any(u => string.IsNullOrEmpty(u.StatisticName)))
				{
					return new PlayFabError(400, "BadRequest", "Invalid statistic name");
				}
				// Every update here simply becomes the stored value; PlayFab refuses client
				// statistic updates unless the title allows clients to post player statistics, and
				// it applies each statistic's aggregation method.
				foreach (StatisticUpdate update in updates)
				{
					PlayFabStandIn.LoggedInPlayer.Statistics[update.StatisticName] = update.Value;
				}
				PlayFabStandIn.Save();
				if (resultCallback != null)
				{
					resultCallback(new UpdatePlayerStatisticsResult());
				}
				return null;
			});
		}

		public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request,
			Action<GetFriendLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			string statistic = request == null ? null : request.StatisticName;
			bool facebook = request != null && request.IncludeFacebookFriends == true;
			// The request model has no MaxResultsCount, so the page size stays fixed here, while
			// PlayFab takes it from the request.
			const int max = 10; // PlayFab's default page
			Host.Record("PlayFab GetFriendLeaderboardAroundPlayer " + statistic);
			Answer(errorCallback, true, () =>
			{
				if (string.IsNullOrEmpty(statistic))
				{
					return new PlayFabError(400, "BadRequest", "StatisticName is required");
				}
				PlayFabStandIn.Player me = PlayFabStandIn.LoggedInPlayer;
				// The player is always listed (0 without a value); friends only with a value.
				var players = new List<PlayFabStandIn.Player> { me };
				if (facebook)
				{
					players.AddRange(PlayFabStandIn.FacebookFriendsOfLoggedInPlayer().Where(f => f.Statistics.ContainsKey(statistic)));
				}
				List<PlayFabStandIn.Player> sorted = players.OrderByDescending(p => Value(p, statistic)).ToList();
				int myIndex = sorted.IndexOf(me);
				int count = Math.Max(1, Math.Min(max, sorted.Count));
				int first = Math.Max(0, Math.Min(myIndex - (count - 1) / 2, sorted.Count - count));
				var board = new List<PlayerLeaderboardEntry>();
				for (int i = first; i < first + count; i++)
				{
					board.Add(new PlayerLeaderboardEntry
					{
						PlayFabId = sorted[i].PlayFabId,
						StatValue = Value(sorted[i], statistic),
						Position = i
					});
				}
				if (resultCallback != null)
				{
					resultCallback(new GetFriendLeaderboardAroundPlayerResult { Leaderboard = board });
				}
				return null;
			});
		}

		private static UserFacebookInfo FacebookInfo(PlayFabStandIn.Player player)
		{
			return new UserFacebookInfo { FacebookId = player.FacebookId, FullName = player.Name };
		}

		private static int Value(PlayFabStandIn.Player player, string statistic)
		{
			int value;
			return player.Statistics.TryGetValue(statistic, out value) ? value : 0;
		}

		/// <summary>Runs the call on a later frame: an error when offline or not logged in, else the call's work.</summary>
		private static void Answer(Action<PlayFabError> errorCallback, bool needsLogin, Func<PlayFabError> work)
		{
			// A reset (Host.Reset) drops the answer with the rest of the queue.
			Host.RunLater(() =>
			{
				PlayFabError error;
				if (StandInNetwork.Offline)
				{
					error = new PlayFabError(0, "ConnectionError", StandInNetwork.OfflineError);
				}
				else if (needsLogin && PlayFabStandIn.LoggedInPlayer == null)
				{
					// When not logged in, PlayFab's SDK throws a PlayFabException at the call
					// itself; this stub instead checks on the later frame and reports a 401 error
					// to errorCallback.
					error = new PlayFabError(401, "Unauthorized", "Must be logged in to call this method");
				}
				else
				{
					error = work();
				}
				if (error != null)
				{
					Host.Record("PlayFab error " + error);
					if (errorCallback != null)
					{
						errorCallback(error);
					}
				}
			});
		}
	}

	/// <summary>Stand-in extras: the title's players, seeded by tests and the host, kept in persistentDataPath as a server keeps them.</summary>
	public static class PlayFabStandIn
	{
		private const string FileName = "playfab.json";
		private static readonly List<Player> _players = new List<Player>();
		private static int _nextPlayer;
		private static int _nextTicket;

		public sealed class Player
		{
			[JsonConstructor]
			internal Player(string playFabId, string facebookId, string name, DateTime created)
			{
				PlayFabId = playFabId;
				FacebookId = facebookId;
				Name = name;
				Created = created;
				Statistics = new Dictionary<string, int>();
			}

			public string PlayFabId { get; private set; }

			public string FacebookId { get; private set; }

			public string Name { get; internal set; }

			public DateTime Created { get; private set; }

			public Dictionary<string, int> Statistics { get; private set; }
		}

		static PlayFabStandIn()
		{
			Host.Resetting += Clear;
		}

		/// <summary>The player logged in with LoginWithFacebook (null before).</summary>
		public static Player LoggedInPlayer { get; internal set; }

		public static IReadOnlyList<Player> Players
		{
			get { return _players.AsReadOnly(); }
		}

		/// <summary>Seeds (or updates) the player with this Facebook id and statistics by name; returns the PlayFab id.</summary>
		public static string AddPlayer(string facebookId, string name, Dictionary<string, int> stats = null)
		{
			Player player = FindByFacebookId(facebookId);
			if (player == null)
			{
				player = Create(facebookId, name);
			}
			player.Name = name;
			if (stats != null)
			{
				foreach (var pair in stats)
				{
					player.Statistics[pair.Key] = pair.Value;
				}
			}
			Save();
			return player.PlayFabId;
		}

		/// <summary>A statistic of the player with this Facebook id; null without an account or a value.</summary>
		public static int? GetStatistic(string facebookId, string statistic)
		{
			Player player = FindByFacebookId(facebookId);
			int value;
			if (player == null || !player.Statistics.TryGetValue(statistic, out value))
			{
				return null;
			}
			return value;
		}

		public static Player FindByFacebookId(string facebookId)
		{
			return _players.FirstOrDefault(p => p.FacebookId == facebookId);
		}

		internal static Player Create(string facebookId, string name)
		{
			_nextPlayer++;
			string id = (0x5F00000000000000UL + (ulong)_nextPlayer).ToString("X16", CultureInfo.InvariantCulture);
			var player = new Player(id, facebookId, name, DateTime.UtcNow);
			_players.Add(player);
			return player;
		}

		/// <summary>The Facebook stand-in's friends who have an account here.</summary>
		internal static IEnumerable<Player> FacebookFriendsOfLoggedInPlayer()
		{
			if (LoggedInPlayer == null || LoggedInPlayer.FacebookId != FB.StandIn.UserId)
			{
				return new Player[0];
			}
			return FB.StandIn.Friends.Select(f => FindByFacebookId(f.Id)).Where(p => p != null).ToList();
		}

		/// <summary>Stand-in extra: replaces the players with playfab.json from persistentDataPath, if there is one.</summary>
		public static void Load()
		{
			string file = Path.Combine(Application.persistentDataPath, FileName);
			if (Application.PersistentDataPathSet && File.Exists(file))
			{
				_players.Clear();
				_players.AddRange(JsonConvert.DeserializeObject<List<Player>>(File.ReadAllText(file)));
				_nextPlayer = _players.Count;
			}
		}

		/// <summary>Writes the players to playfab.json in persistentDataPath at once, if the host set that folder.</summary>
		internal static void Save()
		{
			if (Application.PersistentDataPathSet)
			{
				File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonConvert.SerializeObject(_players, Formatting.Indented));
			}
		}

		internal static int NextTicket()
		{
			return ++_nextTicket;
		}

		private static void Clear()
		{
			_players.Clear();
			_nextPlayer = 0;
			_nextTicket = 0;
			LoggedInPlayer = null;
		}
	}
}
