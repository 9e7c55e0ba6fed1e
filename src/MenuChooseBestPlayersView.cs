/*
 * Shows the top entry of one level's leaderboard: the first-ranked player's score, name and
 * avatar. The board starts hidden. It refreshes when the social controller finishes loading
 * leaderboards or when its loading flag changes, shows a loading indicator while data loads, and
 * hides everything on Facebook logout. Once a top player is found, the view subscribes to that
 * user's data-update event so the name and avatar fill in when they arrive. It moves that
 * subscription whenever the top player changes and drops it on disable.
 */
using Services.Users;
using UnityEngine;

public class MenuChooseBestPlayersView : MonoBehaviour
{
    [SerializeField] private LevelsDictionary.Level _level;
    [SerializeField] private tk2dTextMesh _scoreLabel;
    [SerializeField] private tk2dTextMesh _nameLabel;
    [SerializeField] private SpriteRenderer _avatarPic;
    [SerializeField] private GameObject _loadingState;

    /// <summary>
    /// The top player currently subscribed to, kept so the handler can be detached when the player
    /// changes or the view is disabled.
    /// </summary>
    private IGameUser _cachedPlayer;

    private void Start()
    {
        SetBoardState(false);
        // Runs one refresh immediately, so data loaded before this view started is shown without
        // waiting for an event.
        OnSocialControllerUpdateHandler();
    }

    private void SetBoardState(bool state)
    {
        // Shows or hides the whole board by toggling each direct child object.
        foreach (Transform mChild in transform)
        {
            mChild.gameObject.SetActive(state);
        }
    }

    private void OnEnable()
    {
        SocialController.OnLeaderboardsLoaded += OnSocialControllerUpdateHandler;
        SocialController.Instance.IsLoadingData.OnValuesUpdate += OnSocialControllerUpdateHandler;
        CytaVan.Core.Facebook.FacebookController.OnLogout += OnFacebookLogout;
    }

    private void OnDisable()
    {
        SocialController.OnLeaderboardsLoaded -= OnSocialControllerUpdateHandler;
        SocialController.Instance.IsLoadingData.OnValuesUpdate -= OnSocialControllerUpdateHandler;
        CytaVan.Core.Facebook.FacebookController.OnLogout -= OnFacebookLogout;
        if (_cachedPlayer != null)
        {
            _cachedPlayer.OnDataUpdate -= OnPlayerDataUpdate;
        }
    }

    private void OnSocialControllerUpdateHandler()
    {
        if (SocialController.Instance == null)
        {
            return;
        }

        // Order matters: the loading state takes priority over everything else, and the indicator
        // is hidden before any other outcome is drawn.
        if (SocialController.Instance.IsLoadingData.Value)
        {
            SetBoardState(false);
            _loadingState.SetActive(true);

            return;
        }
        _loadingState.SetActive(false);

        if (SocialController.Instance.IsLeaderboardsLoaded == false)
        {
            SetBoardState(false);

            return;
        }

        SetBestPlayers();
    }

    private void OnFacebookLogout()
    {
        SetBoardState(false);
        _loadingState.SetActive(false);
    }

    private void SetBestPlayers()
    {
        // Leaderboards are looked up by the level enum's name string.
        var leaderboard = SocialController.Instance.Leaderboard.GetLeaderboard(_level.ToString());

        if (leaderboard == null)
        {
            Debug.Log("BESTPLAYER::Unable to load leaderboard");

            return;
        }

        // Index 0 is taken as the top-ranked entry.
        var leaderBoardElement = leaderboard.GetValue(0);

        if (leaderBoardElement == null)
        {
            Debug.LogFormat("BESTPLAYER::NULL PLAYER FOR {0}!", _level.ToString());
            SetBoardState(false);

            return;
        }

        if (leaderBoardElement.User == null)
        {
            Debug.LogFormat("BESTPLAYER::NULL USER FOR {0}!", _level.ToString());
            SetBoardState(false);

            return;
        }

        // Unsubscribes from the previous top player before switching, so an old user's updates no
        // longer overwrite this board.
        if(_cachedPlayer != null)
        {
            _cachedPlayer.OnDataUpdate -= OnPlayerDataUpdate;
        }
        _cachedPlayer = leaderBoardElement.User;

        _cachedPlayer.OnDataUpdate += OnPlayerDataUpdate;

        // A zero or negative top score leaves the board as it was, although the subscription is
        // still kept.
        if (leaderBoardElement.Value > 0)
        {
            SetBoardState(true);

            _scoreLabel.text = leaderBoardElement.Value.ToString();
            SetPlayerData();
        }
    }

    private void OnPlayerDataUpdate()
    {
        SetPlayerData();
    }

    private void SetPlayerData()
    {
        _loadingState.SetActive(false);

        // Keeps the existing label text when the user has no name yet, so a partial update does
        // not blank it.
        _nameLabel.text = !string.IsNullOrEmpty(_cachedPlayer.Name)
            ? _cachedPlayer.Name
            : _nameLabel.text;

        var playerImage = _cachedPlayer.GetAvatarSprite();
        // Likewise keeps the previous avatar until a sprite is available.
        if (playerImage != null)
        {
            _avatarPic.sprite = playerImage;
        }
    }
}
