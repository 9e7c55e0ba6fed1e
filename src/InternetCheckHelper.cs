/*
 * Static helpers for a connection check and a native alert. CheckConnection runs onSuccess, or it
 * runs onFail and then shows the alert chosen by messageType. Reachability is consulted only on
 * Android, and every other platform counts as connected. Alert text comes from the localization
 * manager, except in the restore case, whose body text is fixed. NativeWindowLabels carries the
 * title, body and button labels that AndroidMessage.Create receives.
 */
using UnityEngine;

public class InternetConnection : MonoBehaviour
{
    /// <summary>
    /// Selects the alert body text; none shows no alert at all.
    /// </summary>
    public enum ConnectionLostMessage
    {
        buy = 0,
        restore = 1,
        transition = 2,
        noAd = 3,
        noInternet = 4,
        none = 5
    }

    private const string CheckInternetURL = @"http://google.com";


    private static bool _isInternetExists
    {
        get
        {
            // On Android, NotReachable is the only value that reports no connection; any other
            // reachability counts as connected.
            if (Application.platform == RuntimePlatform.Android)
            {
                var reachability = Application.internetReachability;
                if (reachability == NetworkReachability.NotReachable)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public static void CheckConnection(System.Action onSuccess, System.Action onFail, ConnectionLostMessage messageType)
    {
        if (_isInternetExists)
        {
            // Either callback may be null and is then skipped.
            if (onSuccess != null)
                onSuccess();
        }
        else
        {
            // onFail runs before the alert is built.
            if (onFail != null)
                onFail();
            ShowLostInternetMessage(messageType);
        }
    }


    public static void ShowLostInternetMessage(ConnectionLostMessage messageType)
    {
        // none returns before any localization lookup.
        if (messageType == ConnectionLostMessage.none)
            return;

        NativeWindowLabels message = null;
        switch (messageType)
        {
            case ConnectionLostMessage.buy:
                // Each case pairs the shared alert title key with its own body key; the single OK
                // label becomes the button.
                message = new NativeWindowLabels(LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Alert"), LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Buy"), new string[] { "OK" });
                break;
            case ConnectionLostMessage.restore:
                // The body here is a fixed Russian string rather than a localized key.
                message = new NativeWindowLabels(LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Alert"), "Вы находитесь в оффлайн режиме. Для восстановления покупок необходимо соединение с сетью Интернет.", new string[] { "OK" });
                break;
            case ConnectionLostMessage.transition:
                message = new NativeWindowLabels(LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Alert"), LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Transition"), new string[] { "OK" });
                break;
            case ConnectionLostMessage.noAd:
                message = new NativeWindowLabels(LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Alert"), LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.NoAd"), new string[] { "OK" });
                break;
            case ConnectionLostMessage.noInternet:
                message = new NativeWindowLabels(LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.Alert"), LocalizationLanguageChanger.instance._manager.GetTextValue("InternetConnection.NoInternet"), new string[] { "OK" });
                break;
        }
        // Only the first button label is passed on.
        AndroidMessage.Create(message.Title, message.ContentText, message.Buttons[0]);

    }
}

/// <summary>
/// Holds the title, body and button labels for one native alert.
/// </summary>
public class NativeWindowLabels : MonoBehaviour
{
    public string Title;
    public string ContentText;
    public string[] Buttons;

    public NativeWindowLabels(string title, string contentText, string[] buttons)
    {
        Title = title;
        ContentText = contentText;
        Buttons = buttons;
    }
}
