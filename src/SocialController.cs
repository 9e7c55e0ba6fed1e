/*
 * Ties Facebook login to PlayFab data. A Facebook login, or an existing one found on start, on
 * initialization or on the menu scene, starts a PlayFab login. When user data arrives, the local
 * user is built, its avatar is loaded, and the friend list is requested. The friend list rebuilds
 * Storage and then starts avatar and leaderboard loads for the eight level names. Each leaderboard
 * result is stored and reconciled with the local score. Once all have arrived,
 * OnLeaderboardsLoaded is raised. IsLoadingData turns true when a login or score update starts and
 * false on errors, logout or completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Facebook;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using Services.Playfab;
using Services.Users;
using Services.Users.Leaderboard;
using UnityEngine;

public class SocialController : MonoBehaviour
{
	public const string AvatarNamePrefix = "avatar";
	private const string DefaultParseUserName = "Player";

  /// <summary>
  /// Set in Awake. Later copies destroy themselves, and the first one survives scene loads.
  /// </summary>
  public static SocialController Instance;

  public UserStorage Storage { get; private set; }

  public static event Action OnValuesUpdate;

	public static event Action OnLeaderboardsLoaded;

	public ObservableValue<bool> IsLoadingData = new ObservableValue<bool>(false);

	/// <summary>
	/// Eight names. Their count is the completion target in OnLeaderboardLoadedHandler.
	/// </summary>
	private List<string> _leaderboardLevels = new List<string>()
		{
		LevelsDictionary.Level.GameLevel1.ToString(),
		LevelsDictionary.Level.GameLevel2.ToString(),
		LevelsDictionary.Level.GameLevel3.ToString(),
		LevelsDictionary.Level.GameLevel4.ToString(),
		LevelsDictionary.Level.GameLevel5.ToString(),
		LevelsDictionary.Level.GameLevel6.ToString(),
		LevelsDictionary.Level.GameLevel7.ToString(),
		LevelsDictionary.Level.GameLevelInfinity.ToString()
	};

  public LeaderboardStorage Leaderboard { get; private set; }

  public bool IsLeaderboardsLoaded { get; private set; }

	void Awake ()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Storage = new UserStorage ();
    Leaderboard = new LeaderboardStorage();		
	}

	void Start()
	{
		if (FacebookController.Instance.IsLoggedIn())
		{
			IsLoadingData.Value = true;
			PlayfabController.Instance.Login();
		}
	}

	void OnEnable()
	{		
		// Every static subscription here is removed in OnDisable. Without that, the static events
		// would keep calling a disabled or destroyed object.
		FacebookController.OnLoggedIn += OnFacebookLoginedHandler;
		FacebookController.OnInitialized += OnFacebookInitializedHandler;
		FacebookController.OnError += OnFacebookErrorHandler;
		FacebookController.OnLogout += OnFacebookLogOutHandler;
		PlayfabController.OnFriendsListRecievedEvent += OnFriendsListRecievedEventHandler;
		PlayfabController.OnLoginEvent += OnPlayfabLoginHandler;
		PlayfabController.OnUserDataRecievedEvent += OnPlayfabUserDataLoadedHandler;
		PlayfabController.OnLeaderboardRecievedEvent += OnLeaderboardLoadedHandler;
		PlayfabController.OnError += OnPlayfabErrorHandler;
	}

	void OnDisable()
	{		
		FacebookController.OnLoggedIn -= OnFacebookLoginedHandler;
		FacebookController.OnInitialized -= OnFacebookInitializedHandler;
		FacebookController.OnError -= OnFacebookErrorHandler;
		FacebookController.OnLogout -= OnFacebookLogOutHandler;
		PlayfabController.OnFriendsListRecievedEvent -= OnFriendsListRecievedEventHandler;
		PlayfabController.OnLoginEvent -= OnPlayfabLoginHandler;
		PlayfabController.OnUserDataRecievedEvent -= OnPlayfabUserDataLoadedHandler;
		PlayfabController.OnLeaderboardRecievedEvent -= OnLeaderboardLoadedHandler;
		PlayfabController.OnError -= OnPlayfabErrorHandler;
	}

	public void LoginToFaceBook()
	{
		FlurryGameManager.instance.PushEvent(FlurryGameManager.FlurryEvent.TapSocial.ToString(), true);
		FacebookController.Instance.Login();
		IsLoadingData.Value = true;
	}

  /// <summary>
  /// Each missing step starts that login and returns. The friend load then arrives through events:
  /// Facebook login, then PlayFab login, then user data, then this method again, which finally
  /// reaches LoadFriends.
  /// </summary>
  public void LoadFriendList()
  {
    if (!FacebookController.Instance.IsLoggedIn())
    {
      FacebookController.Instance.Login();
      return;
    }

    if (!PlayfabController.Instance.IsLogined)
    {
      PlayfabController.Instance.Login();
      return;
    }
    
    PlayfabController.Instance.LoadFriends();
    Debug.Log("Call load friends");
  }

  public bool IsFriendsLoaded()
  {
    if (FacebookController.Instance.IsLoggedIn() &&
      PlayfabController.Instance.IsFriendsListRecieved)
    {
      return true;
    }

    return false;
  }

	public void LoadLeaderboards()
	{
		// Returns without touching IsLoadingData when either login is missing.
		if (!PlayfabController.Instance.IsLogined || !FacebookController.Instance.IsLoggedIn())
			return;
		
		// These are reset so the completion check below fires again only once a reload is whole.
		IsLeaderboardsLoaded = false;
		Leaderboard.Clear();
		PlayfabController.Instance.LoadLeaderboards(_leaderboardLevels);
	}

	/// <summary>
	/// The local user goes first, then each stored friend. Each fetch runs on its own, so avatars
	/// arrive in any order.
	/// </summary>
	private void LoadAvatars()
	{
		var fbId = string.Empty;
       	
		if (Storage.LocalUser != null)
		{
			fbId = Storage.LocalUser.GetUserID(UserServiceType.Facebook);
			LoadAvatar(FacebookUtil.GetPictureURL(fbId), Storage.LocalUser);
		}

		foreach (var user in Storage.Users)
		{           
			fbId = user.GetUserID(UserServiceType.Facebook);
			LoadAvatar(FacebookUtil.GetPictureURL(fbId), user);
		}
	}

  private void LoadAvatar(string url, IGameUser user)
  {
    // The Graph request returns data from which the real image URL is extracted and then
    // downloaded.
    FB.API(url, HttpMethod.GET, (result) => 
    {
      if (result.Error != null)
      {
        Debug.Log("error while load picture: " + result.Error);
        return;
      }
      var imageURL = FacebookUtil.DeserializePictureURLString(result.RawResult);
      StartCoroutine(LoadPictureFromWeb(imageURL, user));
    });
  }

  /// <summary>
  /// The coroutine waits for the download. On an error nothing is saved and the user's avatar is
  /// left unchanged.
  /// </summary>
  private IEnumerator LoadPictureFromWeb(string url, IGameUser user)
  {
    WWW www = new WWW(url);
    yield return www;
    if (string.IsNullOrEmpty(www.error))
    {
		// Saved under the prefix plus the Facebook id, so for id 12 the key is "avatar12".
		Assets.Scripts.Com.Services.ImageSerializator.SaveImage(AvatarNamePrefix + user.GetUserID(UserServiceType.Facebook), www.texture, true);
		user.SetAvatar(www.texture);
    }
  }
  
  void OnFacebookLoginedHandler()
  {    
    PlayfabController.Instance.Login();
  }

	void OnFacebookInitializedHandler()
	{
		if (FacebookController.Instance.IsLoggedIn())
		{
			PlayfabController.Instance.Login();
		}
  }

  private void OnFriendsListRecievedEventHandler(List<FriendInfo> friends)
  {
	// Clearing first keeps repeated friend-list loads from adding duplicate users.
	Storage.Clear();
    foreach (var item in friends)
    {
      IGameUser user = new DefaultUser(item.FacebookInfo.FullName);      
      user.SetUserID(UserServiceType.Facebook, item.FacebookInfo.FacebookId);
      user.SetUserID(UserServiceType.Playfab, item.FriendPlayFabId);
      Storage.AddUser(user);
    }

	LoadAvatars();
	// Runs after Storage holds the friends, and Storage is passed to each PlayfabUserLeaderboard.
	LoadLeaderboards();
  }
  
  private void OnPlayfabLoginHandler()
  {  	
    
  }

  void OnPlayfabUserDataLoadedHandler()
  {
    // PlayfabLogin stores this info before raising the user-data event that calls here.
    var userData = PlayfabController.Instance.UserData;
    IGameUser newUser = new DefaultUser(userData.FacebookInfo.FullName);
    newUser.SetUserID(UserServiceType.Facebook, userData.FacebookInfo.FacebookId);
    newUser.SetUserID(UserServiceType.Playfab, userData.PlayFabId);
    
    Storage.SetLocalUser(newUser);
    var fbId = newUser.GetUserID(UserServiceType.Facebook);
    LoadAvatar(FacebookUtil.GetPictureURL(fbId), newUser);      
    
    // Friends are requested only after the local user is set, which places them after PlayFab
    // login in the chain.
    LoadFriendList();
  }

  private void OnPlayfabErrorHandler(string msg)
  {
    Debug.LogWarning("PLAYFABERROR::" + msg);
    IsLoadingData.Value = false;
  }

	private void OnLeaderboardLoadedHandler(List<PlayerLeaderboardEntry> playfabLeaderboard, string name)
  {
    AbstractUserLeaderboard leaderboard = new PlayfabUserLeaderboard(name, playfabLeaderboard, Storage);
    Leaderboard.AddLeaderboard(leaderboard);

	// The higher score wins. Server 120 against local 100 saves 120 locally. Local 150 against
	// server 120 sends 150 to the server. A local user with no entry counts as 0 on the server.
	var localValue = leaderboard.GetValue(Storage.LocalUser);
	var serverScore = localValue != null ? localValue.Value : 0;
	var localScore = GlobalValues.GetScore(leaderboard.LeadearboardName);

	if (localScore <= serverScore)
	{
		PrefsSerializator.Save(leaderboard.LeadearboardName, serverScore);
		GlobalValues.OnGlobalValuesChanged();
	}
	else
	{
		// The higher local score is sent up. UpdateLeaderboardScore skips it if PlayFab is no
		// longer logged in.
		PlayfabController.Instance.UpdateLeaderboardScore(leaderboard.LeadearboardName, localScore);
	}

    // Each name is stored once, so the count reaches the number of levels when every leaderboard
    // of this load has come.
    if (Leaderboard.Leaderboards.Count >= _leaderboardLevels.Count)
    {
      Debug.Log("<color=green>Leaderboards loaded</color>");
      IsLeaderboardsLoaded = true;
      IsLoadingData.Value = false;
      if (OnLeaderboardsLoaded != null)
        OnLeaderboardsLoaded();
    }
  }

  private void OnFacebookErrorHandler(string msg)
  {
    IsLoadingData.Value = false;
  }

  /// <summary>
  /// Clearing the flag lets the next full leaderboard load announce completion again.
  /// </summary>
  private void OnFacebookLogOutHandler()
  {
    IsLoadingData.Value = false;
    IsLeaderboardsLoaded = false;
  }

	/// <summary>
	/// The loading flag is raised only when logged in, because otherwise the update is dropped.
	/// </summary>
	public void UpdatePlayerScore(LevelsDictionary.Level level, int score)
	{
		if (PlayfabController.Instance.IsLogined)
			IsLoadingData.Value = true;
		PlayfabController.Instance.UpdateLeaderboardScore(level.ToString(), score);
	}

	void OnLevelWasLoaded(int id)
	{
		// On reaching the menu scene, a PlayFab login is retried if Facebook is logged in but
		// PlayFab is not.
		if (Application.loadedLevelName == LevelsDictionary.GetLevelName(LevelsDictionary.Level.MenuChoose) && 
			FacebookController.Instance.IsLoggedIn() && 
			!PlayfabController.Instance.IsLogined)
		{
			PlayfabController.Instance.Login();
		}
	}

  private void RaiseOnUpdateEvent()
  {
    if (OnValuesUpdate != null)
      OnValuesUpdate();
  }
}
