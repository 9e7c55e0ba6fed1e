// Stand-in for the Facebook SDK's Facebook.Unity.FB: one local user with friends (FB.StandIn); answers on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public sealed class FB
	{
		private static bool _initialized;

		static FB()
		{
			Host.Resetting += () => _initialized = false;
		}

		private FB()
		{
		}

		public static bool IsInitialized
		{
			get { return _initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return _initialized && StandIn.LoggedIn; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Host.Record("Facebook Init");
			// onHideUnity is never called: no Facebook UI covers the game here.
			// A reset (Host.Reset) drops this answer, and every one below, with the rest of the queue.
			Host.RunLater(() =>
			{
				_initialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		/// <summary>
		/// Only records the call; the SDK logs an app activation event with Facebook.
		/// </summary>
		public static void ActivateApp()
		{
			Host.Record("Facebook ActivateApp");
		}

		/// <summary>
		/// On approval every permission asked is granted, while the SDK lets the user decline some
		/// of them in the login dialog.
		/// </summary>
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			List<string> asked = permissions == null ? new List<string>() : permissions.ToList();
			Host.Record("Facebook LogIn (publish) " + string.Join(",", asked));
			RequireInit("login");
			Host.RunLater(() =>
			{
				var result = new FacebookResult();
				if (StandInNetwork.Offline)
				{
					result.Error = StandInNetwork.OfflineError;
					result.RawResult = ErrorJson(result.Error, "NetworkError", -1);
				}
				else if (!StandIn.ApprovesLogin)
				{
					result.Cancelled = true;
					result.RawResult = "{\"cancelled\":true}";
					Host.Record("Facebook login cancelled by the user");
				}
				else
				{
					var granted = new List<string> { "public_profile", "user_friends" };
					foreach (string p in StandIn.Permissions.Concat(asked))
					{
						if (!granted.Contains(p)) granted.Add(p);
					}
					StandIn.Permissions = granted;
					StandIn.LoggedIn = true;
					AccessToken token = StandIn.CurrentToken;
					result.RawResult = JsonConvert.SerializeObject(new Dictionary<string, object>
					{
						{ "user_id", token.UserId },
						{ "access_token", token.TokenString },
						{ "granted_permissions", string.Join(",", granted) },
						{ "expiration_timestamp", ((long)(token.ExpirationTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString(CultureInfo.InvariantCulture) }
					});
					Host.Record("Facebook logged in as " + StandIn.UserName + " (" + StandIn.UserId + ")");
				}
				if (callback != null) callback(result);
			});
		}

		public static void LogOut()
		{
			Host.Record("Facebook LogOut");
			StandIn.LoggedIn = false;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Graph(query, method, new List<string>(), callback);
		}

		/// <summary>
		/// The form fields only go into the record and never reach an answer, unlike the SDK, which
		/// sends them with the request.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Graph(query, method, formData == null ? new List<string>() : formData.Describe(), callback);
		}

		/// <summary>
		/// excludeIds, maxRecipients, data and title are ignored here, while the SDK passes them on
		/// to its request dialog and request.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
			IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
			FacebookDelegate<IAppRequestResult> callback = null)
		{
			Host.Record("Facebook AppRequest \"" + message + "\"");
			RequireInit("AppRequest");
			Host.RunLater(() =>
			{
				var result = new FacebookResult();
				if (!IsLoggedIn)
				{
					result.Error = "User is not logged in";
					result.RawResult = ErrorJson(result.Error, "OAuthException", 190);
				}
				else
				{
					// The friend picker: the user picks every friend. The game names no one (to), and its only
					// filter, "app_users", keeps them all: every friend here plays the game.
					List<string> recipients = StandIn.Friends.Select(f => f.Id).ToList();
					result.To = recipients;
					result.RawResult = JsonConvert.SerializeObject(new Dictionary<string, object> { { "request", StandIn.NextId() }, { "to", recipients } });
					Host.Record("Facebook AppRequest sent to " + recipients.Count + " friend(s)");
				}
				if (callback != null) callback(result);
			});
		}

		/// <summary>
		/// No share dialog opens, and contentTitle, contentDescription and photoURL are ignored,
		/// unlike the SDK, which shows them in its share dialog.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
			FacebookDelegate<IShareResult> callback = null)
		{
			Host.Record("Facebook ShareLink " + (contentURL == null ? string.Empty : contentURL.ToString()));
			RequireInit("ShareLink");
			Host.RunLater(() =>
			{
				var result = new FacebookResult();
				if (StandInNetwork.Offline)
				{
					result.Error = StandInNetwork.OfflineError;
					result.RawResult = ErrorJson(result.Error, "NetworkError", -1);
				}
				else
				{
					string postId = StandIn.UserId + "_" + StandIn.NextId();
					result.PostId = postId;
					result.RawResult = JsonConvert.SerializeObject(new Dictionary<string, object> { { "postId", postId } });
				}
				if (callback != null) callback(result);
			});
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Host.Record("Facebook GetAppLink");
			AnswerAppLink(callback);
		}

		public sealed class Mobile
		{
			private Mobile()
			{
			}

			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				Host.Record("Facebook FetchDeferredAppLinkData");
				AnswerAppLink(callback);
			}
		}

		private static void AnswerAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			RequireInit("app link");
			string url = StandIn.AppLinkUrl;
			Host.RunLater(() =>
			{
				var result = new FacebookResult();
				result.RawResult = string.IsNullOrEmpty(url)
					? "{\"did_complete\":true}"
					: JsonConvert.SerializeObject(new Dictionary<string, object> { { "url", url }, { "did_complete", true } });
				if (callback != null) callback(result);
			});
		}

		private static void RequireInit(string what)
		{
			if (!_initialized)
			{
				throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init() before " + what + "?");
			}
		}

		/// <summary>
		/// Only the few paths and methods that AnswerGraph knows get a real answer; any other query
		/// gets a GraphMethodException error here, where the Graph API serves many more nodes and
		/// edges.
		/// </summary>
		private static void Graph(string query, HttpMethod method, List<string> fields, FacebookDelegate<IGraphResult> callback)
		{
			Host.Record("Facebook API " + method + " " + query + (fields.Count > 0 ? " (" + string.Join(", ", fields) + ")" : string.Empty));
			RequireInit("API");
			Host.RunLater(() =>
			{
				var result = new FacebookResult();
				string error;
				string raw = AnswerGraph(query, method, out error);
				result.RawResult = raw;
				result.Error = error;
				if (callback != null) callback(result);
			});
		}

		/// <summary>The Graph API's answer to one call, as JSON; error is set for an error answer.</summary>
		private static string AnswerGraph(string query, HttpMethod method, out string error)
		{
			error = null;
			if (StandInNetwork.Offline)
			{
				error = StandInNetwork.OfflineError;
				return ErrorJson(error, "NetworkError", -1);
			}

			// The game asks with paths: "me/likes", "me/photos", "/ID/picture?type=square&redirect=false".
			string path = query ?? string.Empty;
			string queryString = string.Empty;
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				queryString = path.Substring(q + 1);
				path = path.Substring(0, q);
			}
			var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			var args = ParseQuery(queryString);

			if (segments.Count == 0)
			{
				return Unsupported(method, path, out error);
			}

			string node = segments[0];
			string edge = segments.Count > 1 ? segments[1] : null;
			bool isMe = node == "me" || node == StandIn.UserId;
			if (node == "me" && !IsLoggedIn)
			{
				error = "An active access token must be used to query information about the current user.";
				return ErrorJson(error, "OAuthException", 2500);
			}
			if (node == "me") node = StandIn.UserId;

			if (edge == "picture" && method == HttpMethod.GET && segments.Count == 2)
			{
				if (!isMe && StandIn.FindFriend(node) == null)
				{
					return Unsupported(method, path, out error);
				}
				string type;
				args.TryGetValue("type", out type);
				int size = type == "large" ? 200 : type == "normal" ? 100 : 50;
				string url = (WebStandIn.BaseAddress ?? "http://127.0.0.1") + "/picture/" + Uri.EscapeDataString(node) + ".png";
				var picture = new Dictionary<string, object> { { "height", size }, { "is_silhouette", false }, { "url", url }, { "width", size } };
				return JsonConvert.SerializeObject(new Dictionary<string, object> { { "data", picture } });
			}

			if (isMe && method == HttpMethod.GET && segments.Count == 2 && edge == "likes")
			{
				var data = StandIn.Likes.Select(l => new Dictionary<string, object> { { "name", l.Value }, { "id", l.Key } }).ToList();
				return JsonConvert.SerializeObject(new Dictionary<string, object> { { "data", data } });
			}

			if (isMe && method == HttpMethod.POST && segments.Count == 2 && (edge == "photos" || edge == "feed"))
			{
				if (!IsLoggedIn || !StandIn.Permissions.Contains("publish_actions"))
				{
					error = "(#200) Requires extended permission: publish_actions";
					return ErrorJson(error, "OAuthException", 200);
				}
				string id = StandIn.NextId();
				string postId = StandIn.UserId + "_" + id;
				Host.Record("Facebook posted to me/" + edge + " as " + postId);
				return JsonConvert.SerializeObject(new Dictionary<string, object> { { "id", id }, { "post_id", postId } });
			}

			return Unsupported(method, path, out error);
		}

		private static string Unsupported(HttpMethod method, string path, out string error)
		{
			error = "Unsupported " + method.ToString().ToLowerInvariant() + " request: " + path;
			return ErrorJson(error, "GraphMethodException", 100);
		}

		private static string ErrorJson(string message, string type, int code)
		{
			var body = new Dictionary<string, object> { { "message", message }, { "type", type }, { "code", code } };
			return JsonConvert.SerializeObject(new Dictionary<string, object> { { "error", body } });
		}

		private static Dictionary<string, string> ParseQuery(string query)
		{
			var result = new Dictionary<string, string>();
			foreach (string part in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = part.IndexOf('=');
				string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
				string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(eq + 1));
				result[key] = value;
			}
			return result;
		}

		/// <summary>Stand-in extras: the local user, friends, likes, app link and login approval.</summary>
		public static class StandIn
		{
			public const string DefaultUserId = "100000000000001";
			public const string DefaultUserName = "Player";
			public const string DefaultToken = "EAAStandInToken100000000000001";

			private static bool _loggedIn;
			private static AccessToken _token;
			private static int _nextId = 1000;
			private static readonly List<Friend> _friends = new List<Friend>();

			public sealed class Friend
			{
				public Friend(string id, string name)
				{
					Id = id;
					Name = name;
				}

				public string Id { get; private set; }

				public string Name { get; private set; }
			}

			public static string UserId { get; private set; }

			public static string UserName { get; private set; }

			/// <summary>The user's access token string (PlayFab accepts only this one).</summary>
			public static string TokenString { get; private set; }

			/// <summary>Whether the user approves the login dialog (true by default); false cancels it.</summary>
			public static bool ApprovesLogin { get; set; }

			/// <summary>The user's session: set by a login (or by the host for a remembered one), cleared by LogOut and Reset.</summary>
			public static bool LoggedIn
			{
				get { return _loggedIn; }
				set
				{
					_loggedIn = value;
					if (value && Permissions.Count == 0)
					{
						// A remembered session from the game's own login (which asks publish_actions).
						Permissions = new List<string> { "public_profile", "user_friends", "publish_actions" };
					}
					_token = value ? new AccessToken(TokenString, UserId, Permissions, DateTime.UtcNow.AddDays(60)) : null;
				}
			}

			/// <summary>The permissions granted at the last login.</summary>
			public static List<string> Permissions { get; internal set; }

			public static IReadOnlyList<Friend> Friends
			{
				get { return _friends.AsReadOnly(); }
			}

			/// <summary>The pages the user likes (id to name), answered by Graph "me/likes".</summary>
			public static Dictionary<string, string> Likes { get; private set; }

			/// <summary>The link that GetAppLink and FetchDeferredAppLinkData answer (none when null).</summary>
			public static string AppLinkUrl { get; set; }

			internal static AccessToken CurrentToken
			{
				get { return _token; }
			}

			static StandIn()
			{
				Clear();
				Host.Resetting += Clear;
			}

			/// <summary>A friend who plays the game.</summary>
			public static void AddFriend(string id, string name)
			{
				_friends.RemoveAll(f => f.Id == id);
				_friends.Add(new Friend(id, name));
			}

			public static Friend FindFriend(string id)
			{
				return _friends.FirstOrDefault(f => f.Id == id);
			}

			internal static string NextId()
			{
				_nextId++;
				return _nextId.ToString(CultureInfo.InvariantCulture);
			}

			internal static void Clear()
			{
				UserId = DefaultUserId;
				UserName = DefaultUserName;
				TokenString = DefaultToken;
				ApprovesLogin = true;
				Permissions = new List<string>();
				_friends.Clear();
				Likes = new Dictionary<string, string>();
				AppLinkUrl = null;
				_nextId = 1000;
				LoggedIn = false;
			}
		}
	}
}
