/*
 * Checks platform-facing behaviour through the events the host records and the native popups it
 * keeps open. It covers the Android back key closing popups or asking to exit, offline alerts in
 * place of network actions, push and rich media calls at start and on level select with their
 * analytics hits, and the rating button. Reachability is set before loading so the game sees no
 * connection. The answer command picks a dialog button by index, 0 being the first.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Com.Services.Voting;
using UnityEngine;
using Xunit;

/// <summary>The Android back key, no-connection alerts, push and rich media, rating (analytics of ads: AdsTests).</summary>
public class PlatformTests : GameTest
{
    /// <summary>
    /// The event recorded each time the rich media banner is shown; tests check for it and count it
    /// in Host.Events.
    /// </summary>
    const string RichMediaShow = "AndroidJava com.cytavan.sdk.richmedia.AMRichMedia.show()";


    [Fact]
    public void BackClosesThePopupThenAsksToExitAndYesQuits()
    {
        Load("MenuChoose");
        Wait(3f);
        Do("tap OpenShop");
        Wait(1f);
        Assert.Contains("Shop(Clone)/CloseButton", Screen());

        // The first back only closes the shop and opens no dialog; the second asks to exit, and
        // answering 0 (Yes) requests quit.
        Do("back");
        Wait(1f);
        Assert.DoesNotContain("Shop(Clone)", Screen());
        Assert.Empty(AndroidNativePopup.OpenPopups);

        Do("back");
        var dialog = Assert.Single(AndroidNativePopup.OpenPopups);
        Assert.Equal("Exit Sweet Slopes?", dialog.Title);
        Assert.Equal("Are you sure you want to exit?", dialog.Message);
        Assert.Equal(new[] { "Yes", "No" }, dialog.Buttons);
        Do("answer 0");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void OfflineFacebookLoginDoesNotStartAndShowsTheAlert()
    {
        // Set before the load, so the Facebook button finds no connection and shows the single OK
        // alert instead of logging in.
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("MenuChoose");
        Wait(3f);
        Do("tap FacebookButton");

        var alert = Assert.Single(AndroidNativePopup.OpenPopups);
        Assert.Equal("No connection", alert.Title);
        Assert.Equal("You are offline. This needs an Internet connection.", alert.Message);
        Assert.Equal(new[] { "OK" }, alert.Buttons);
        Assert.DoesNotContain(Host.Events, e => e.StartsWith("Facebook LogIn"));
    }

    [Fact]
    public void PushSdkIsSetUpAtStartRichMediaShowsTwoSecondsIntoLevelSelectAndTapsAndPushesReachAnalytics()
    {
        Load("HomeScene");
        // Loading HomeScene configures the SDK, starts the push and rich media sessions and
        // enables logging.
        Assert.Contains("AndroidJava com.cytavan.sdk.general.CytaVanSdk.configure(\"323\", \"YOUR_SDK_API_KEY\")", Host.Events);
        Assert.Contains("AndroidJava com.cytavan.sdk.push.PushService.startSession(\"323\", \"YOUR_SDK_API_KEY\", \"YOUR_MARKET_APP_ID\")", Host.Events);
        Assert.Contains("AndroidJava com.cytavan.sdk.general.CytaVanSdk.enableSDKLogging()", Host.Events);
        Assert.Contains("AndroidJava com.cytavan.sdk.richmedia.AMRichMedia.startSession()", Host.Events);
        Load("MainScreen");   // not level select: no banner
        Wait(2.1f);
        Assert.DoesNotContain(RichMediaShow, Host.Events);

        // On MenuChoose the banner is not yet shown at 1.9 seconds but is by 2.1, and the
        // analytics show hit follows within 0.1 more.
        Load("MenuChoose");
        Wait(1.9f);
        Assert.DoesNotContain(RichMediaShow, Host.Events);
        Wait(0.2f);
        Assert.Contains(RichMediaShow, Host.Events);
        Assert.True(RichMediaService.StandInIsShowing);
        Wait(0.1f);
        Assert.Contains(GoogleAnalytics.Client.Hits, h => h.Category == "RICHMEDIA" && h.Action == "show_rm_banner");

        // A banner tap is reported with the scene name as its label, and push 42 as a PUSH server
        // hit labelled ru_42.
        Do("richmedia tap");
        Do("push 42");
        Assert.Contains(GoogleAnalytics.Client.Hits, h => h.Category == "RICHMEDIA" && h.Action == "tap_rm_banner" && h.Label == "MenuChoose");
        Assert.Contains(GoogleAnalytics.Client.Hits, h => h.Category == "PUSH" && h.Action == "server" && h.Label == "ru_42");
    }

    [Fact]
    public void VotingButtonOpensTheStorePageAndVotingMarksVotingDone()
    {
        Load("MenuChoose");
        Do("tap VotingButton");
        Wait(0.1f);
        Assert.Contains("OpenURL http://rate.example/android/sample_game", Host.Events);

        // VotingButtonAction sets the voting pref to 1 only after a delay: it is still 0 at 0.45
        // seconds and 1 at 0.55.
        VotingManager.VotingButtonAction();
        Wait(0.45f);
        Assert.Equal(0, PlayerPrefs.GetInt(AbstractVotingManager.VotingAvalibalPrefsName));
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(AbstractVotingManager.VotingAvalibalPrefsName));
    }

    [Fact]
    public void BackRules_IgnoredWhileConnecting_OneDialogAtATime_AfterNoTheNextBackAsksAgain_OnlyTheKeptControllerAsks()
    {
        Load("MenuChoose");
        // IsConnecting is set by reflection; while it is true, back opens no dialog.
        typeof(IAPStore.StoreManager).GetProperty("IsConnecting").SetValue(IAPStore.StoreManager.instance, true);
        Do("back");
        Assert.Empty(AndroidNativePopup.OpenPopups);

        typeof(IAPStore.StoreManager).GetProperty("IsConnecting").SetValue(IAPStore.StoreManager.instance, false);
        // Two backs in a row still give a single dialog, and answering 1 (No) keeps the game
        // running, so the next back asks again.
        Do("back");
        Do("back");
        Assert.Single(AndroidNativePopup.OpenPopups);
        Do("answer 1");
        Assert.False(Host.QuitRequested);
        Do("back");
        Assert.Single(AndroidNativePopup.OpenPopups);
        Do("answer 1");

        // Back on HomeScene opens no dialog, but after returning to MenuChoose it asks again.
        Load("HomeScene");
        Do("back");
        Assert.Empty(AndroidNativePopup.OpenPopups);
        Load("MenuChoose");
        Do("back");
        Assert.Single(AndroidNativePopup.OpenPopups);
    }

    [Fact]
    public void ConnectionRules_VotingOfflineOpensNothing_RestoreAlertAsWritten_NoneShowsNothing_RichMediaOnlyWhenNotShowing()
    {
        // Offline, the voting button opens no URL and shows no alert.
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("MenuChoose");
        Do("tap VotingButton");
        Wait(0.1f);
        Assert.DoesNotContain(Host.Events, e => e.StartsWith("OpenURL"));
        Assert.Empty(AndroidNativePopup.OpenPopups);

        // Buy, transition and noInternet alerts come from the store, Facebook and shop video tests.
        InternetConnection.ShowLostInternetMessage(InternetConnection.ConnectionLostMessage.restore);
        InternetConnection.ShowLostInternetMessage(InternetConnection.ConnectionLostMessage.none);
        // Restore raised one alert and none raised nothing, so the only open message is the
        // restore text.
        Assert.Equal(new[] { "Вы находитесь в оффлайн режиме. Для восстановления покупок необходимо соединение с сетью Интернет." },
            AndroidNativePopup.OpenPopups.Select(p => p.Message));

        // The first MenuChoose load has been up 2.1 seconds by the reload, yet one show is
        // recorded across both loads. Only after richmedia close does the next load show the
        // banner again, two shows in all.
        Wait(2f);
        Load("MenuChoose");
        Wait(2.1f);
        Assert.Single(Host.Events, RichMediaShow);
        Do("richmedia close");
        Load("MenuChoose");
        Wait(2.1f);
        Assert.Equal(2, Host.Events.Count(e => e == RichMediaShow));
    }
}
