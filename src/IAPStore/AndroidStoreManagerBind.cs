/*
 * Connects to Google Play billing through the AndroidInAppPurchaseManager singleton and passes its
 * results on through static events. Awake registers every product and starts the connection. A
 * one-shot setup handler then requests product details. A one-shot retrieval handler reports each
 * product's price, marks the store loaded and consumes products that are already owned. BuyProduct
 * starts a purchase only once the store is loaded; otherwise it reloads the store. Purchase
 * results come back through PurchaseSuccessful, which raises OnSuccessPurchase with the SKU or
 * OnFailedPurchase; StoreManager listens to these events and to OnItemLoaded.
 */
using UnityEngine;
using IAPStore.Data;
using System;


namespace IAPStore
{
    public class AndroidStoreManagerBind : MonoBehaviour
    {
        private const string KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        /// <summary>
        /// Set to true only after products are retrieved. StoreManager.BuyItem and BuyProduct both
        /// check it before buying.
        /// </summary>
        public static bool IsStoreLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Raised with the purchased SKU after a successful purchase, once the consume call has
        /// been made.
        /// </summary>
        public static event Action<string> OnSuccessPurchase;
        /// <summary>
        /// Raised once per retrieved product with text in the form "SKU;price;currencyCode".
        /// </summary>
        public static event Action<string> OnItemLoaded;
        public static event Action OnFailedPurchase;

        /// <summary>
        /// Holds the most recent purchase closure built by BuyProduct. OnRetrieveProductsFinised
        /// runs it and then clears it after a store load.
        /// </summary>
        static StoreActionDelegate _storeAction;

        #region lifecycle

        void Awake()
        {
            // Loading starts before the setup handler is subscribed. This relies on the manager
            // reporting setup through the event after LoadStore returns.
            LoadStore();
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingSetupFinishedHandler;
        }

        void OnEnable()
        {
            AndroidInAppPurchaseManager.ActionProductPurchased += PurchaseSuccessful;
            AndroidInAppPurchaseManager.ActionProductConsumed += ProductConsumed;
        }

        void OnDisable()
        {
            AndroidInAppPurchaseManager.ActionProductPurchased -= PurchaseSuccessful;
            AndroidInAppPurchaseManager.ActionProductConsumed -= ProductConsumed;
        }
        #endregion

        /// <summary>
        /// Adds a Consumable product for each SKU in StoreData.GetProductList, then connects using
        /// KEY. It is called again from BuyProduct, which adds the products again.
        /// </summary>
        static void LoadStore()
        {
			string[] productList = StoreData.GetProductList();
			
			foreach(string key in productList)
			{
				GoogleProductTemplate p = new GoogleProductTemplate();
            p.ProductType = AN_InAppType.Consumable;
            p.SKU = key;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(p);
			}
			

            SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore(KEY);
        }

        /// <summary>
        /// inApp billing biding
        /// </summary>
        /// <param name="result"></param>
        void OnBillingSetupFinishedHandler(BillingResult result)
        {
            // Unsubscribes at once, so the handler reacts only to the first setup result.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingSetupFinishedHandler;

            if (result.isSuccess)
            {
                Debug.Log("AndroidStore::Billing connected");
                // Product retrieval is requested only after a successful connection. When setup
                // fails, nothing marks the store loaded.
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            }
            else
            {
                Debug.Log("AndroidStore::Billing failed");
            }
        }

        /// <summary>
        /// if billing connected success start products retrieve proccess
        /// </summary>
        /// <param name="result"></param>
        void OnRetrieveProductsFinised(BillingResult result)
        {
            // One-shot like the setup handler. On failure, IsStoreLoaded stays false.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
            if (result.isFailure)
            {
                Debug.Log("AndroidStore::Failed retrieve products");
                return;
            }

            Debug.Log("AndroidStore::OnRetrieveProductsFinised successes");
            Debug.Log("AndroidStore::Products count = " + SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products.Count.ToString());
            foreach (var item in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products)
            {
                Debug.Log(item.SKU + " / " + item.Price);
                // For example, SKU "a", price "1.99" and currency "USD" produce "a;1.99;USD".
                // StoreManager.CacheValues splits this on ';'.
                string itemInfo = item.SKU + ";" + item.Price + ";" + item.PriceCurrencyCode;
                if (OnItemLoaded != null)
                {
                    OnItemLoaded(itemInfo);
                }
            }

            IsStoreLoaded = true;
            if (_storeAction != null)
            {
                _storeAction();
                _storeAction = null;
            }
            // Runs after IsStoreLoaded is set, so owned products are consumed every time a load
            // succeeds.
            RestorePurchases();
        }

        /// <summary>
        ///  buying item 
        /// </summary>
        /// <param name="item"></param>
        public static void BuyProduct(StoreData.StoreItem item, int count = 1)
        {
            // Maps the enum to its SKU before branching, so the closure captures the SKU string
            // rather than the item.
            string sku = StoreData.GetProduct(item);
            if (IsStoreLoaded)
            {
                _storeAction = () =>
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(sku);
                };
                _storeAction();
            }
            else
            {
                // This is true unless both connection and product retrieval are in progress, so a
                // reload is skipped only in that combined state.
                if (!SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsConnectingToServiceInProcess ||
                    !SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsProductRetrievingInProcess)
                {
                    LoadStore();
                }
            }
        }


        /// <summary>
        /// if buying success raise success event; else raise failed event
        /// </summary>
        /// <param name="result"></param>
        void PurchaseSuccessful(BillingResult result)
        {
            // The purchase is consumed before the success event is raised. Listeners receive only
            // the SKU, which StoreManager maps back to a StoreItem.
            if (result.isSuccess)
            {
                GoogleProductTemplate p = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(result.purchase.SKU);
                // LoadStore registers every product as Consumable, so this normally consumes each
                // bought SKU and lets it be bought again.
                if (p.ProductType == AN_InAppType.Consumable)
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(result.purchase.SKU);
                if (OnSuccessPurchase != null)
                {
                    OnSuccessPurchase(result.purchase.SKU);
                }
            }
            else
            {
                if (OnFailedPurchase != null)
                {
                    OnFailedPurchase();
                }
            }
        }

        void ProductConsumed(BillingResult result)
        {

        }

        /// <summary>
        /// Consumes every product the inventory reports as purchased. It raises no
        /// OnSuccessPurchase, so nothing is granted here.
        /// </summary>
        void RestorePurchases()
        {
            foreach (GoogleProductTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products)
            {
                if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p.SKU))
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p.SKU);
                }
            }
        }
    }
}
