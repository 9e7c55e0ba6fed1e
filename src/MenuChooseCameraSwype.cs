/*
 * Scrolls the level-choice screen sideways by whole screens of 15.36 world units, moving several
 * layers at their own rates for parallax. Init either plays a long intro scroll from the right
 * border to x 0, or restores the position saved in PlayerPrefs, and then enables swiping. Update
 * watches the first touch; once its horizontal drag passes a threshold, it tweens one screen left
 * or right and blocks level loading until the next touch begins. After each move, the chosen level
 * is published to the leaderboard controller and the ride button's animator flag is updated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuChooseCameraSwype : MonoBehaviour
{
    /// <summary>
    /// World width of one screen position: position n sits at n * 15.36 on the x axis.
    /// </summary>
    private const float DeltaScreen = 15.36f;
    private const string PosPrefsName = "MENU_CHOOSE_POS";
    private const string FreeRideButtonAnimatorStateName = "FreeRideButtonShowed";

    /// <summary>
    /// One parallax layer, whose transform is placed at the scroll x times SwypeKoef; a factor of
    /// 0.5 moves half as far.
    /// </summary>
    [Serializable]
    private struct SwypeLayer
    {
        public string LayerName;
        public Transform SwypeTransform;
        public float SwypeKoef;
    }

    #region Fields

    /// <summary>
    /// Set in Awake and used by the static SavePos; the most recently awakened instance wins.
    /// </summary>
    private static MenuChooseCameraSwype _instance;

    //размер каждого бокового левел студента - 15.36f

    [SerializeField]
    private int _leftBorder = -1;
    [SerializeField]
    private int _rigthBorder = 6;
    [SerializeField]
    private int _currentPos = 0;
    [SerializeField]
    private List<SwypeLayer> _swypeLayers;

    [SerializeField]
    private float _swypeDeltaX = 0.15f;
    [SerializeField]
    private float _swypeTime = 0.5f;
    [SerializeField]
    private LeanTweenType _swypeEaseType = LeanTweenType.easeOutBack;

    [SerializeField]
    private float _startTweenTime = 3f;

    [SerializeField]
    private int _ridePos = -1;
    [SerializeField]
    private float _goToRideTime = 2f;
    [SerializeField]
    private LeanTweenType _goToRideTweenType = LeanTweenType.linear;

    /// <summary>
    /// Holds the latest touch's world x during swipes; Init also uses it briefly for the intro's
    /// start position.
    /// </summary>
    private float _currentX;
    /// <summary>
    /// The last x sent to the layers. Every new tween starts from it, so a tween that replaces an
    /// earlier one continues from where that one stopped.
    /// </summary>
    private float _cachedPosX;

    /// <summary>
    /// Target scroll x for the current position; for example, position -1 gives -15.36.
    /// </summary>
    private float _posX {
        get
        {
            return _currentPos * DeltaScreen;
        }
    }

    private float _touchStartPos;

    /// <summary>
    /// Static, so other menu scripts can pause or resume swiping.
    /// </summary>
    public static bool IsSwypeActive = false;
    private bool _isSwypeStarted = false;

    /// <summary>
    /// Static flag read by the play button. It is false from the moment a swipe starts until the
    /// next touch begins, so a drag does not also load a level.
    /// </summary>
    public static bool IsLoadToLevelAvalibal = true;

    /// <summary>
    /// Indexed by the absolute value of _currentPos in ChangeScoreView, so the entries must cover
    /// every reachable position.
    /// </summary>
    [SerializeField]
    private List<LevelsDictionary.Level> _levelsAtCurrenPos;

    [SerializeField]
    private Animator _GUIAnimator;

    #endregion

    void Awake()
    {
        _instance = this;
    }

	#region Public methods
	
	public void Init(bool isFirstStart) {
		// Swiping stays off until the intro tween completes or the saved position has been
		// applied.
		IsSwypeActive = false;
        if (isFirstStart)
        {
			_currentX = _rigthBorder;
			// Intro scroll from the right border to x 0 over _startTweenTime; with the border at
			// 6, it starts at 92.16.
			LeanTween.value(gameObject, SetSwypeTransformX, _currentX * DeltaScreen, 0f, _startTweenTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
				ChangeScoreView();
				SetRideButtonState();
				IsSwypeActive = true;
			});
        }
        else
        {
			// Defaults to position 0 when nothing has been saved.
			_currentPos = PlayerPrefs.GetInt (PosPrefsName, 0);
			SetSwypeTransformX (_currentPos * DeltaScreen);
			ChangeScoreView();
			SetRideButtonState();
			IsSwypeActive = true;
        }
    }

    void Update()
    {
        if (IsSwypeActive)
        {
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                // Only the touch with finger id 0 drives swiping; other fingers are ignored.
                if (touch.fingerId == 0)
                {
                    _currentX = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
                    switch (Input.GetTouch(0).phase)
                    {
                        //Нажатие пальца
                        case TouchPhase.Began:
                            {
                                // A new touch resets swipe detection, allows level loading again
                                // and records its start x, then skips the drag check for this
                                // frame.
                                _isSwypeStarted = false;
                                IsLoadToLevelAvalibal = true;
                                _touchStartPos = _currentX;
                                return;
                            }
                    }

                    //движение пальца
                    var xMoveDelta = _touchStartPos - _currentX;

                    // Allows one swipe per touch: once the threshold is passed, _isSwypeStarted
                    // blocks further moves until a new touch begins. Dragging left gives a
                    // positive delta and therefore an offset of -1.
                    if (!_isSwypeStarted && Mathf.Abs(xMoveDelta) > _swypeDeltaX)
                    {
                        _isSwypeStarted = true;
                        IsLoadToLevelAvalibal = false;
						// Cancels any tween still running on this object before starting the new
						// one.
						LeanTween.cancel(gameObject);
						SwypeObjectGoToNewPos(-1 * (int)Mathf.Sign(xMoveDelta));
                    }

                }
            }
        }
    }

    public void GoToRide()
    {
        _currentPos = _ridePos;
        // Hides the free-ride button immediately rather than waiting for the tween to finish.
        _GUIAnimator.SetBool(FreeRideButtonAnimatorStateName, false);

        LeanTween.cancel(gameObject);
        // Tweens from the last applied x to the ride position and publishes the level when the
        // tween completes.
        LeanTween.value(gameObject, SetSwypeTransformX, _cachedPosX, _posX, _goToRideTime).setEase(_goToRideTweenType).setOnComplete(ChangeScoreView);
    }
	
	#endregion

    #region Private methods

    private void SwypeObjectGoToNewPos(int offset)
    {
        _currentPos = Mathf.Clamp(_currentPos + offset, _rigthBorder, _leftBorder);
        // The button state is updated from the new position at once, before the tween runs.
        SetRideButtonState();

		LeanTween.value(gameObject, SetSwypeTransformX, _cachedPosX, _posX, _swypeTime).setEase(_swypeEaseType).setOnComplete(ChangeScoreView);
    }

    /// <summary>
    /// The free-ride button is shown at every position except the ride position.
    /// </summary>
    private void SetRideButtonState()
    {
        _GUIAnimator.SetBool(FreeRideButtonAnimatorStateName, _currentPos != _ridePos);
    }

    private void SetSwypeTransformX(float x)
    {
        // Cached so the next tween can start from wherever this one stopped.
        _cachedPosX = x;
        foreach (var layer in _swypeLayers)
        {
            // Only x changes; each layer keeps its own y and z.
            layer.SwypeTransform.position = new Vector3(
                x * layer.SwypeKoef,
                layer.SwypeTransform.position.y,
                layer.SwypeTransform.position.z);
        }
    }

    private void OnTweenEnd()
    {
    }

    #endregion

    private void ChangeScoreView()
    {
        // Uses the absolute position as the list index; for example, position -1 reads entry 1.
        MenuChooseLeaderboardController.ChoosenChallenge = _levelsAtCurrenPos[Mathf.Abs(_currentPos)];
    }

    /// <summary>
    /// Requires an instance to have run Awake. It stores the position that Init restores on a
    /// later, non-first start.
    /// </summary>
    public static void SavePos()
    {
        PlayerPrefs.SetInt(PosPrefsName, _instance._currentPos);
    }
}
