/*
 * Static catalog linking each StoreItem to its store product ID. Other code uses it in both
 * directions: GetProduct turns an item into a SKU for purchases and PlayerPrefs keys, and GetItem
 * turns a purchased SKU back into an item. GetProductList supplies the SKUs registered with
 * billing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace IAPStore.Data
{
    public class StoreData
    {
        /// <summary>
        /// Member order matches the order of the product ID arrays below, and _productBind pairs
        /// them by index.
        /// </summary>
        public enum StoreItem
        {
            Torvoto10,
            Torvoto25,
            Torvoto50,
            Coins1000,
            Coins2500,
            Coins5000
        }

        #region private

        private	static string[]	_ios_productList = new string[]
		{
			"com.cytavan.zalvitix.10chupa",
			"com.cytavan.zalvitix.25chupa",
			"com.cytavan.zalvitix.50chupa",
			"com.cytavan.zalvitix.1000coins",
			"com.cytavan.zalvitix.2500coins",
			"com.cytavan.zalvitix.5000coins",
		};
		
		/// <summary>
		/// This array holds the same IDs in the same order as _ios_productList, so the item
		/// bindings built from that list match the SKUs registered from this one.
		/// </summary>
		private	static string[]	_android_productList = new string[]
		{
			"com.cytavan.zalvitix.10chupa",
			"com.cytavan.zalvitix.25chupa",
			"com.cytavan.zalvitix.50chupa",
			"com.cytavan.zalvitix.1000coins",
			"com.cytavan.zalvitix.2500coins",
			"com.cytavan.zalvitix.5000coins",
		};

        private static Dictionary<StoreItem, string> _productBind = new Dictionary<StoreItem, string> 
        { 
            { StoreItem.Torvoto10, _ios_productList[0]},
            { StoreItem.Torvoto25, _ios_productList[1]},
            { StoreItem.Torvoto50, _ios_productList[2]},
            { StoreItem.Coins1000, _ios_productList[3]},
            { StoreItem.Coins2500, _ios_productList[4]},
            { StoreItem.Coins5000, _ios_productList[5]},
        };
        #endregion

		public static string[] GetProductList()
		{
			return _android_productList;
		}

        /// <summary>
        /// When TryGetValue misses, it sets product to null, so an unbound value returns null.
        /// Every defined enum member is bound.
        /// </summary>
        public static string GetProduct(StoreItem item)
        {
            string product = string.Empty;
            if (_productBind.TryGetValue(item, out product))
            {
                return product;
            }

            return product;
        }

        /// <summary>
        /// An unknown ID matches no entry, so FirstOrDefault returns a default pair whose Key is
        /// Torvoto10, the enum's zero value.
        /// </summary>
        public static StoreItem GetItem(string productId)
        {
			return _productBind.FirstOrDefault( a => a.Value == productId).Key;
        }

        public static string GetStoreName()
        {
            return "Google Play";
        }
    }
}
