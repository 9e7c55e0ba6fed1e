using UnityEngine;

/// <summary>
/// Level select, popups and localization. PopupManager is not placed: it makes itself (with its
/// blackout and input block) on the first ShowPopup and keeps itself; one placed in a scene would
/// lack both.
/// </summary>
public static partial class Managers
{
    static partial void AddCore()
    {
        // Kept across loads: it applies the device language again after each one.
        if (LocalizationLanguageChanger.instance == null)
        {
            var go = Kit.Obj("LocalizationLanguageChanger");
            Object.DontDestroyOnLoad(go);
            Kit.Add<LocalizationLanguageChanger>(go, "{\"_localeID\":\"en\"}");
        }
    }
}
