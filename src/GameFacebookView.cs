/*
 * Shows, during a run, how many points separate the player from the first leaderboard entry above
 * the current score for this level, with that entry's avatar. Start shows the panel only when
 * leaderboards are loaded and the scene name lacks "Infinity". UpdateView picks the goal entry,
 * and Update then recomputes the gap every frame while _viewState is set. When the goal is
 * overtaken, CountProgress calls UpdateView again to pick the next one. ProtoPlayer's
 * OnCompleteRun, subscribed while enabled, stops the counting and hides the panel.
 */
using UnityEngine;
using System;
using Services.Users.Leaderboard;
using Services.Users;

public class GameFacebookView : MonoBehaviour
{
    [SerializeField]
    private GameObject _facebookView;
    [SerializeField]
    private SpriteRenderer _facebookAvatar;
    [SerializeField]
    private tk2dTextMesh _scoreTM;

    /// <summary>
    /// Entry being chased; stays null when no entry is above the score and the local user has no
    /// entry.
    /// </summary>
    private UserLeaderboardValue _currentGoalPlayer;
    private int _bestScore;
    private int _currentScoreDifference;
    /// <summary>
    /// Gates the per-frame update; set only once a goal entry is found and cleared at run end.
    /// </summary>
    private bool _viewState;

    private bool _selfIsBest;

	void Start ()
    {
        if(SocialController.Instance != null && SocialController.Instance.IsLeaderboardsLoaded && !Application.loadedLevelName.Contains("Infinity"))
        {
            SetFacebookViewActive(true);
            UpdateView();
        }
        else
        {
            SetFacebookViewActive(false);
        }
    }

    void OnEnable()
    {
        if (ProtoPlayer.instance != null)
        {
            // Subscribed only while enabled; if ProtoPlayer is missing at enable time, the run end
            // is not handled.
            ProtoPlayer.instance.OnCompleteRun += EndOfRun;
        }
    }
    void OnDisable()
    {
        if (ProtoPlayer.instance != null)
        {
            ProtoPlayer.instance.OnCompleteRun -= EndOfRun;
        }
    }

    void SetFacebookViewActive(bool isActive)
    {
        _facebookView.SetActive(isActive);
    }
    void UpdateView()
    {
        Debug.Log("Update view!!!" + MainProto.instance.CurrentLevelID);
        // Boards are keyed by the level id as a string; with no board the method returns, leaving
        // _viewState false, so nothing is counted.
        var leaderboard = SocialController.Instance.Leaderboard.GetLeaderboard(MainProto.instance.CurrentLevelID.ToString());
        if (leaderboard == null)
        {
            Debug.Log("Failed to get leaderboard for level:" + MainProto.instance.CurrentLevelID.ToString());
            return;
        }

		var userLeaderboard = leaderboard.GetValue(SocialController.Instance.Storage.LocalUser);
        // Find returns the first entry in list order whose value beats the current score. If none
        // does, the goal falls back to the local user's own entry.
        _currentGoalPlayer = leaderboard.Values.Find((a) => (a.Value > MainProto.instance.CurrentScore));
        if (_currentGoalPlayer == null)
        {
            _currentGoalPlayer = userLeaderboard;
        }

        Sprite avatarSprite = _currentGoalPlayer != null ? _currentGoalPlayer.User.GetAvatarSprite() : null;
        if (avatarSprite != null)
            _facebookAvatar.sprite = avatarSprite;
        else if (_currentGoalPlayer != null)
            Debug.LogFormat("<color=yellow>user {0} has no avatar</color>", _currentGoalPlayer.User.Name);
        

        if (_currentGoalPlayer != null)
        {
            _bestScore = _currentGoalPlayer.Value;
            
            // The local user leads only when the goal is their own entry and the current score is
            // already above it.
            if(_currentGoalPlayer.User == SocialController.Instance.Storage.LocalUser && MainProto.instance.CurrentScore > _bestScore)
            {
                _selfIsBest = true;
                // The popup needs a positive score and a non-zero stored best, e.g. a stored best
                // of 0 shows nothing. Time is stopped here and RecordPopupClosed restores it.
                if (MainProto.instance.CurrentScore > 0 && _bestScore != 0)
                {
                    TimeManager.ChangeToStop();
                    PopupManager.ShowPopup(PopupType.NewRecord, RecordPopupClosed);
                }
            }
            else
            {
                _selfIsBest = false;
            }
            _viewState = true;
        }
        else
        {
            // No one is ahead and the local user has no entry yet, so the player is the best.
            _selfIsBest = true;
            Debug.LogError("facebook view error, something goneWrong");
        }
    }

    void Update()
    {
        if(_viewState)
        {
            CountProgress();
        }
    }

    void EndOfRun(bool successed)
    {
        _viewState = false;
        SetFacebookViewActive(false);
    }

    void CountProgress()
    {
        // Gap to the goal, e.g. best 500 and score 420 give 80; a negative gap means the goal was
        // passed.
        _currentScoreDifference = _bestScore - MainProto.instance.CurrentScore;
        if(_currentScoreDifference < 0)
        {
            if(_selfIsBest)
            {
                // Once the player leads, the label shows their own score instead of a gap.
                _currentScoreDifference = MainProto.instance.CurrentScore;
            }
            else
            {
                // The goal was overtaken: pick a new one and recompute. This can also raise the
                // new-record popup in the middle of a run.
                UpdateView();
                if(_selfIsBest)
                {
                    _currentScoreDifference = MainProto.instance.CurrentScore;
                }
                else
                {
                    _currentScoreDifference = _bestScore - MainProto.instance.CurrentScore;
                }
            }
        }
        _scoreTM.text = _currentScoreDifference.ToString();
    }

    void RecordPopupClosed()
    {
        // Time goes back to normal only when no other popup is still on the stack.
        if (PopupManager.IsWindowShowed == false)
        {
            TimeManager.ChangeToDefault();
        }
    }
}
