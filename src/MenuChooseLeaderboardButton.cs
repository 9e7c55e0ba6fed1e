/*
 * Leaderboard button that opens the leaderboard popup once leaderboards are loaded, and otherwise
 * drives login and data loading. _canShowPopup is set by the SocialController loaded event and
 * cleared by Facebook logout. Both subscriptions are added in OnEnable and removed in OnDisable. A
 * click first checks the internet connection. _isClicked blocks repeat clicks until that check
 * succeeds or fails.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Facebook;

public class MenuChooseLeaderboardButton : AbstractButton
{
    private bool _canShowPopup = false;
    private bool _isClicked;
    private PopupType _popupType = PopupType.Leaderboard;

    protected override void OnEnable()
    {
        base.OnEnable();
        SocialController.OnLeaderboardsLoaded += OnLeaderboardListRecievedHandler;
        FacebookController.OnLogout += OnFacebookLogoutHandler;
        // Leaderboards that finished loading while this button was disabled raised their event
        // unheard.
        if (SocialController.Instance != null && SocialController.Instance.IsLeaderboardsLoaded)
            _canShowPopup = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SocialController.OnLeaderboardsLoaded -= OnLeaderboardListRecievedHandler;
        FacebookController.OnLogout -= OnFacebookLogoutHandler;
    }

    /// <summary>
    /// Repeats the OnEnable check, so the flag is set even if SocialController.Instance was still
    /// null when OnEnable ran.
    /// </summary>
    private void Start()
    {
        if (SocialController.Instance != null && SocialController.Instance.IsLeaderboardsLoaded)
            _canShowPopup = true;
    }

    private void OnLeaderboardListRecievedHandler()
    {
        _canShowPopup = true;
    }

    private void OnFacebookLogoutHandler()
    {
       _canShowPopup = false;
    }

    protected override void ButtonAction()
    {
        if (_isClicked == false)
        {
            _isClicked = true;
            // The failure callback clears _isClicked so the button works again after a lost
            // connection.
            InternetConnection.CheckConnection(InternetSuccessed, () => _isClicked = false, InternetConnection.ConnectionLostMessage.transition);
        }
    }
    private void InternetSuccessed()
    {
        _isClicked = false;
        if (_canShowPopup)
        {
            PopupManager.ShowPopup(_popupType);
        }
        else
        {
            // When logged in, each click moves one step along the chain: load friends first, then
            // leaderboards. Nothing happens while a load is in progress, and the popup opens on a
            // later click once the loaded event has fired.
            if (FacebookController.Instance.IsLoggedIn())
            {
                if (SocialController.Instance.IsLoadingData.Value)
                    return;
                if (!SocialController.Instance.IsFriendsLoaded())
                    SocialController.Instance.LoadFriendList();
                else if (!SocialController.Instance.IsLeaderboardsLoaded)
                    SocialController.Instance.LoadLeaderboards();
            }
            else
            {
                // When not logged in, login starts unless data is already loading, so repeated
                // clicks don't start parallel logins.
                if (!SocialController.Instance.IsLoadingData.Value)
                SocialController.Instance.LoginToFaceBook();
            }
        }
    }
}
