/*
 * Persistent store facade used by the UI. Awake makes it the single instance and attaches
 * AndroidStoreManagerBind to the same GameObject, which starts loading the billing store. BuyItem
 * shows a connecting screen and starts the purchase. The bind's success or failure events then
 * remove that screen, and a success is re-raised as OnAddItem with the SKU mapped to a StoreItem.
 * Each product's price reported during loading is cached in PlayerPrefs for StoreButton to show.
 */
using System;
using IAPStore.Data;
using UnityEngine;

namespace IAPStore
{
    public class StoreManager : MonoBehaviour
    {
        public static StoreManager instance;

        #region Public Properties
        public bool IsConnecting { get; private set; }
        #endregion

        #region Non-Public members
        [SerializeField]
        private GameObject _connectPrefab;
        private GameObject _connectScreen;
        private bool _isShowed = false;
        #endregion

        #region Delegates

        public static event Action<StoreData.StoreItem> OnAddItem;

        #endregion

        #region lifecycle
        /// <summary>
        /// A duplicate is destroyed before it can attach a second billing bind.
        /// </summary>
        private void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.AddComponent<AndroidStoreManagerBind>();
        }

        private void OnEnable()
        {
            AndroidStoreManagerBind.OnSuccessPurchase += AddItem;
            AndroidStoreManagerBind.OnFailedPurchase += StoreFailed;
            AndroidStoreManagerBind.OnItemLoaded += CacheValues;
        }

        private void OnDisable()
        {
            AndroidStoreManagerBind.OnSuccessPurchase -= AddItem;
            AndroidStoreManagerBind.OnFailedPurchase -= StoreFailed;
            AndroidStoreManagerBind.OnItemLoaded -= CacheValues;
        }

        /// <summary>
        /// Uses the first field as the key and joins the rest with trailing spaces. For example,
        /// "sku;1.99;USD" stores "1.99 USD " under "sku". Input without ';' stores an empty string
        /// under the whole text.
        /// </summary>
        private void CacheValues(string rawData)
        {
            string[] data = rawData.Split(';');
            string price = string.Empty;
            for (int i = 1; i < data.Length; i++)
            {
                price += data[i];
                price += " ";
            }
            PlayerPrefs.SetString(data[0], price);
        }
        #endregion

        /// <summary>
        /// buying bind to store manager
        /// </summary>
        /// <param name="item"></param>
        public void BuyItem(StoreData.StoreItem item)
        {
            // When the store is not loaded, nothing happens: no screen is shown and no purchase is
            // made.
            if (AndroidStoreManagerBind.IsStoreLoaded)
            {
                CreateConnectScreen();
                AndroidStoreManagerBind.BuyProduct(item, 1);
            }
        }

        /// <summary>
        /// Sets IsConnecting and instantiates _connectPrefab while _isShowed is false.
        /// </summary>
        void CreateConnectScreen()
        {
            IsConnecting = true;
            if (!_isShowed)
            {
                _connectScreen = Instantiate(_connectPrefab) as GameObject;
            }
        }

        void DestroyConnectScreen()
        {
            IsConnecting = false;
            if (_connectScreen != null)
                Destroy(_connectScreen);
        }
        /// <summary>
        /// StoreData.GetItem maps an unknown SKU to Torvoto10, so OnAddItem always receives some
        /// item. The connect screen is removed whether or not anyone listens.
        /// </summary>
        void AddItem(string item)
        {
            if (OnAddItem != null)
            {
                OnAddItem(StoreData.GetItem(item));
            }
            DestroyConnectScreen();
        }

        void StoreFailed()
        {
            DestroyConnectScreen();
        }
    }
}
