/*
 * Static shop helpers. WatchVideo requests the same rewarded ad as ShopButton. SuccessBuy adds the
 * count of _requestedItem to GlobalValues.MiniChups or GlobalValues.CoinCounter, depending on its
 * type, then raises OnSuccessBuy with that item.
 */
using UnityEngine;
using System;

public class ShopManager
{
    static ShopItem _requestedItem;
    public static event Action<ShopItem> OnSuccessBuy;
    public static void WatchVideo()
    {
        AdvertismentController.ShowRewardAd("minichups");
    }

    public static void Buy(ShopitemType requestedItem, int requestedCount)
    {
    }

    static void SuccessBuy()
    {
        // With no requested item, nothing is credited and the event is not raised.
        if (_requestedItem != null)
        {
            switch (_requestedItem.Item)
            {

                case ShopitemType.MiniTorvoto:
                    GlobalValues.MiniChups += _requestedItem.Count;
                    break;
                case ShopitemType.Coins:
                    GlobalValues.CoinCounter += _requestedItem.Count;
                    break;
            }

            if (OnSuccessBuy != null)
            {
                OnSuccessBuy(_requestedItem);
            }
        }
    }

    static void FailBuy()
    {
    }


}
