// Stand-in for the Facebook SDK's result types, AccessToken, HttpMethod and delegates: plain data.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET = 0,
		POST = 1
	}

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		/// <summary>Null when the call succeeded.</summary>
		string Error { get; }

		/// <summary>The SDK's answer as JSON.</summary>
		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public interface IAppLinkResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	/// <summary>Stand-in helper: one class answers every kind of result.</summary>
	internal sealed class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult, IAppLinkResult, IAppInviteResult
	{
		public string Error { get; set; }

		public string RawResult { get; set; }

		public bool Cancelled { get; set; }

		public IEnumerable<string> To { get; set; }

		public string PostId { get; set; }

		public FacebookResult()
		{
			RawResult = string.Empty;
			To = new string[0];
		}
	}

	public class AccessToken
	{
		private readonly List<string> _permissions;

		public AccessToken(string tokenString, string userId, IEnumerable<string> permissions, DateTime expirationTime)
		{
			TokenString = tokenString;
			UserId = userId;
			_permissions = new List<string>(permissions);
			ExpirationTime = expirationTime;
		}

		/// <summary>The token of the logged-in user; null when nobody is logged in.</summary>
		public static AccessToken CurrentAccessToken
		{
			get { return FB.IsLoggedIn ? FB.StandIn.CurrentToken : null; }
		}

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		public IEnumerable<string> Permissions
		{
			get { return _permissions.AsReadOnly(); }
		}

		public DateTime ExpirationTime { get; private set; }
	}
}
