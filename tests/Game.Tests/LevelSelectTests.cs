/*
 * Exercises the MenuChoose level select through scene loads, typed touches and taps, and direct
 * item clicks. It covers the intro scroll of the mountains and their score cards, swipe snapping
 * and the ride button, and buying locked mountains with coins or through the shop. It also covers
 * the popup stack with its blackout and input block, and localization by device culture.
 * MountainsX serves as the scroll position; Alpha and Shown read an overlay's transparency and
 * whether a popup still exists.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>Level select (MenuChoose), popups and localization.</summary>
public class LevelSelectTests : GameTest
{

    /// <summary>
    /// The x of the scrolling mountain strip: 0 after the intro, and the fixed values asserted
    /// below after swipes and the ride button.
    /// </summary>
    static float MountainsX { get { return GameObject.Find("Mountains").transform.position.x; } }

    /// <summary>
    /// Alpha of the SpriteRenderer on the object at the path, used for the 0.7 blackout and dimming
    /// checks.
    /// </summary>
    static float Alpha(string path) { return GameObject.Find(path).GetComponent<SpriteRenderer>().color.a; }

    /// <summary>
    /// True while an object at the path exists, so a destroyed popup reads false.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(path) != null; }

    /// <summary>A finger lands (which re-arms level loading after a swipe) and clicks the item; checks follow in that frame.</summary>
    void Press(string name)
    {
        Do("touch 640 100");
        GameObject.Find(name).GetComponent<tk2dUIItem>().Tap();
    }

    [Fact]
    public void FirstVisitScrollsInAndShowsTheCards()
    {
        // A stored score of 1500 and a set Challenge1 make the first card show that score with its
        // Complete mark, while the second mountain stays at 0, incomplete and locked.
        PlayerPrefs.SetInt("GameLevel1", 1500);
        PlayerPrefs.SetInt("Challenge1", 1);
        Load("MenuChoose");
        // Right after loading, the strip starts left of -40, and the intro scrolls it to 0 within
        // 3.5 seconds, after which swiping is active.
        Assert.True(MountainsX < -40f);
        Wait(3.5f);
        Assert.Equal(0f, MountainsX, 2);
        Assert.True(MenuChooseCameraSwype.IsSwypeActive);
        string screen = Screen();
        Assert.Contains("Trivor/Name: text \"Trivor\"", screen);
        Assert.Contains("Trivor/Score: text \"Score: 1500\"", screen);
        Assert.Contains("Trivor/Complete", screen);
        Assert.Contains("Rakaposhi/Score: text \"Score: 0\"", screen);
        Assert.DoesNotContain("Rakaposhi/Complete", screen);
        Assert.Contains("Rakaposhi/PlayRakaposhi/Locked/Cost: text \"1000\"", screen);
    }

    [Fact]
    public void SwipeSnapsToAMountainAndTheRideButtonGoesToFreeRide()
    {
        Load("MenuChoose");
        Wait(3.5f);
        // Dragging from x 900 to 600 snaps to the next mountain and makes GameLevel2 the chosen
        // challenge.
        Do("touch 900 360");
        Do("touch 600 360");
        Do("wait 1");
        Assert.Equal(-15.36f, MountainsX, 2);
        Assert.Equal(LevelsDictionary.Level.GameLevel2, MenuChooseLeaderboardController.ChoosenChallenge);
        for (int i = 0; i < 2; i++)
        {
            // Back to the first mountain, then the border stops it.
            Do("touch 600 360");
            Do("touch 900 360");
            Do("wait 1");
        }
        Assert.Equal(0f, MountainsX, 2);

        // The ride button scrolls to the free-ride position and chooses GameLevelInfinity.
        Do("tap RideButton");
        Wait(2.5f);
        Assert.Equal(-46.08f, MountainsX, 2);
        Assert.Equal(LevelsDictionary.Level.GameLevelInfinity, MenuChooseLeaderboardController.ChoosenChallenge);
    }

    [Fact]
    public void TheRideButtonDuringTheIntroStopsOnFreeRide()
    {
        Load("MenuChoose");
        Wait(0.5f);
        // Tapping ride at 0.5 seconds, during the intro, still ends on free ride, and swiping is
        // active once the scroll settles.
        Do("tap RideButton");
        Wait(3f);
        Assert.Equal(-46.08f, MountainsX, 2);
        Assert.Equal(LevelsDictionary.Level.GameLevelInfinity, MenuChooseLeaderboardController.ChoosenChallenge);
        Assert.True(MenuChooseCameraSwype.IsSwypeActive);
    }

    [Fact]
    public void PlayingBuysALockedMountainThenLoadsItAndComesBackThere()
    {
        // 1500 coins against the card's shown cost of 1000 leaves 500 after the first tap. That
        // tap only buys: the scene stays MenuChoose and the open state is written to prefs.
        GlobalValues.CoinCounter = 1500;
        Load("MenuChoose");
        Wait(3.5f);
        Do("touch 900 360");
        Do("touch 600 360");
        Do("wait 1");
        Do("tap PlayRakaposhi");
        Assert.Equal(500, GlobalValues.CoinCounter);
        Assert.Equal(1, PlayerPrefs.GetInt("Challange_02OPENSTATE"));
        Assert.Contains("PlayRakaposhi/Opened", Screen());
        Assert.Equal("MenuChoose", Application.loadedLevelName);

        // The second press on the now-opened card shows the loading label and loads GameLevel2
        // within half a second, after which MENU_CHOOSE_POS reads -1.
        Press("PlayRakaposhi");
        Assert.Contains("PlayRakaposhi/Label: text \"Loading...\"", Screen());
        Wait(0.5f);
        Assert.Equal("GameLevel2", Application.loadedLevelName);
        Assert.Equal(-1, PlayerPrefs.GetInt("MENU_CHOOSE_POS"));

        // Coming back puts the strip straight at the bought mountain's position.
        Load("MenuChoose");
        Assert.Equal(-15.36f, MountainsX, 2);
    }

    [Fact]
    public void TooFewCoinsOpensTheShopAndBuysWhenItCloses()
    {
        // 300 coins is short of the price, so the tap opens the shop and takes nothing; the
        // purchase is retried when the shop closes.
        GlobalValues.CoinCounter = 300;
        Load("MenuChoose");
        Wait(3.5f);
        Do("tap PlayEverest");
        Wait(1f);
        Assert.True(Shown("Shop(Clone)"));
        Assert.Equal(300, GlobalValues.CoinCounter);
        // Raising the coins while the shop is open lets the retry on close succeed: 2500 minus the
        // price leaves 500, and the card shows Opened.
        GlobalValues.CoinCounter = 2500;
        Do("tap CloseButton");
        Wait(1f);
        Assert.False(Shown("Shop(Clone)"));
        Assert.Equal(500, GlobalValues.CoinCounter);
        Assert.Contains("PlayEverest/Opened", Screen());
    }

    [Fact]
    public void ShopButtonOpensAPopupOverADarkenedBlockedMenu()
    {
        Load("MenuChoose");
        Wait(3.5f);
        // With the shop open, the blackout sits at 0.7 alpha and the PopupManager collider is
        // enabled, so a swipe leaves the strip at 0.
        Do("tap OpenShop");
        Wait(1f);
        Assert.True(Shown("Shop(Clone)/CloseButton"));
        Assert.Equal(0.7f, Alpha("PopupManager/blackout"), 2);
        Assert.True(GameObject.Find("PopupManager").GetComponent<BoxCollider>().enabled);
        Do("touch 900 360");
        Do("touch 600 360");
        Do("wait 1");
        Assert.Equal(0f, MountainsX, 2);

        // Closing clears both, and the upgrade store button then opens its own popup.
        Do("tap CloseButton");
        Wait(1f);
        Assert.False(Shown("Shop(Clone)"));
        Assert.Equal(0f, Alpha("PopupManager/blackout"), 2);
        Assert.False(GameObject.Find("PopupManager").GetComponent<BoxCollider>().enabled);
        Do("tap OpenUpgradeStore");
        Wait(1f);
        Assert.True(Shown("UpgradeStore(Clone)"));
    }

    [Fact]
    public void RussianDeviceShowsRussianTextsInItsFont()
    {
        // Setting the culture before the load selects the Russian texts and the ru font for the
        // title; the pressed card's loading label is scaled to 0.8.
        LanguageManager.DeviceCulture = "ru";
        Load("MenuChoose");
        Wait(3.5f);
        string screen = Screen();
        Assert.Contains("Trivor/Name: text \"Тривор\"", screen);
        Assert.Contains("Trivor/Score: text \"Очки: 0\"", screen);
        Assert.Contains("GUI/Title: text \"Испытания\"", screen);
        Assert.Equal("MainFont_ru", GameObject.Find("GUI/Title").GetComponent<tk2dTextMesh>().font.name);
        Press("PlayTrivor");
        var label = GameObject.Find("PlayTrivor/Label").GetComponent<tk2dTextMesh>();
        Assert.Equal("Загрузка...", label.text);
        Assert.Equal(0.8f, label.scale.x, 2);
    }

    [Fact]
    public void StackedPopupsDimTheCoveredOneAndCloseTopFirst()
    {
        Load("MenuChoose");
        Wait(3.5f);
        var closed = new List<string>();
        // Popups are shown directly, with close callbacks recording the order. The first sits at z
        // -95; opening a second pushes it back to -93 and raises its Black overlay to 0.7, while
        // the top popup's stays at 0.
        PopupManager.ShowPopup(PopupType.Shop, () => closed.Add("Shop"));
        Wait(1f);
        var shop = GameObject.Find("Shop(Clone)").transform;
        Assert.Equal(-95f, shop.position.z);
        PopupManager.ShowPopup(PopupType.UpgradeStore, () => closed.Add("UpgradeStore"));
        Wait(1f);
        Assert.Equal(-93f, shop.position.z);
        Assert.Equal(0.7f, Alpha("Shop(Clone)/Black"), 2);
        Assert.Equal(0f, Alpha("UpgradeStore(Clone)/Black"), 2);

        // ClosePopup closes only the top popup, runs its callback and returns the one below to -95
        // undimmed. The manager blackout stays and swiping remains blocked until the last popup
        // closes.
        PopupManager.ClosePopup();
        Wait(1f);
        Assert.Equal(new[] { "UpgradeStore" }, closed);
        Assert.False(Shown("UpgradeStore(Clone)"));
        Assert.Equal(-95f, shop.position.z);
        Assert.Equal(0f, Alpha("Shop(Clone)/Black"), 2);
        Assert.Equal(0.7f, Alpha("PopupManager/blackout"), 2);
        Assert.False(MenuChooseCameraSwype.IsSwypeActive);

        PopupManager.ClosePopup();
        Wait(1f);
        Assert.Equal(new[] { "UpgradeStore", "Shop" }, closed);
        Assert.Equal(0f, Alpha("PopupManager/blackout"), 2);
        Assert.True(MenuChooseCameraSwype.IsSwypeActive);
        Assert.False(PopupManager.IsWindowShowed);

        // A scene load clears the blackout and block and drops the top popup without its callbacks.
        PopupManager.ShowPopup(PopupType.Options, () => closed.Add("Options"));
        Wait(1f);
        Load("MenuChoose");
        Wait(1f);
        Assert.Equal(0f, Alpha("PopupManager/blackout"), 2);
        Assert.False(GameObject.Find("PopupManager").GetComponent<BoxCollider>().enabled);
        Assert.False(PopupManager.IsWindowShowed);
        Assert.Equal(2, closed.Count);
    }

    [Fact]
    public void ASceneLoadUnderTwoPopupsLeavesNoneAndTheNextOneDarkensTheMenu()
    {
        Load("MenuChoose");
        Wait(3.5f);
        // The JumpButton inside the upgrade store opens the shop on top, so two popups are stacked
        // when the scene reloads. After the reload none is shown, and a new shop popup still gets
        // the full blackout.
        Do("tap OpenUpgradeStore");
        Wait(1f);
        Do("tap JumpButton");
        Wait(1f);
        Assert.True(Shown("Shop(Clone)"));
        Load("MenuChoose");
        Wait(1f);
        Assert.False(PopupManager.IsWindowShowed);

        Do("tap OpenShop");
        Wait(1f);
        Assert.True(Shown("Shop(Clone)/CloseButton"));
        Assert.Equal(0.7f, Alpha("PopupManager/blackout"), 2);
    }

    [Fact]
    public void LanguageFollowsTheDeviceAfterEachLoadAndUnsupportedKeepsEnglish()
    {
        // An unsupported culture keeps the English texts and leaves LocalizationFont null.
        LanguageManager.DeviceCulture = "de";
        Load("MenuChoose");
        Wait(0.1f);
        Assert.Equal("Trivor", GameObject.Find("Trivor/Name").GetComponent<tk2dTextMesh>().text);
        Assert.Null(LocalizationLanguageChanger.LocalizationFont);

        // A LocalizedText on an object kept across loads fills its UI Text from its key. After the
        // culture changes to ru-RU and the scene reloads, both it and the scene texts switch to
        // Russian, with language code ru.
        var uiText = new GameObject("UIText");
        uiText.AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "MainScreen.loading";
        Object.DontDestroyOnLoad(uiText);
        Wait(0.1f);
        Assert.Equal("Loading...", uiText.GetComponent<UnityEngine.UI.Text>().text);

        LanguageManager.DeviceCulture = "ru-RU";
        Load("MenuChoose");
        Wait(0.1f);
        Assert.Equal("Тривор", GameObject.Find("Trivor/Name").GetComponent<tk2dTextMesh>().text);
        Assert.Equal("Загрузка...", uiText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("ru", LocalizationLanguageChanger.instance.GetCurrentLanguageCode());
    }
}
