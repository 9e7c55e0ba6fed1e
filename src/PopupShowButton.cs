/*
 * Opens the popup type chosen in the inspector, with no close callback.
 */
using UnityEngine;

public class PopupShowButton : AbstractButton
{
    [SerializeField]
    private PopupType _popupType;

    protected override void ButtonAction()
    {
        PopupManager.ShowPopup(_popupType);
    }
}
