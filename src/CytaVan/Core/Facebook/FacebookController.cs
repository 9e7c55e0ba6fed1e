/*
 * Wraps the Facebook Unity SDK in one scene-wide component that initializes the SDK, logs in with
 * publish permission, and sends invites, link shares, screenshot uploads and app requests. Public
 * actions first go through InternetConnection.CheckConnection. When the SDK is not initialized or
 * the user is not logged in, an action defers itself: it subscribes to the static OnInitialized or
 * OnLoggedIn event and runs again when that event fires. The _isExecuting flag blocks a second
 * request while one is in flight, and the SDK callbacks clear it. Callbacks raise static events,
 * and the controller's own handlers turn some of those events into OnRewardSuccess notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Com;

namespace CytaVan.Core.Facebook
{
    public class FacebookController : SingletonMonoBehaviour<FacebookController>
    {
		/// <summary>
		/// Reward amounts for each Facebook action, looked up through GetRewardCost. Login and
		/// Invite have the same value.
		/// </summary>
		public const int ACTION_COST_LOGIN = 500;
		public const int ACTION_COST_SHARE = 300;
		public const int ACTION_COST_LIKE = 200;
		public const int ACTION_COST_INVITE = 500;

		private const string SHARE_PIC_URL = "";
  		private const string APP_LINK = "";
		private const string APP_TITLE = "";
        private const string APP_FB_LINK = "";
        /// <summary>
        /// Set just before a request goes to the SDK and cleared in its callback. While it is set,
        /// the guarded public actions return without doing anything.
        /// </summary>
        private bool _isExecuting = false;

        public string postTitle = "win_title";

        #region Events
        /// <summary>
        /// The events are static so listeners can subscribe without a reference to the instance.
        /// The controller also subscribes its own handlers in OnEnable.
        /// </summary>
        public static event Action OnInitialized;
        public static event Action OnLoggedIn;
        public static event Action<string> OnError;
        public static event Action OnLogout;
        public static event Action OnInviteSuccess;
        public static event Action OnShared;
        public static event Action OnUploadScreenshot;
        public static event Action OnAppLiked;
        /// <summary>
        /// Raised only from the controller's handlers for like, invite, login and share, and
        /// carries the action that earned the reward.
        /// </summary>
        public static event Action<FacebookRewardType> OnRewardSuccess;
        #endregion

        public bool IsExecuting
	    {
		    get { return _isExecuting; }
	    }

	    public bool IsAppLiked
	    {
		    get; private set;
	    }

        #region Unity MonoBehaviour functions

        protected override void OnCreate()
        {
            base.OnCreate();

                // Only the registered singleton initializes the SDK. Any other copy destroys its
                // GameObject, so a second controller in a later scene does not call FB.Init again.
                if (Instance == this)
                {
                    // On first creation the SDK is initialized, and InitCallback activates the
                    // app. If a previous instance already initialized it, the app is activated
                    // directly.
                    if (!FB.IsInitialized)
                    {
                        // Initialize the SDK
                        FB.Init(InitCallback, OnHideUnity);
                    }
                    else
                    {
                        // Call activate application
                        FB.ActivateApp();
                    }
                }
                else
                    Destroy(gameObject);
        }

	    /// <summary>
	    /// Subscribes the controller's own handlers to its static events. OnDisable removes exactly
	    /// the same set, so re-enabling the component never stacks duplicate handlers.
	    /// </summary>
	    private void OnEnable()
	    {
		    OnInitialized += OnInitializedHandler;
		    OnAppLiked += OnAppLikedHandler;
		    OnInviteSuccess += OnInviteSuccessHandler;
            OnLoggedIn += OnLoginHandler;
		    OnShared += OnSharedHandler;
		    OnUploadScreenshot += OnUploadScreenshotHandler;
	    }

	    private void OnDisable()
	    {
		    OnInitialized -= OnInitializedHandler;
		    OnAppLiked -= OnAppLikedHandler;
		    OnInviteSuccess -= OnInviteSuccessHandler;
		    OnLoggedIn -= OnLoginHandler;
		    OnShared -= OnSharedHandler;
		    OnUploadScreenshot -= OnUploadScreenshotHandler;
	    }
        #endregion

		/// <summary>
		/// Any type not listed in the switch, including an out-of-range enum value, falls through
		/// and costs 0.
		/// </summary>
		public static int GetRewardCost( FacebookRewardType rewardType )
		{
			switch( rewardType )
			{
				case FacebookRewardType.Login:
					return ACTION_COST_LOGIN;
				case FacebookRewardType.Like:
					return ACTION_COST_LIKE;
				case FacebookRewardType.Share:
					return ACTION_COST_SHARE;
				case FacebookRewardType.Invite:
					return ACTION_COST_INVITE;
			}

			return 0;
		}

        public void Login()
        {
		    if( IsExecuting )
			    return;
		
		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    // If the SDK is not ready, this starts FB.Init and queues Login on
				    // OnInitialized, so the login resumes from InitCallback.
				    if( !IsInitialized( Login ) )
					    return;

				    // If the user is already logged in, nothing happens and OnLoggedIn is not
				    // raised again.
				    if ( !FB.IsLoggedIn )
				    {
					    // Set before the login dialog opens so a repeated tap is ignored.
					    // AuthCallback clears it whatever the outcome.
					    SetExecuteState( true );
					    List<string> permissions = new List<string>() { "publish_actions" };
					    FB.LogInWithPublishPermissions( permissions, AuthCallback );
				    }
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet
		    );
        }

        public void Logout()
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            // OnLogout is raised only when a session actually existed.
            if (FB.IsLoggedIn )
            {
                FB.LogOut();
                RaiseOnLogut();
            }
        }

        /// <summary>
        /// Returns false before initialization because the SDK's login state is not consulted until
        /// FB.IsInitialized is true.
        /// </summary>
        public bool IsLoggedIn()
        {
            if (!FB.IsInitialized)
            {
                return false;
            }

            if (!FB.IsLoggedIn)
                return false;

            return true;
        }

	    public void Invite()
	    {
		    Debug.Log("FacebookController::Invite " + IsExecuting );

		    if( IsExecuting )
			    return;

		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    if( !IsInitialized( Invite ) )
					    return;

				    SetExecuteState( true );
				    // The passed nulls leave recipients, filters, excluded ids, the recipient
				    // limit and data unset. AppRequestCallback decides success by the recipient
				    // count.
				    FB.AppRequest( "Come play this game!", null, null, null, null, null, null, AppRequestCallback );
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet
		    );

	    }

	    public void ShareLink()
	    {		

		    Debug.Log("FacebookController::ShareLink " + IsExecuting );

#pragma warning disable 0162
		    if( string.IsNullOrEmpty( APP_LINK ) || string.IsNullOrEmpty( APP_TITLE ) || string.IsNullOrEmpty( SHARE_PIC_URL ) )
		    {
			    Debug.Log( "<color=red>Please, add link, picture or title in facebook controller!</color>" );
			    return;
		    }
#pragma warning restore 0162

		    if( IsExecuting )
			    return;

		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    // When the user is logged out, IsLogined queues ShareLink on OnLoggedIn and
				    // starts Login, so sharing resumes after a successful login.
				    if( !IsLogined( ShareLink ) )
					    return;

				    SetExecuteState( true );
				    FB.ShareLink( new Uri( APP_LINK ), APP_TITLE, "Play the game!", new Uri( SHARE_PIC_URL ), ShareCallback );
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet 
		    );
	    }

	    public void UploadScreenshot()
    	{
	    	Debug.Log("FacebookController::UploadScreenshot "  + IsExecuting );

		    if( IsExecuting )
			    return;

		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    if( !IsLogined(UploadScreenshot) )
					    return;

				    // The upload proceeds only when the current token carries publish_actions.
				    // Without it only a warning is logged, the flag stays clear and nothing is
				    // posted.
				    if( AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
				    {
					    Debug.LogWarning("FacebookController::UploadScreenshot have \"publish_actions\" permission");
					    SetExecuteState( true );
					    // The flag stays set across the coroutine and the Graph request until
					    // ScreenshotUploadCallback clears it.
					    StartCoroutine( TakeScreenshot() );
				    }
				    else
				    {
					    Debug.LogWarning("FacebookController::UploadScreenshot have not \"publish_actions\" permission");
				    }
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet 
		    );
	    }

        public void LikeApp()
        {
            InternetConnection.CheckConnection(
                () =>
                {
                    // Opening the page needs no SDK call. Login is only required here, and after
                    // it LikeApp re-runs through OnLoggedIn.
                    if (!IsLogined(LikeApp))
                        return;

                    string url = "https://fanpage.example/sample.game/";
                    Application.OpenURL(url);
                    
                },
                null,
                InternetConnection.ConnectionLostMessage.noInternet
            );            
        }

        public bool IsFirstLogin()
        {
            return false;
        }

        public bool IsFirstInvite()
        {
            return false;
        }

        public bool IsFirstShared()
        {
            return false;
        }

        public bool IsLikeRecievedThroughApp()
        {
            return false;
        }

        public void SetLikeRecievedThroughApp()
        {
        }

        public string GetAccessToken()
        {
            string token = string.Empty;
            // Returns an empty string rather than null when there is no token or its string is
            // empty, so callers can test with IsNullOrEmpty.
            if (AccessToken.CurrentAccessToken != null &&  !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString))
            {
                token = AccessToken.CurrentAccessToken.TokenString;
            }

            return token;
        }

	    private void SetExecuteState( bool isActive )
	    {
		    _isExecuting = isActive;
	    }

        #region Facebook location

        /// <summary>
        /// pauseStatus false means the app is resuming. Deep links and likes are fetched again
        /// then, because they may have changed while the app was in the background.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (!FB.IsInitialized)
            {
                return;
            }
            if (!pauseStatus)
            {
                FetchDeepLinks();
                FetchUserLikes();
            }
        }

        private void FetchUserLikes()
        {
            if (!FB.IsLoggedIn)
            {
                return;
            }
            // Asks the Graph API for the pages the user likes. LikeAppCallback inspects the raw
            // answer.
            FB.API("me/likes", HttpMethod.GET, LikeAppCallback);
        }

        private void FetchDeepLinks()
        {
            // The deferred link and the current app link are requested independently. Each has its
            // own callback, which only logs the raw result.
            FB.Mobile.FetchDeferredAppLinkData(DefferedAppLinkCallback);
            FB.GetAppLink(AppLinkCallback);
        }

	    private void FetchFacebookActionsData()
	    {

	    }

        private IEnumerator TakeScreenshot()
        {
            Debug.Log("FacebookController::TakeScreenshot");
            // Waits until rendering of the current frame is finished so ReadPixels captures a
            // complete image.
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;
            // The texture is sized to the screen, in RGB24 without mipmaps. ReadPixels copies the
            // whole screen into it from the origin, and Apply commits the pixels before PNG
            // encoding.
            var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] screenshot = tex.EncodeToPNG();
            // Only the PNG bytes are needed after encoding, so the texture is released at once
            // instead of waiting for unused-asset cleanup.
            Destroy(tex);

            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");

            string applicationUrl = String.Format("GooglePlay: {0}", APP_LINK);

            if (string.IsNullOrEmpty(postTitle))
            {
                postTitle = "win_title";
            }

    
			string localizedTitle = "title";

            // The caption has three lines: "title", then "GooglePlay: " followed by APP_LINK, then
            // "Facebook: ". The photo is posted to the user's photos and ScreenshotUploadCallback
            // handles the reply.
            wwwForm.AddField("caption", localizedTitle + "\n" + applicationUrl + "\nFacebook: " );     
            FB.API("me/photos", HttpMethod.POST, ScreenshotUploadCallback, wwwForm);
        }

        bool IsCorrectResult(IResult result)
        {
            // A null result and a non-empty Error are both treated as failure. The null case is
            // logged as the text "null" to avoid dereferencing it.
            if (result == null || !string.IsNullOrEmpty(result.Error))
            {
                string error = result == null ? "null" : result.Error;
                Debug.Log("something goes wrong with result:" + error);
                return false;
            }

            return true;
        }

        #endregion

        #region isConnected functions

	    private bool IsInitialized( Action callback )
	    {
		    // Removing first keeps at most one subscription per action. Delegates made from the
		    // same method on the same instance compare equal, so repeated calls do not stack, and
		    // when the action re-runs after init this line unsubscribes it.
		    OnInitialized -= callback;

		    if( !FB.IsInitialized ) 
		    {
			    OnInitialized += callback;
			    // Initialize the Facebook SDK
			    FB.Init( InitCallback, OnHideUnity );
			    return false;
		    }

		    return true;
	    }

	    /// <summary>
	    /// Works like IsInitialized but queues on OnLoggedIn and starts Login. Login handles
	    /// initialization itself, so a cold start goes through init, then login, then the queued
	    /// action.
	    /// </summary>
	    bool IsLogined(Action callback)
        {
            OnLoggedIn -= callback;
            if (!FB.IsLoggedIn)
            {
                OnLoggedIn += callback;
                Login();
                return false;
            }

            return true;
        }

        #endregion

        #region Prefs


        /// <summary>
        /// Stores a bool as an int. The default is true, and any stored value other than 1 reads as
        /// false.
        /// </summary>
        private bool GetBoolPrefs(string key, bool defaultValue = true)
        {
            int valueInt = defaultValue ? 1 : 0;
            return PlayerPrefs.GetInt(key, valueInt) == 1;
        }

        private void SetBoolPrefs(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value != false ? 1 : 0);
        }

        #endregion

        #region Facebook callbacks

        void AuthCallback(ILoginResult result)
        {
	        // Cleared before OnLoggedIn is raised so actions re-run by that event are not blocked
	        // by their own IsExecuting check.
	        SetExecuteState( false );
            Debug.Log("FacebookController::Login raw: \n" + result.RawResult);

            // The outcome is decided by FB.IsLoggedIn, not by the result's error. Every failed
            // login, whatever the cause, is reported through OnError as a cancellation.
            if (FB.IsLoggedIn)
            {
                AccessToken token = AccessToken.CurrentAccessToken;
                // Copies the token's permissions only to build a space-separated list for the log.
                List<string> perms = new List<string>(token.Permissions);

                string permissions = string.Empty; 
                for (int i = 0; i < perms.Count; i++)
                {
                    permissions += (perms[i] + " ");
                }
                Debug.Log("User id:" + token.UserId + " Permissions: " + permissions);

                FetchUserLikes();

                RaiseOnLoggedInEvent();
            }
            else
            {
                var error = "User cancelled login";
				RaiseOnError( error );
                Debug.Log(error);
            }
        }

	    private void InitCallback()
	    {
		    SetExecuteState( false );

		    if (FB.IsInitialized)
		    {
			    FB.ActivateApp();
			    // Raising OnInitialized runs OnInitializedHandler and any actions queued by
			    // IsInitialized.
			    RaiseOnInitialized();
		    }
		    else
		    {
			    Debug.LogWarning("Failed to Initialize the Facebook SDK");
		    }
	    }

        /// <summary>
        /// Freezes game time while the Facebook UI hides the game (timeScale 0) and restores normal
        /// speed (1) when the game is shown again.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        void AppInviteCallback(IAppInviteResult result)
        {
	        SetExecuteState( false );
            Debug.Log("FACEBOOK::INVITE RAW:" + result.RawResult);
            // The checks run in the same order as in the other callbacks: an error first, then a
            // cancellation, then success.
            if (!IsCorrectResult(result))
            {
                return;
            }

            if (result.Cancelled)
            {
                Debug.Log("User canceled invite");
                return;
            }

            RaiseOnInviteSuccess();
        }

        void AppRequestCallback(IAppRequestResult result)
        {
            SetExecuteState(false);
            Debug.Log("FACEBOOK::APP REQUEST:" + result.RawResult);
            if (!IsCorrectResult(result))
            {
                return;
            }

            if ( result.Cancelled )
            {
                Debug.Log( "User canceled request/invite" );
                return;
            }

            // Success requires at least one recipient. For example, two selected friends raise
            // OnInviteSuccess, while closing the dialog without selecting anyone raises nothing.
            int receiptsCount = result.To.Count();
            if (receiptsCount > 0)
            {
                RaiseOnInviteSuccess();
            }
        }

        void ShareCallback(IShareResult result)
        {
	        SetExecuteState( false );
            Debug.Log("FACEBOOK::SHARE RAW:" + result.RawResult);
            Debug.Log("FACEBOOK::SHARE POSTID:" + result.PostId);
            if (!IsCorrectResult(result))
            {
                return;
            }

            if (result.Cancelled)
            {
                Debug.Log("Sharing canceled");
                return;
            }

			// A share counts as posted if the SDK returned a PostId or the raw response mentions
			// postId. Either one is enough.
			if( !string.IsNullOrEmpty( result.PostId ) || result.RawResult.Contains( "postId" ) )
            {
                RaiseOnShared();
            }
        }

        void ScreenshotUploadCallback(IGraphResult result)
        {
	        SetExecuteState( false );
	        Debug.Log("FacebookController::ScreenshotUploadCallback result: " + result.RawResult);

        	if( !IsCorrectResult( result ) )
	        	return;

            if (result.Cancelled)
            {
                Debug.Log("User canceled upload screenshot");
                return;
            }

	        RaiseOnUploadScreenshot();
        }

        void AppLinkCallback(IAppLinkResult result)
        {
			// The flag is cleared here as well, because this callback can arrive while another
			// request is in flight.
			SetExecuteState( false );

        	if( !IsCorrectResult( result ) )
	        	return;

			Debug.Log( "App link raw:" + result.RawResult );
        }

	    void DefferedAppLinkCallback(IAppLinkResult result)
	    {
		    SetExecuteState( false );

		    if( !IsCorrectResult( result ) )
			    return;

		    Debug.Log( "Deffered app link raw:" + result.RawResult );
	    }

        #region FBLikes

        void LikeAppCallback(IGraphResult result)
        {
	        SetExecuteState( false );
            Debug.Log("FACEBOOK::LIKE app raw:" + result.RawResult);

			if( !IsCorrectResult( result ) )
			    return;

            // The app counts as liked only when the raw likes response contains this exact text.
            // Because only the first page of likes is checked, this test can miss a like.
            if (result.RawResult.Contains("PLACE_APP_NAME_HERE"))
            {
                Debug.Log("app is liked");
                RaiseOnAppLiked();
            }
        }

        #endregion

        #endregion

        #region RaiseEvents

        private void RaiseOnInitialized()
        {
            // The null check is needed because a static event with no subscribers is null, and
            // invoking it would throw.
            if (OnInitialized != null)
                OnInitialized();
        }

        private void RaiseOnLoggedInEvent()
        {
            if (OnLoggedIn != null)
                OnLoggedIn();
        }

        private void RaiseOnInviteSuccess()
        {
            if (OnInviteSuccess != null)
                OnInviteSuccess();
        }

        private void RaiseOnShared()
        {
            if (OnShared != null)
                OnShared();
        }

        private void RaiseOnUploadScreenshot()
        {
            if (OnUploadScreenshot != null)
                OnUploadScreenshot();
        }

        private void RaiseOnAppLiked()
        {
            if (OnAppLiked != null)
                OnAppLiked();
        }

        private void RaiseOnRewardSuccess(FacebookRewardType rewardType)
        {
            if (OnRewardSuccess != null)
                OnRewardSuccess(rewardType);
        }

        private void RaiseOnLogut()
        {
            if (OnLogout != null)
                OnLogout();
        }

        private void RaiseOnError(string msg)
        {
            if (OnError != null)
                OnError(msg);
        }

        #endregion

        private void OnInitializedHandler()
        {
            FetchDeepLinks();

            FetchUserLikes();
            FetchFacebookActionsData();
        }

        private void OnAppLikedHandler()
        {
            // The liked state is kept only in memory for this session, not in PlayerPrefs. Each
            // detected like raises the Like reward again.
            IsAppLiked = true;
			RaiseOnRewardSuccess( FacebookRewardType.Like );
        }


        private void OnInviteSuccessHandler()
        {
            // The Invite reward is raised only when IsFirstInvite approves it. The login and share
            // handlers below follow the same rule with their own checks.
            if (IsFirstInvite())
                RaiseOnRewardSuccess(FacebookRewardType.Invite);
        }


        private void OnLoginHandler()
        {
            if (IsFirstLogin())
                RaiseOnRewardSuccess(FacebookRewardType.Login);
        }


        private void OnSharedHandler()
        {
			if( IsFirstShared() )
                RaiseOnRewardSuccess(FacebookRewardType.Share);
        }

        private void OnUploadScreenshotHandler()
        {
        }

	    /// <summary>
	    /// This works like Invite but also requires login and the publish_actions permission. Its
	    /// inline callback only logs the result and clears the flag.
	    /// </summary>
	    private void RecommendGame()
	    {
		    if( IsExecuting )
				return;

			InternetConnection.CheckConnection( 
				() => 
				{
					if( !IsLogined( RecommendGame ) )
						return;

					if( AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
					{
						Debug.LogWarning("FacebookController::RecommendGame have \"publish_actions\" permission");
						SetExecuteState( true );
						FB.AppRequest( "Come play this great game!", null, null, null, null, null, null, ( result ) => { Debug.Log( result.RawResult ); SetExecuteState( false ); }  );
					}
				},
				null, 
				InternetConnection.ConnectionLostMessage.noInternet 
			);
	    }
	    private void SendFBGift()
	    {
		    if( IsExecuting )
			    return;

		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    if( !IsLogined( SendFBGift ) )
					    return;

				    if( AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
				    {
					    Debug.LogWarning("FacebookController::SendFBGift have \"publish_actions\" permission");
					    SetExecuteState( true );
					    string message = "Here is a free gift!";
					    // The app_users filter limits the request dialog to friends who already
					    // use the app.
					    List<object> toFilter = new List<object>{ "app_users" };
					    FB.AppRequest( message, null, toFilter, null, null, null, null, ( result ) => { Debug.Log( result.RawResult ); SetExecuteState( false ); }  );
				    }
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet 
		    );
	    }
	    private void SendBrag( int score )
	    {
		    if( IsExecuting )
			    return;

		    // After a login the brag runs again with the same score, once.
		    Action retry = null;
		    // A fresh lambda is created on every call, so the unsubscribe in IsLogined cannot
		    // match it. The retry therefore removes itself before re-sending, which makes it fire
		    // only once.
		    retry = () => { OnLoggedIn -= retry; SendBrag( score ); };

		    InternetConnection.CheckConnection( 
			    () => 
			    {
				    if( !IsLogined( retry ) )
					    return;

				    if( AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
				    {
					    Debug.LogWarning("FacebookController::SendBrag have \"publish_actions\" permission");
					    SetExecuteState( true );
					    // For a score of 1200, the message reads "I Just got 1200 points! Can you
					    // beat it?" and the data is {"challenge_score":1200}. It is sent with the
					    // given title.
					    FB.AppRequest( "I Just got " + score.ToString() + " points! Can you beat it?",
					                   null, null, null, null, "{\"challenge_score\":" + score.ToString() + "}", "Sample Game: Deep Quest",
					                   ( result ) => { Debug.Log( result.RawResult ); SetExecuteState( false ); }  );
				    }
			    },
			    null, 
			    InternetConnection.ConnectionLostMessage.noInternet 
		    );
	    }
    }
}
