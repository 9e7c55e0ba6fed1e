/*
 * These xUnit tests drive the game scenes through the GameTest host: Load, Wait, Do and Screen.
 * They crash the ball into a trigger rock and check the continue view, the time scale and the
 * audio state. They also check mini chups in GlobalValues and PlayerPrefs, the ad events recorded
 * in Host.Events and the analytics hits. Connection loss and failed or skipped videos are
 * simulated by setting Application.internetReachability and calling the StandIn hooks on the ad
 * classes before a tap.
 */
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

/// <summary>Crash and continue (mini chups, rewarded video), the ads service, the fourth-change ad, mini chups for a video.</summary>
public class AdsTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one of them.
    /// </summary>
    public AdsTests()
    {
        TutorialsSeen();
    }

    /// <summary>
    /// A path where GameObject.Find finds nothing counts as not shown.
    /// </summary>
    static bool Shows(string path) => GameObject.Find(path) != null;
    /// <summary>
    /// If the path is not found, Find gives null and the GetComponent call throws, so a missing
    /// text fails the test at once.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    static float Bar => GameObject.Find("HUD/ContinueView/Bar").GetComponent<tk2dUIProgressBar>().Value;
    /// <summary>
    /// Counts events equal to "Heyzap " plus the name: Shown("incentivized show continueGame")
    /// counts "Heyzap incentivized show continueGame".
    /// </summary>
    static int Shown(string ad) => Host.Events.Count(e => e == "Heyzap " + ad);
    /// <summary>
    /// Counts the analytics hits whose text begins with "PROFIT/show_ads", one for each ad shown.
    /// </summary>
    static int AdHits => GoogleAnalytics.Client.Hits.Count(h => h.ToString().StartsWith("PROFIT/show_ads"));

    /// <summary>A DeadZone across the track just ahead of the ball, as the track has them.</summary>
    static GameObject Rock()
    {
        // The rock is a trigger box 30 wide, 10 high and 1 deep, 3 units ahead of the ball in z,
        // tagged DeadZone.
        var rock = new GameObject("Rock");
        rock.tag = "DeadZone";
        rock.transform.position = ProtoPlayer.instance.transform.position + Vector3.forward * 3f;
        rock.transform.localScale = new Vector3(30f, 10f, 1f);
        rock.AddComponent<BoxCollider>().isTrigger = true;
        return rock;
    }

    /// <summary>The ball hits a rock; runs until the continue view shows its texts.</summary>
    static void Crash()
    {
        var rock = Rock();
        Assert.True(Host.RunUntil(() => Shows("HUD/ContinueView"), 2f));
        // The rock goes before any continue, so a resumed ball is not caught by the same rock
        // again.
        Object.Destroy(rock);
        Host.Step(1f / 60f);
    }

    [Fact]
    public void ACrashOffersAContinueThatMiniChupsPayFor()
    {
        // Three mini chups pay both continues of this test: the first costs x1 (3 → 2), the second
        // x2 (2 → 0).
        GlobalValues.MiniChups = 3;
        Load("GameLevel1");
        Wait(2f);
        Crash();
        // While the continue view is up, time runs at 0.2 and the pause button is hidden.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(Shows("HUD/PauseButton"));
        string screen = Screen();
        Assert.Contains("HUD/ContinueView/Title: text \"Continue?\"", screen);
        Assert.Contains("HUD/ContinueView/Cost: text \"x1\"", screen);
        Assert.Contains("HUD/ContinueView/Base/UseAd: text \"Watch a video\", [tap]", screen);
        Assert.DoesNotContain("Additional", screen);
        // The bar starts nearly full (0.9 to 1) and drains to about half (0.4 to 0.6) over the
        // 1.25 s wait.
        float full = Bar;
        Wait(1.25f);
        Assert.InRange(full, 0.9f, 1f);
        Assert.InRange(Bar, 0.4f, 0.6f);

        float z = ProtoPlayer.instance.transform.position.z;
        int miniChups = GlobalValues.MiniChups;
        Do("tap UseMiniChups");
        // A paid continue is saved under the "MINICHUPS" key and shown in the HUD count, and full
        // speed returns.
        Assert.Equal(miniChups - 1, PlayerPrefs.GetInt("MINICHUPS"));
        Assert.Equal((miniChups - 1).ToString(), Text("HUD/MiniChups"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shows("HUD/ContinueView"));
        Assert.True(Shows("HUD/PauseButton"));
        Wait(2f);
        Assert.True(Shows("Galralia/Mesh"));
        // After 2 s the ball has run on more than 10 units in z, with no lose screen.
        Assert.True(ProtoPlayer.instance.transform.position.z > z + 10f);
        Assert.False(Shows("GameLose(Clone)"));

        Wait(6f);   // past the shield after a continue
        Crash();
        // The second crash of a run costs two mini chups.
        Assert.Equal("x2", Text("HUD/ContinueView/Cost"));
        miniChups = GlobalValues.MiniChups;
        Do("tap UseMiniChups");
        Assert.Equal(miniChups - 2, GlobalValues.MiniChups);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ARewardedVideoContinuesTheRun()
    {
        Load("GameLevel1");
        Wait(2f);
        Crash();
        var useAd = GameObject.Find("HUD/ContinueView/Base/UseAd").GetComponent<tk2dUIItem>();
        useAd.Tap();
        useAd.Tap();   // a second tap before the ad is up is ignored
        Wait(0.02f);
        // While the video is up, time is stopped and audio is both paused and muted. Both taps
        // together give only one show event and one analytics hit.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, Shown("incentivized show continueGame"));
        Assert.Equal(1, AdHits);
        Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(Shows("HUD/ContinueView"));
        Assert.True(Shows("Galralia/Mesh"));
        Wait(3f);
        Assert.False(Shows("GameLose(Clone)"));

        Wait(5f);   // past the shield after a continue
        Crash();
        Do("tap UseAd");   // the next video is not loaded yet
        Assert.Equal(1, Shown("incentivized show continueGame"));
        // Fetch loads the next video, so the following tap shows it and the count reaches 2.
        HZIncentivizedAd.Fetch();
        Wait(0.1f);
        Do("tap UseAd");
        Assert.Equal(2, Shown("incentivized show continueGame"));
        Wait(0.2f);
        Assert.False(Shows("HUD/ContinueView"));
    }

    [Fact]
    public void AVideoClosedBeforeItsEndGivesNoContinue()
    {
        Load("GameLevel1");
        Wait(2f);
        Crash();
        // The next video closes without its reward, so slow time stays and the countdown runs out
        // into the lose screen.
        HZIncentivizedAd.StandInSkipNextReward();
        Do("tap UseAd");
        Wait(0.2f);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(Shows("HUD/ContinueView"));
        Assert.True(Host.RunUntil(() => Shows("GameLose(Clone)"), 3f));
    }

    [Fact]
    public void TheFourthAdEligibleSceneChangeWaitsForAVideo()
    {
        Load("MenuChoose");
        for (int play = 1; play <= 4; play++)
        {
            Wait(3.5f);
            Do("tap PlayTrivor");
            // The fourth play tap is the ad-eligible change that must wait, so the loop stops
            // before checking for GameLevel1.
            if (play == 4) break;
            Wait(0.5f);
            Assert.Equal("GameLevel1", Application.loadedLevelName);
            Assert.Equal(0, AdHits);
            Do("tap PauseButton");
            Do("tap MenuButton");   // back to level select: no ad, not counted
            Wait(0.5f);
            Assert.Equal("MenuChoose", Application.loadedLevelName);
        }
        Assert.Equal("MenuChoose", Application.loadedLevelName);
        // The video shows over MenuChoose with audio paused and muted. It gives the single
        // analytics hit of the test.
        Assert.True(HZVideoAd.StandInIsShowing);
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, AdHits);
        // Once the video ends, the held scene change to GameLevel1 goes through and audio is
        // restored.
        Wait(0.5f);
        Assert.Equal("GameLevel1", Application.loadedLevelName);
        Assert.False(AudioListener.pause);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void AVideoInTheShopGivesAMiniChup()
    {
        Load("MenuChoose");
        Wait(3.5f);
        Do("tap OpenShop");
        Wait(1f);
        Do("tap VideoButton");
        // A "Loading..." filler covers the shop while the video runs. The finished video stores
        // one mini chup and updates the shop count.
        Assert.Contains("AdFiller(Clone): text \"Loading...\"", Screen());
        Wait(0.2f);
        Assert.False(Shows("AdFiller(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("MINICHUPS"));
        Assert.Equal("1", Text("Shop(Clone)/MiniChups"));
        Assert.Equal(1, AdHits);
    }

    [Fact]
    public void TooFewMiniChupsOpenTheShopAndAnUnpaidWaitLosesTheRun()
    {
        Load("GameLevel1");
        Wait(2f);
        Crash();
        Do("tap UseMiniChups");
        // With no mini chups, the tap stops time and the shop opens over the continue view within
        // 3 s.
        Assert.Equal(0f, Time.timeScale);
        Wait(3f);
        Assert.True(Shows("Shop(Clone)"));
        Assert.True(Shows("HUD/ContinueView"));
        GlobalValues.MiniChups = 1;   // bought in the shop
        // Closing the shop with one bought mini chup pays the x1 continue (1 → 0) and resumes at
        // full speed.
        Do("tap CloseButton");
        Wait(1f);
        Assert.Equal(0, GlobalValues.MiniChups);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shows("HUD/ContinueView"));

        Wait(8f);
        Crash();
        GlobalValues.MiniChups = 0;   // none picked up meanwhile
        Do("tap UseMiniChups");
        // Closing the shop unpaid returns to slow time, and the countdown ends in the lose screen.
        Do("tap CloseButton");
        Wait(1f);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(Shows("HUD/ContinueView"));
        Assert.True(Host.RunUntil(() => Shows("GameLose(Clone)"), 3f));
        Assert.False(Shows("HUD/ContinueView"));
        Assert.Equal(1f, Time.timeScale);
        // The coins shown in the HUD at the end of the run are saved under the "COINS" key.
        Assert.Equal(int.Parse(Text("HUD/Coins")), PlayerPrefs.GetInt("COINS"));
    }

    [Fact]
    public void TheThirdCrashShowsOnlyMiniChupsAndTheFourthEndsTheRun()
    {
        // Six mini chups are exactly the costs of three continues: 1 + 2 + 3.
        GlobalValues.MiniChups = 6;
        Load("GameLevel1");
        Wait(2f);
        for (int crash = 1; crash <= 3; crash++)
        {
            Crash();
            // Only the third crash shows Additional and hides the video option.
            Assert.Equal(crash == 3, Shows("HUD/ContinueView/Additional"));
            Assert.Equal(crash < 3, Shows("HUD/ContinueView/Base/UseAd"));
            Assert.Equal("x" + crash, Text("HUD/ContinueView/Cost"));
            Do("tap UseMiniChups");
            Wait(8f);
        }
        // The fourth crash gives no continue view at all and goes straight to the lose screen.
        Rock();
        Assert.True(Host.RunUntil(() => Shows("GameLose(Clone)"), 2f));
        Assert.False(Shows("HUD/ContinueView"));
    }

    [Fact]
    public void AVideoContinueNeedsTheConnectionAndAFailedAdGoesBackToSlowTime()
    {
        Load("GameLevel1");
        Wait(2f);
        Crash();
        // Offline, the video tap does nothing: slow time stays and no show event is recorded.
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap UseAd");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0, Shown("incentivized show continueGame"));

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The next show fails. The failure event is recorded, slow time returns and the run is
        // lost.
        HZIncentivizedAd.StandInFailNextShow();
        Do("tap UseAd");
        Wait(0.1f);
        Assert.Equal(1, Shown("incentivized failed continueGame"));
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(Host.RunUntil(() => Shows("GameLose(Clone)"), 3f));
    }

    [Fact]
    public void TheServiceStartsOnceAfterAConnectionCheckSucceeds()
    {
        // Offline, the connection check is still recorded, because WWW records its GET before it
        // finishes with the offline error. The ad service does not start.
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("MenuChoose");
        Wait(0.5f);
        Assert.Contains("WWW GET http://google.com", Host.Events);
        Assert.Equal(0, Shown("Start YOUR_HEYZAP_PUBLISHER_ID"));
        Assert.False(HZVideoAd.IsAvailable());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Load("GameLevel1");
        Wait(0.5f);
        Assert.Equal(1, Shown("Start YOUR_HEYZAP_PUBLISHER_ID"));
        Assert.True(HZVideoAd.IsAvailable() && HZIncentivizedAd.IsAvailable());
        // Back on the menu, a second check is made, but the service is not started again.
        Load("MenuChoose");
        Wait(0.5f);
        Assert.Equal(2, Host.Events.Count(e => e == "WWW GET http://google.com"));
        Assert.Equal(1, Shown("Start YOUR_HEYZAP_PUBLISHER_ID"));
    }

    [Fact]
    public void TheShopVideoNeedsTheConnectionAndGivesNothingWhenClosedEarly()
    {
        Load("MenuChoose");
        Wait(3.5f);
        Do("tap OpenShop");
        Wait(1f);
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap VideoButton");
        // Offline, the shop video opens a single popup with this message instead of the filler.
        Assert.Equal("You are offline. Please check your Internet connection.", Assert.Single(AndroidNativePopup.OpenPopups).Message);
        Assert.False(Shows("AdFiller(Clone)"));
        Do("answer 0");

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The video closes without reward, so the filler shows and goes but no mini chup is added.
        HZIncentivizedAd.StandInSkipNextReward();
        Do("tap VideoButton");
        Assert.True(Shows("AdFiller(Clone)"));
        Wait(0.2f);
        Assert.False(Shows("AdFiller(Clone)"));
        Assert.Equal(0, GlobalValues.MiniChups);
        Assert.Equal("0", Text("Shop(Clone)/MiniChups"));
    }
}
