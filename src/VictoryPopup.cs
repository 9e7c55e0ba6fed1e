/*
 * Victory popup whose show tween, unlike BasePopup's, leaves setUseEstimatedTime off and so
 * follows normal game time. Hiding is inherited unchanged.
 */
using UnityEngine;

public class VictoryPopup : BasePopup
{
    protected override void PopupShow()
    {
        
        switch (_showType)
        {
            case ShowType.move:
                LeanTween.move(gameObject, _showPos, _showHideTime).setEase(_showTweenType);
                break;
            case ShowType.scale:
                LeanTween.scale(gameObject, _showScale, _showHideTime).setEase(_showTweenType);
                break;
            default:
                break;
        }
    }

}
