/*
 * Turns completed purchases into in-game currency. One instance survives scene loads, and later
 * copies destroy themselves in Awake. While enabled, it listens to StoreManager.OnAddItem and adds
 * the amount shown in the item's name to GlobalValues. Torvoto items raise MiniChups and coin
 * items raise CoinCounter.
 */
using UnityEngine;
using IAPStore.Data;

namespace IAPStore.Game
{
    public class GameStore : MonoBehaviour
    {
        private static GameStore instance;
        private void Awake()
        {
            if (instance != null)
            {
                // The singleton check compares against a static field, so the first GameStore to
                // wake stays and later copies are removed.
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnEnable()
        {
            StoreManager.OnAddItem += HandleOnAddItem;
        }

        private void OnDisable()
        {
            StoreManager.OnAddItem -= HandleOnAddItem;
        }

        private void HandleOnAddItem(StoreData.StoreItem obj)
        {
            // For example, Coins2500 adds 2500 to CoinCounter. Any value outside these cases adds
            // nothing.
            switch (obj)
            {
                case StoreData.StoreItem.Torvoto10:
                    GlobalValues.MiniChups += 10;
                    break;
                case StoreData.StoreItem.Torvoto25:
                    GlobalValues.MiniChups += 25;
                    break;
                case StoreData.StoreItem.Torvoto50:
                    GlobalValues.MiniChups += 50;
                    break;

                case StoreData.StoreItem.Coins1000:
                    GlobalValues.CoinCounter += 1000;
                    break;
                case StoreData.StoreItem.Coins2500:
                    GlobalValues.CoinCounter += 2500;
                    break;
                case StoreData.StoreItem.Coins5000:
                    GlobalValues.CoinCounter += 5000;
                    break;
            }
        }
    }
}
