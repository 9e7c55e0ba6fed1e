/*
 * Animated popup window. Show records a return point and tweens the popup in by moving or scaling
 * it. Hide tweens it back out and, when that tween completes, raises popupClosed and destroys the
 * object. TurnInBlack separately fades an optional black sprite in or out. Subclasses override
 * PopupShow or PopupHide to change the animation. The tweens here are timed with
 * setUseEstimatedTime(true), so they do not follow Time.timeScale.
 */
using System;
using UnityEngine;

public class BasePopup : MonoBehaviour {
    protected enum ShowType {
        move,
        scale
    }

    public event Action popupClosed;

    [SerializeField]
    protected ShowType _showType;
    [SerializeField]
    protected Vector2 _showPos;
    [SerializeField]
    protected Vector2 _showScale;
    [SerializeField]
    protected LeanTweenType _showTweenType;
    [SerializeField]
    protected LeanTweenType _hideTweenType;
    [SerializeField]
    protected float _showHideTime = 1f;

    [SerializeField]
    private SpriteRenderer _blackSprite;
    protected Vector2 _endPos;

    private const float _blackoutShowTime = 0.5f;
    private const float _blackoutHideTime = 0.5f;
    private const float _blackoutAlphaShow = 0.7f;
    private const float _blackoutAlphaHide = 0f;

    private static Color stdColor = new Color(0,0,0,0);

    #region Public API
        public void Show() {            
            // The hide target is the popup's position at Show, reflected through the origin: a
            // popup shown at (3, -2) leaves toward (-3, 2). For the move type, Show must run
            // before Hide, or _endPos is still (0, 0).
            _endPos = new Vector3(-transform.position.x, -transform.position.y);            
            PopupShow();
        }

        public void Hide() {
            PopupHide();
        }

        public void TurnInBlack(bool isTurn) {
            // With no black sprite assigned, the fade is skipped.
            if(_blackSprite == null) {
                return;
            }

            if(isTurn) {
                LeanTween.value(_blackSprite.gameObject, _blackoutAlphaHide, _blackoutAlphaShow, _blackoutShowTime).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnUpdate(ColorTween);
            } else {
                LeanTween.value(_blackSprite.gameObject, _blackoutAlphaShow, _blackoutAlphaHide, _blackoutHideTime).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnUpdate(ColorTween);
            }
        }

        private void ColorTween(float alphaValue) {
            // Only alpha changes and RGB stays at stdColor's zeros, so the overlay is always pure
            // black.
            _blackSprite.color = new Color( stdColor.r, stdColor.g, stdColor.b, alphaValue );
        }
    #endregion
    protected virtual void PopupShow() {
        switch(_showType) {
            case ShowType.move:
                LeanTween.move(gameObject, _showPos, _showHideTime).setEase(_showTweenType).setUseEstimatedTime(true);
                break;
            case ShowType.scale:
                LeanTween.scale(gameObject, _showScale, _showHideTime).setEase(_showTweenType).setUseEstimatedTime(true);
                break;
            default:
                break;
        }
    }

    protected virtual void PopupHide() {
        switch(_showType) {
            case ShowType.move:
                // This completion callback is the only thing that destroys the popup. If _showType
                // matches neither case, no tween starts and popupClosed is never raised.
                LeanTween.move(gameObject, _endPos, _showHideTime).setEase(_hideTweenType).setOnComplete(OnHiden).setUseEstimatedTime(true);
                break;
            case ShowType.scale:
                LeanTween.scale(gameObject, Vector2.zero, _showHideTime).setEase(_hideTweenType).setOnComplete(OnHiden).setUseEstimatedTime(true);
                break;
            default:
                break;
        }
    }
    
    private void OnHiden() {
        if(popupClosed != null) {
            popupClosed();
        }
        Destroy(gameObject);
    }
}
