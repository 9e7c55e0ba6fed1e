/*
 * Plays the upgrade store and the in-app shop from level select. Open loads MenuChoose, waits,
 * taps a button and waits again. After each tap, the PlayerPrefs keys COINS, MINICHUPS and the
 * upgrade names show what was spent, bought and credited. Lit reports whether a level marker's
 * MeshRenderer is enabled, which is how the store shows the levels reached. A purchase pays when
 * AndroidInAppPurchaseManager.StandInNextPurchasePaid is called before the tap; the unpaid tap in
 * the shop test credits nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IAPStore;
using KHD;
using UnityEngine;
using Xunit;

/// <summary>The upgrade store and the in-app store, from level select as a player.</summary>
public class StoreTests : GameTest
{

    static bool Lit(string path)
    {
        // GameObject.Find returns null for a missing or inactive path, so this throws instead of
        // returning false.
        return GameObject.Find(path).GetComponent<MeshRenderer>().enabled;
    }

    void Open(string button)
    {
        Load("MenuChoose");
        Wait(1);
        Do("tap " + button);
        Wait(1);
    }

    [Fact]
    public void UpgradeWithEnoughCoinsSpendsRaisesLevelAndRefreshesRows()
    {
        PlayerPrefs.SetInt("COINS", 450);
        Open("OpenUpgradeStore");
        Assert.Contains("Jump/JumpButton/Price: text \"100\"", Screen());

        Do("tap JumpButton");
        Do("tap JumpButton");

        // Jump level 1 costs 100 and level 2 costs 300: 450 − 100 − 300 = 50, and the next price
        // shown is 500.
        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(2, PlayerPrefs.GetInt("JumpUpgrade"));
        Assert.Contains("Audio play SuccessBuy", Host.Events);
        Assert.True(Lit("Jump/L2"));
        Assert.False(Lit("Jump/L3"));
        string screen = Screen();
        Assert.Contains("Jump/JumpButton/Price: text \"500\"", screen);
        Assert.Contains("Coins: text \"50\"", screen);
        // Left with 50 coins, the Rotation button turns inactive, so every row refreshes whether
        // it can be bought after a purchase.
        Assert.Contains("Rotation/RotationButton: sprite UpgradeStoreButtonUnactive", screen);
    }

    [Fact]
    public void AnUpgradeStoreHiddenAndShownAgainStillBuysAndRefreshesItsRows()
    {
        PlayerPrefs.SetInt("COINS", 100);
        Open("OpenUpgradeStore");
        var store = GameObject.Find("UpgradeStore(Clone)");
        // Deactivating and reactivating runs the store's OnDisable and OnEnable. Buying must still
        // work and refresh the rows afterwards.
        store.SetActive(false);
        store.SetActive(true);
        Assert.Contains("Rotation/RotationButton: sprite UpgradeStoreButton, [tap]", Screen());

        Do("tap JumpButton");
        Assert.Equal(1, PlayerPrefs.GetInt("JumpUpgrade"));
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        // 100 coins buy Jump level 1 and leave 0, so Rotation becomes unaffordable.
        Assert.Contains("Rotation/RotationButton: sprite UpgradeStoreButtonUnactive", Screen());
    }

    [Fact]
    public void ARunAfterAnUpgradeUsesTheNewLevel()
    {
        PlayerPrefs.SetInt("COINS", 100);
        Open("OpenUpgradeStore");
        Do("tap JumpButton");
        Do("tap CloseButton");
        Wait(1);
        Do("tap PlayTrivor");
        Wait(5);

        var loader = ProtoGameParamsLoader.instance;
        // The expected force is the base JumpForce plus the level 1 upgrade parameter. It is
        // compared with the controller's private _jumpForce.
        float jump = loader.game.JumpForce + loader.upgradeMods.GetUpgradeParam(UpgradeStoreProductName.JumpUpgrade, 1);
        Assert.True(jump > loader.game.JumpForce);
        Assert.Equal(jump, typeof(ProtoPlayerCharacterController).GetField("_jumpForce", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Object.FindObjectOfType<ProtoPlayerCharacterController>()));
    }

    [Fact]
    public void ShopShowsPricesAndAnUnpaidTapCreditsNothing()
    {
        Open("OpenShop");
        // The price text must match exactly, trailing space included.
        Assert.Contains("Buy1000Coins/Price: text \"3.99 USD \"", Screen());

        GameObject.Find("Buy1000Coins").GetComponent<tk2dUIItem>().Tap();
        // A tap with no payment shows the connect screen and logs a TapBuy event. After a second,
        // it closes having credited nothing.
        Assert.NotNull(GameObject.Find("ConnectScreen(Clone)"));
        Assert.Contains("InApp {com.cytavan.zalvitix.1000coins=TapBuy}", FlurryAnalytics.Instance.Events.Select(e => e.ToString()));
        Wait(1);

        Assert.Null(GameObject.Find("ConnectScreen(Clone)"));
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        Assert.False(StoreManager.instance.IsConnecting);
    }

    [Fact]
    public void TooFewCoinsOpensShopAndRetriesOnCloseAndTopLevelIsMax()
    {
        PlayerPrefs.SetInt("COINS", 1550);
        PlayerPrefs.SetInt("WrapUpgrade", 4);
        Open("OpenUpgradeStore");

        Do("tap WrapButton");
        // Wrap level 5 costs 1500 of the 1550 coins and leaves 50. Level 5 is the top, so the
        // price reads "max" and a further tap changes nothing.
        Assert.Equal(5, PlayerPrefs.GetInt("WrapUpgrade"));
        Assert.True(Lit("Wrap/L5"));
        Assert.Contains("Wrap/WrapButton/Price: text \"max\"", Screen());
        Do("tap WrapButton");
        Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(5, PlayerPrefs.GetInt("WrapUpgrade"));

        Do("tap JumpButton");
        Wait(1);
        // Jump costs 100 but only 50 remain, so nothing is bought.
        Assert.Equal(0, PlayerPrefs.GetInt("JumpUpgrade"));
        AndroidInAppPurchaseManager.StandInNextPurchasePaid();
        Do("tap Buy1000Coins");
        Wait(1);
        // The 1000 paid coins bring the total to 1050.
        Assert.Equal(1050, PlayerPrefs.GetInt("COINS"));
        Do("tap CloseButton");
        Wait(1);

        Assert.Null(GameObject.Find("Shop(Clone)"));
        // Closing the shop retries the Jump buy: 1050 − 100 = 950, and Jump reaches level 1.
        Assert.Equal(950, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(1, PlayerPrefs.GetInt("JumpUpgrade"));
    }

    [Fact]
    public void PaidPurchasesAreConsumedAndCredited()
    {
        Open("OpenShop");
        AndroidInAppPurchaseManager.StandInNextPurchasePaid();
        Do("tap Buy50MiniChups");
        Wait(1);
        AndroidInAppPurchaseManager.StandInNextPurchasePaid();
        Do("tap Buy2500Coins");
        Wait(1);

        Assert.Equal(50, PlayerPrefs.GetInt("MINICHUPS"));
        Assert.Equal(2500, PlayerPrefs.GetInt("COINS"));
        // Both purchases are credited, and none stays owned, so the purchases were consumed.
        Assert.Empty(AndroidInAppPurchaseManager.StandInOwnedSkus);
        Assert.Contains("MiniChups: text \"50\"", Screen());
    }

    [Fact]
    public void OfflineShopShowsFallbackTextsAndATapOnlyAlerts()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Open("OpenShop");
        string screen = Screen();
        // Offline, the prices fall back to texts naming the item kind.
        Assert.Contains("Buy10MiniChups/Price: text \"Mini chups\"", screen);
        Assert.Contains("Buy1000Coins/Price: text \"Coins\"", screen);

        Do("tap Buy1000Coins");

        // An offline tap shows only the native alert: no connect screen opens and no billing
        // purchase is logged.
        Assert.Equal("You are offline. Purchases need an Internet connection.", AndroidNativePopup.Current.Message);
        Assert.Null(GameObject.Find("ConnectScreen(Clone)"));
        Assert.DoesNotContain(Host.Events, e => e.Contains("billing Purchase"));
    }
}
