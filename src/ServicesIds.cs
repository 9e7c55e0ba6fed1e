using UnityEngine;

/// <summary>
/// Holds service ids and keys that are shared as static and constant members.
/// </summary>
public class ServicesIds : MonoBehaviour
{
	public const string HeyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";
	public const string HeyzapAPIKey = "YOUR_HEYZAP_API_KEY";

  public static string MarketAppId
	{
		get
		{
			return "YOUR_MARKET_APP_ID";
		}
	}

	public static int CytaVanSDK_ServiceId
	{
		get
		{
			// Passed to Configure as a string.
			return 323; // service Id from the SDK dashboard for your product
		}
	}

	public static string CytaVanSDK_APIKey
	{
		get
		{
			return "YOUR_SDK_API_KEY"; // api-key Id from the SDK dashboard for your product
		}
	}
}
