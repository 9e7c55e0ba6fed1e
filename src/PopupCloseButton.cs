using UnityEngine;

/// <summary>
/// Класс отвечает за обработку события нажатия кнопки "закрыть"
/// </summary>
public class PopupCloseButton : AbstractButton
{
    /// <summary>
    /// Closing is handed to PopupManager. This button holds no reference to the popup.
    /// </summary>
    protected override void ButtonAction()
    {
        PopupManager.ClosePopup();
    }
}
