/*
 * Upgrade pricing and persistence. Each product keeps its level in prefs under its own key, along
 * with prices keyed by target level. UpgradeStoreProductsList holds the three products by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeStoreProduct : MonoBehaviour
{
    string _prefsName;

    public Dictionary<int, int> UpgradeLevels = new Dictionary<int, int>();
    public int UpgradeLevel
    {
        // Read from prefs on every access, defaulting to 0 and clamped to 0–5. The setter stores
        // the raw value, so a stored 6 still reads as 5.
        get { return Mathf.Clamp(PrefsSerializator.Load(_prefsName, 0), 0, 5); }
        set { PrefsSerializator.Save(_prefsName, value); }          
    }

    public UpgradeStoreProduct(string prefsName, Dictionary<int, int> upgradeLevels)
    {
        _prefsName = prefsName;
        UpgradeLevels = upgradeLevels;
    }

    public int GetUpgradeLevelPrice() // try to get current upgrade cost for next level
    {
        int price;
        // Price of the next level: at level 2 it looks up key 3 and returns 500. At level 5 key 6
        // is absent and it returns -1, which UpgradeStoreButton shows as "max".
        if (UpgradeLevels.TryGetValue(UpgradeLevel + 1, out price)) return price;

        return -1;
    }
    
}

public class UpgradeStoreProductsList
{
    /// <summary>
    /// All three products share this one dictionary instance.
    /// </summary>
    private static Dictionary<int, int> _defaultPrices = new Dictionary<int, int>() { { 1, 100 }, { 2, 300 }, { 3, 500 }, { 4, 1000 }, { 5, 1500 } };
    public static Dictionary<UpgradeStoreProductName, UpgradeStoreProduct> Products = new Dictionary<UpgradeStoreProductName, UpgradeStoreProduct>() {
        { UpgradeStoreProductName.JumpUpgrade, new UpgradeStoreProduct("JumpUpgrade", _defaultPrices) },
         { UpgradeStoreProductName.RotatingUpgrade, new UpgradeStoreProduct("RotatingUpgrade", _defaultPrices) },
          { UpgradeStoreProductName.WrapUpgrade, new UpgradeStoreProduct("WrapUpgrade", _defaultPrices) }

    };

    public static UpgradeStoreProduct GetProduct(UpgradeStoreProductName productName)
    {
        UpgradeStoreProduct product;
        if (Products.TryGetValue(productName, out product)) return product;

        return null;
    }

}
