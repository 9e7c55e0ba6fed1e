/*
 * Logs in to PlayFab with a Facebook access token, creating an account if none exists, and then
 * fetches account info. Results are reported through public delegate fields: OnLoginSuccess
 * receives the session ticket, then LoggedInUserInfo is stored and OnLoadUserData is raised. A
 * failure in either the login or the account-info request raises OnLoginFail. IsLogined is set on
 * success and is never reset here.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;

namespace Services.Playfab
{
public class PlayfabLogin : MonoBehaviour 
{
	public bool IsLogined { get; private set; }

	public Action<string> OnLoginSuccess;
	public Action<string> OnLoginFail;
	public Action OnLoadUserData;
	public Action<string> OnPlayFabError;
	public Action<string> OnPlayfabCallbackSuccess; 

	public UserAccountInfo LoggedInUserInfo;

	

	public void Login(string facebookAccessToken)
	{
		if (string.IsNullOrEmpty(facebookAccessToken))
			return;
			
		PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
		{
			AccessToken = facebookAccessToken, 
			TitleId = PlayFabSettings.TitleId,
			CreateAccount = true
		},
			OnLoginResult,
			OnLoginError);

		// Each Login call adds another logging handler. The login result or login error then
		// clears the whole delegate to null.
		OnPlayFabError += (error) => 
		{
			Debug.Log("PlayFabLogin::OnPlayFabError Second Attempt to Login");
		};
	}

	public void GetAccountInfo()
	{
		Debug.Log("PlayFabLogin::GetAccountInfo IsClientLoggedIn: " + PlayFabClientAPI.IsClientLoggedIn());
		
		if (PlayFabClientAPI.IsClientLoggedIn())
		{
			var request = new GetAccountInfoRequest();

			PlayFabClientAPI.GetAccountInfo(request, 
				OnGetAccountInfoSuccess, 
				OnPlayFabCallbackError,
				null);
		}
	}

	private void OnLoginResult(LoginResult result)
	{
		// Setting the field to null drops every OnPlayFabError handler, including any added from
		// outside.
		OnPlayFabError = null;

		// IsLogined turns true before OnLoginSuccess runs, so success handlers already read true.
		IsLogined = true;

		if (OnLoginSuccess != null)
			OnLoginSuccess(string.Format("{0}", result.SessionTicket));

		// Account info is requested only after the success handlers have run.
		GetAccountInfo();
	}

	private void OnGetAccountInfoSuccess(GetAccountInfoResult result)
	{
		// The info is stored before any handler runs, so OnLoadUserData listeners can read
		// LoggedInUserInfo.
		LoggedInUserInfo = result.AccountInfo;
		Debug.Log("PlayFabLogin::OnGetAccountInfoSuccess " + result.AccountInfo.Created);

		if (OnPlayfabCallbackSuccess != null)
			OnPlayfabCallbackSuccess(string.Empty);

		if (OnLoadUserData != null)
			OnLoadUserData();

	}

	private void OnPlayFabCallbackError(PlayFabError error)
	{
		var msg = error.ErrorMessage;

		Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnPlayFabCallbackError " + msg);	

		if (OnPlayFabError != null)
			OnPlayFabError(msg);

		// The account info failed, so no user data comes: the login is reported failed.
		if (OnLoginFail != null)
			OnLoginFail(msg);
	}

	/// <summary>
	/// The error is logged only while a handler is attached; OnLoginFail is raised either way.
	/// </summary>
	private void OnLoginError(PlayFabError error)
	{
		if (OnPlayFabError != null)
		{
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::LoginWithFacebook Error Code " + error.HttpCode);	
			OnPlayFabError = null;
		}

		if (OnLoginFail != null)
			OnLoginFail(error.ErrorMessage);
	}

}
}
