// Stand-in for Android Native's Google Play billing: the game's SKUs; a purchase answers unpaid unless StandInNextPurchasePaid().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public enum AN_InAppType
{
	Consumable = 0
}

public class GoogleProductTemplate
{
	public string SKU { get; set; }

	public AN_InAppType ProductType { get; set; }

	/// <summary>The price as Google Play lists it, e.g. "0.99" (set when products are retrieved).</summary>
	public string Price { get; internal set; }

	/// <summary>e.g. "USD" (set when products are retrieved).</summary>
	public string PriceCurrencyCode { get; internal set; }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public const int RESPONSE_OK = 0;
	public const int RESPONSE_USER_CANCELED = 1;
	public const int RESPONSE_BILLING_UNAVAILABLE = 3;
	public const int RESPONSE_ITEM_UNAVAILABLE = 4;
	public const int RESPONSE_ITEM_ALREADY_OWNED = 7;
	public const int RESPONSE_ITEM_NOT_OWNED = 8;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public int response { get; private set; }

	public string message { get; private set; }

	/// <summary>The purchase a purchase or consume result is about (null for other results).</summary>
	public GooglePurchaseTemplate purchase { get; private set; }

	public bool isSuccess
	{
		get { return response == RESPONSE_OK; }
	}

	public bool isFailure
	{
		get { return !isSuccess; }
	}
}

public class AndroidInventory
{
	private readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();
	private readonly List<GooglePurchaseTemplate> _purchases = new List<GooglePurchaseTemplate>();

	/// <summary>The products retrieved from the store, with their prices.</summary>
	public List<GoogleProductTemplate> Products
	{
		get { return _products; }
	}

	/// <summary>The purchases owned (bought and not consumed).</summary>
	public List<GooglePurchaseTemplate> Purchases
	{
		get { return _purchases; }
	}

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return _products.FirstOrDefault(p => p.SKU == SKU);
	}

	public bool IsProductPurchased(string SKU)
	{
		return _purchases.Any(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public const string CurrencyCode = "USD";

	// Google Play's side: purchases the user owns, which outlive the game's objects.
	private static readonly List<GooglePurchaseTemplate> _owned = new List<GooglePurchaseTemplate>();
	private static bool _nextPurchasePaid;

	private readonly List<GoogleProductTemplate> _skuList = new List<GoogleProductTemplate>();
	private readonly AndroidInventory _inventory = new AndroidInventory();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	static AndroidInAppPurchaseManager()
	{
		Host.Resetting += () =>
		{
			_owned.Clear();
			_nextPurchasePaid = false;
			ActionBillingSetupFinished = null;
			ActionRetrieveProducsFinished = null;
			ActionProductPurchased = null;
			ActionProductConsumed = null;
		};
	}

	public AndroidInventory Inventory
	{
		get { return _inventory; }
	}

	public bool IsConnected { get; private set; }

	public bool IsConnectingToServiceInProcess { get; private set; }

	public bool IsProductRetrievingInProcess { get; private set; }

	/// <summary>Stand-in extra: the user pays for the next purchase (once); otherwise it answers unpaid.</summary>
	public static void StandInNextPurchasePaid()
	{
		_nextPurchasePaid = true;
	}

	/// <summary>Stand-in extra: the SKUs the user owns on Google Play (bought, not consumed).</summary>
	public static IEnumerable<string> StandInOwnedSkus
	{
		get { return _owned.Select(p => p.SKU).ToList(); }
	}

	public void AddProduct(GoogleProductTemplate template)
	{
		int index = _skuList.FindIndex(p => p.SKU == template.SKU);
		if (index >= 0)
		{
			_skuList[index] = template;
		}
		else
		{
			_skuList.Add(template);
		}
	}

	/// <summary>
	/// This stub ignores the key, and the connection always succeeds after a delay. Google Play's
	/// real billing setup can fail.
	/// </summary>
	public void LoadStore(string base64EncodedPublicKey)
	{
		Host.Record("AndroidNative billing LoadStore");
		IsConnectingToServiceInProcess = true;
		Host.RunLater(() =>
		{
			IsConnectingToServiceInProcess = false;
			IsConnected = true;
			Host.Record("AndroidNative billing connected");
			Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.RESPONSE_OK, "Setup successful."));
		});
	}

	public void RetrieveProducDetails()
	{
		Host.Record("AndroidNative billing RetrieveProducDetails");
		IsProductRetrievingInProcess = true;
		Host.RunLater(() =>
		{
			IsProductRetrievingInProcess = false;
			if (!IsConnected)
			{
				Raise(ActionRetrieveProducsFinished, NotConnected(null));
				return;
			}
			if (StandInNetwork.Offline)
			{
				Raise(ActionRetrieveProducsFinished, new BillingResult(-1001, StandInNetwork.OfflineError));
				return;
			}
			_inventory.Products.Clear();
			for (int i = 0; i < _skuList.Count; i++)
			{
				// This stub makes up prices from each product's place in the list, so the third
				// SKU costs "2.99", and every currency is USD. Google Play returns the prices set
				// for each product.
				_inventory.Products.Add(new GoogleProductTemplate
				{
					SKU = _skuList[i].SKU,
					ProductType = _skuList[i].ProductType,
					Price = (i + 0.99).ToString("0.00", CultureInfo.InvariantCulture),
					PriceCurrencyCode = CurrencyCode
				});
			}
			RefreshPurchases();
			Host.Record("AndroidNative billing products: " + string.Join(", ", _inventory.Products.Select(p => p.SKU + " " + p.Price + " " + p.PriceCurrencyCode)));
			Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.RESPONSE_OK, "Inventory refresh successful."));
		});
	}

	/// <summary>
	/// This stub shows no purchase screen. A purchase is paid only if StandInNextPurchasePaid was
	/// called first; otherwise it answers USER_CANCELED. The real manager opens Google Play's
	/// purchase flow.
	/// </summary>
	public void Purchase(string SKU)
	{
		Host.Record("AndroidNative billing Purchase " + SKU);
		bool paid = _nextPurchasePaid;
		_nextPurchasePaid = false;
		Host.RunLater(() =>
		{
			var purchase = new GooglePurchaseTemplate { SKU = SKU };
			BillingResult result;
			if (!IsConnected)
			{
				result = NotConnected(purchase);
			}
			else if (_skuList.All(p => p.SKU != SKU))
			{
				result = new BillingResult(BillingResult.RESPONSE_ITEM_UNAVAILABLE, "Item unavailable.", purchase);
			}
			else if (_owned.Any(p => p.SKU == SKU))
			{
				result = new BillingResult(BillingResult.RESPONSE_ITEM_ALREADY_OWNED, "Item already owned.", purchase);
			}
			else if (!paid)
			{
				result = new BillingResult(BillingResult.RESPONSE_USER_CANCELED, "Payment not completed.", purchase);
			}
			else
			{
				_owned.Add(purchase);
				RefreshPurchases();
				result = new BillingResult(BillingResult.RESPONSE_OK, "Success.", purchase);
			}
			Host.Record("AndroidNative billing purchase " + SKU + (result.isSuccess ? " paid" : " failed: " + result.message));
			Raise(ActionProductPurchased, result);
		});
	}

	public void Consume(string SKU)
	{
		Host.Record("AndroidNative billing Consume " + SKU);
		Host.RunLater(() =>
		{
			GooglePurchaseTemplate owned = _owned.FirstOrDefault(p => p.SKU == SKU);
			BillingResult result;
			if (!IsConnected)
			{
				result = NotConnected(owned ?? new GooglePurchaseTemplate { SKU = SKU });
			}
			else if (owned == null)
			{
				result = new BillingResult(BillingResult.RESPONSE_ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate { SKU = SKU });
			}
			else
			{
				_owned.Remove(owned);
				RefreshPurchases();
				result = new BillingResult(BillingResult.RESPONSE_OK, "Successful consume of sku " + SKU, owned);
			}
			Host.Record("AndroidNative billing consume " + SKU + (result.isSuccess ? " done" : " failed: " + result.message));
			Raise(ActionProductConsumed, result);
		});
	}

	private void RefreshPurchases()
	{
		_inventory.Purchases.Clear();
		_inventory.Purchases.AddRange(_owned);
	}

	private static BillingResult NotConnected(GooglePurchaseTemplate purchase)
	{
		return new BillingResult(BillingResult.RESPONSE_BILLING_UNAVAILABLE, "Billing service is not connected.", purchase);
	}

	private static void Raise(Action<BillingResult> action, BillingResult result)
	{
		if (action != null)
		{
			action(result);
		}
	}
}
