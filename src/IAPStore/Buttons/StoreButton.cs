/*
 * Store button for one StoreItem. On start it shows the item's price as cached in PlayerPrefs by
 * StoreManager.CacheValues. If no price is cached, it shows a localized placeholder for the item's
 * group. A press checks the internet connection. On success it asks StoreManager to buy the item
 * and logs a tap event, and both connection callbacks reset _isClicked.
 */
using System.Collections.Generic;
using IAPStore.Data;
using SmartLocalization;
using UnityEngine;
using IAPStore;

namespace IAPStore.Buttons
{
    public class StoreButton : AbstractButton
    {
        #region Non-Public members

        [SerializeField]
        private StoreData.StoreItem _currentItem = StoreData.StoreItem.Torvoto10;
        [SerializeField]
        private tk2dTextMesh _valueText = null;
		private bool _isClicked = false;

        #endregion

        #region lifecycle
        void Start()
        {
            // The PlayerPrefs key is the item's SKU, matching the key StoreManager.CacheValues
            // writes. A missing key yields an empty string.
            string itemPrice = PlayerPrefs.GetString(StoreData.GetProduct(_currentItem));
            if (!string.IsNullOrEmpty(itemPrice))
            {
                _valueText.text = itemPrice;
            }
            else
            {
                // The three Torvoto items share one placeholder and the three coin items share
                // another.
                switch (_currentItem)
                {
                    case StoreData.StoreItem.Torvoto10:
                    case StoreData.StoreItem.Torvoto25:
                    case StoreData.StoreItem.Torvoto50:
                        _valueText.text = LanguageManager.Instance.GetTextValue("StoreScreen.Mini_torvoto_cache");
                        break;
                    case StoreData.StoreItem.Coins1000:
                    case StoreData.StoreItem.Coins2500:
                    case StoreData.StoreItem.Coins5000:
                        _valueText.text = LanguageManager.Instance.GetTextValue("StoreScreen.Coins_cache");
                        break;
                }
            }
        }
        #endregion

        #region Override

        protected override void ButtonAction()
        {
			// The purchase flow is entered only while _isClicked is false.
			if (!_isClicked)
			{
				  InternetConnection.CheckConnection(InternetAvailable, InternetConnectionFailed, InternetConnection.ConnectionLostMessage.buy);
				 Debug.Log("Store button clicked");
			}	
        }
        
        /// <summary>
        /// StoreManager.BuyItem does nothing while the store is not loaded, but the tap event is
        /// still logged here.
        /// </summary>
        void InternetAvailable()
        {
            StoreManager.instance.BuyItem(_currentItem);
			FlurryGameManager.instance.PushEvent(FlurryGameManager.FlurryEvent.InApp.ToString(), new Dictionary<string, string>() { {StoreData.GetProduct(_currentItem), FlurryGameManager.FlurryEvent.TapBuy.ToString()} });
            _isClicked = false;
        }

        void InternetConnectionFailed()
        {
            _isClicked = false;
        }
        #endregion
    }
}
