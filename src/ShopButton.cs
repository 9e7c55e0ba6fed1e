/*
 * Shop button that offers a rewarded ad. A click checks the connection, and on success shows a
 * filler object and the ad if one is available, or a message if not. The filler is destroyed when
 * the full-screen ad closes.
 */
using UnityEngine;

/// <summary>
/// Класс отвечает за обработку события нажатия кнопки "открыть магазин"
/// </summary>
public class ShopButton : AbstractButton
{
	[SerializeField]
    GameObject _adFillerPrefab;

    GameObject _adCreated;
    bool _isClicked;

	protected override void ButtonAction()
    {
        // _isClicked blocks further clicks while the connection check is pending. Both the failure
        // callback and InternetSuccessed clear it.
        if (!_isClicked)
        {
            _isClicked = true;
            InternetConnection.CheckConnection(
                InternetSuccessed,
                () => { _isClicked = false; },
                InternetConnection.ConnectionLostMessage.noInternet);
        }
    }

    void InternetSuccessed()
    {

        if (AdvertismentController.IsRewardAdAvailable())
        {
            Debug.Log("ad available");
            _adCreated = Instantiate(_adFillerPrefab);
            AdvertismentController.ShowRewardAd("minichups");
        }
        else
        {
            InternetConnection.ShowLostInternetMessage(InternetConnection.ConnectionLostMessage.none);
            Debug.Log("ad FAIL");
        }

        _isClicked = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AdvertismentController.onFullScreenAdClosed += OnCloseHandler;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        AdvertismentController.onFullScreenAdClosed -= OnCloseHandler;
    }

    void OnCloseHandler()
    {
        // If no filler was created, the close event is ignored.
        if (_adCreated != null)
        {
            Destroy(_adCreated);
        }

    }
}
