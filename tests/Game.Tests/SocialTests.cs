/*
 * Tests the social features from the menus: Facebook login through FacebookButton and
 * LeaderboardButton, each mountain card's best friend score, the leaderboard popup, best-score
 * sync with PlayFab statistics, the friend-to-beat view during a run, and Flurry analytics. Friend
 * adds each friend to FB.StandIn and PlayFabStandIn with per-level statistics before a scene
 * loads. Results come from the screen dump, text meshes found by path, the host event log, and the
 * players and statistics held by PlayFabStandIn. Me is the default user id, so statistics written
 * for the local player are looked up under it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Com.Services;
using CytaVan.Core.Facebook;
using Facebook.Unity;
using KHD;
using PlayFab;
using Services.Playfab;
using UnityEngine;
using Xunit;

/// <summary>Facebook login, PlayFab friends leaderboards, beat your friend, Flurry.</summary>
public class SocialTests : GameTest
{
    const string Me = FB.StandIn.DefaultUserId;


    /// <summary>Friends who play: Bob 900, Anna 500, Carl 100 on Trivor; Anna 400 on Rakaposhi.</summary>
    static void SeedFriends()
    {
        Friend("201", "Anna", "GameLevel1", 500, "GameLevel2", 400);
        Friend("202", "Bob", "GameLevel1", 900);
        Friend("203", "Carl", "GameLevel1", 100);
    }

    static void Friend(string id, string name, params object[] stats)
    {
        FB.StandIn.AddFriend(id, name);
        var values = new Dictionary<string, int>();
        // stats alternates statistic names and int values, so the loop steps by two.
        // ("GameLevel1", 500, "GameLevel2", 400) gives two entries. An odd count or a value not
        // boxed as int throws.
        for (int i = 0; i < stats.Length; i += 2)
        {
            // This is an indexer assignment, so a repeated name keeps its last value.
            values[(string)stats[i]] = (int)stats[i + 1];
        }
        PlayFabStandIn.AddPlayer(id, name, values);
    }

    static string Best(string card)
    {
        string screen = Screen();
        Func<string, string> text = label =>
        {
            // Takes the first screen line for the card's BestPlayer label and returns the text
            // between its first pair of quotes. A missing label gives "-", so an empty card reads
            // "- -".
            string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith("Mountains/" + card + "/BestPlayer/" + label + ": text"));
            return line == null ? "-" : line.Split('"')[1];
        };
        return text("Name") + " " + text("Score");
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    static string Row(Transform line)
    {
        // The row is flattened into name, score, line sprite, cup sprite (or "-" when the cup is
        // hidden), and "avatar" only when the avatar is active and has a sprite.
        var cup = line.Find("Cup");
        var avatar = line.Find("Avatar");
        return line.Find("Name").GetComponent<tk2dTextMesh>().text + " " + line.Find("Score").GetComponent<tk2dTextMesh>().text + " " +
            line.Find("Line").GetComponent<tk2dSprite>().CurrentSprite + " " +
            (cup.gameObject.activeSelf ? cup.GetComponent<tk2dSprite>().CurrentSprite : "-") + " " +
            (avatar.gameObject.activeSelf && avatar.GetComponent<SpriteRenderer>().sprite != null ? "avatar" : "-");
    }

    [Fact]
    public void FacebookButtonLogsInShowsBestFriendsAndLogsOut()
    {
        SeedFriends();
        Load("MenuChoose");
        Do("tap FacebookButton");
        // The spinner shows right after the tap, before the login has completed.
        Assert.Contains("Trivor/BestPlayer/Loading: sprite spinner", Screen());
        Wait(1f);
        Assert.Contains("TapSocial_True", FlurryAnalytics.Instance.Events.Select(e => e.Name));
        Assert.Equal("Player", SocialController.Instance.Storage.LocalUser.Name);
        // The three seeded friends are loaded as users.
        Assert.Equal(3, SocialController.Instance.Storage.Users.Count);
        // Each card shows the friend with the highest statistic for that level: 900 beats 500 and
        // 100 on Trivor, 400 is the only score on Rakaposhi, and Everest has no one.
        Assert.Equal("Bob 900", Best("Trivor"));
        Assert.Equal("Anna 400", Best("Rakaposhi"));
        Assert.Equal("- -", Best("Everest"));
        Assert.DoesNotContain("BestPlayer/Loading", Screen());

        // A second tap while logged in logs out and clears the cards.
        Do("tap FacebookButton");
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("- -", Best("Trivor"));
    }

    [Fact]
    public void RememberedFacebookSessionLogsInToPlayFabAtStart()
    {
        SeedFriends();
        FB.StandIn.LoggedIn = true;
        Load("HomeScene");
        Wait(1f);
        // A session that is already logged in at start also logs in to PlayFab from HomeScene.
        Assert.True(PlayfabController.Instance.IsLogined);
        Load("MenuChoose");
        Wait(1f);
        Assert.Equal("Bob 900", Best("Trivor"));
    }

    [Fact]
    public void RememberedSessionStartingAtLevelSelectLogsInToPlayFabOnce()
    {
        SeedFriends();
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        // Starting at level select, the log holds exactly one PlayFab login.
        Assert.Single(Host.Events, "PlayFab LoginWithFacebook");
        Assert.Equal("Bob 900", Best("Trivor"));
    }

    [Fact]
    public void APlayFabLoginLostWithTheConnectionStopsTheSpinnerAndTheLeaderboardButtonTriesAgain()
    {
        SeedFriends();
        Load("MenuChoose");
        Wait(3.5f);
        Do("tap FacebookButton");
        Assert.True(Host.RunUntil(() => Host.Events.Contains("PlayFab LoginWithFacebook"), 1f));
        // The connection drops after the login request has gone out.
        Application.internetReachability = NetworkReachability.NotReachable;
        Wait(1f);
        // The loading flag and the spinner are cleared instead of staying on.
        Assert.False(SocialController.Instance.IsLoadingData.Value);
        Assert.DoesNotContain("BestPlayer/Loading", Screen());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The leaderboard button tries again and loads the bests.
        Do("tap LeaderboardButton");
        Wait(1f);
        Assert.Equal("Bob 900", Best("Trivor"));
    }

    [Fact]
    public void LeaderboardButtonStepsThroughLoginThenListsFriendsWithMedalsAndAvatars()
    {
        SeedFriends();
        // The local player's 600 falls between the seeded scores.
        PlayFabStandIn.AddPlayer(Me, "Player", new Dictionary<string, int> { { "GameLevel1", 600 } });
        Load("MenuChoose");
        Wait(3.5f);
        Do("tap LeaderboardButton");
        // The first tap asks for publish permission and opens no leaderboard. The second tap opens
        // it.
        Assert.Contains("Facebook LogIn (publish) publish_actions", Host.Events);
        Wait(1f);
        Assert.Null(GameObject.Find("Leaderboard(Clone)"));
        Do("tap LeaderboardButton");
        Wait(1f);
        var content = GameObject.Find("Leaderboard(Clone)/List/Content").transform;
        var rows = Enumerable.Range(0, content.childCount).Select(i => Row(content.GetChild(i))).ToArray();
        // Rows are sorted by score. The top three get gold, silver and bronze lines and cups; the
        // fourth gets a blue line, no cup and no avatar.
        Assert.Equal(new[] { "Bob 900 line_gold cup_gold avatar", "Player 600 line_silver cup_silver avatar",
            "Anna 500 line_bronze cup_bronze avatar", "Carl 100 line_blue - -" }, rows);
        // Only the local player's name is tinted (1, 0.8, 0); the others stay white.
        Assert.Equal(new Color(1, 0.8f, 0, 1), content.GetChild(1).Find("Name").GetComponent<tk2dTextMesh>().color);
        Assert.Equal(Color.white, content.GetChild(0).Find("Name").GetComponent<tk2dTextMesh>().color);
        // Avatars are cached as avatar<id>.png in the cache folder.
        Assert.True(File.Exists(CacheManager.CacheFolderPath + "/avatar202.png"));
        Assert.True(File.Exists(CacheManager.CacheFolderPath + "/avatar" + Me + ".png"));
    }

    [Fact]
    public void NewBestAtTheEndOfARunGoesToTheLeaderboardAndAReloadShowsIt()
    {
        SeedFriends();
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        Load("Infinity");
        Wait(4f);
        var rock = new GameObject("Rock");
        rock.tag = "DeadZone";
        rock.transform.position = ProtoPlayer.instance.transform.position + Vector3.forward * 3f;
        var box = rock.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(30f, 10f, 1f);
        // The test waits until the crash has sent the Infinity best to PlayFab.
        Assert.True(Host.RunUntil(() => PlayFabStandIn.GetStatistic(Me, "GameLevelInfinity") != null, 10f));
        int best = PlayerPrefs.GetInt("GameLevelInfinity");
        Assert.True(best > 0);
        Assert.Equal(best, PlayFabStandIn.GetStatistic(Me, "GameLevelInfinity"));
        Load("MenuChoose");
        Wait(1f);
        Assert.Equal("Player " + best, Best("Freeride"));
    }

    [Fact]
    public void PlayFabKeepsThePlayersBestWhenTheGameIsKilledAndStartedAgain()
    {
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        GlobalValues.SetScore(LevelsDictionary.Level.GameLevel1, 500);
        // The wait gives the score time to reach PlayFab before the game is reset.
        Wait(1f);
        // The game is killed (PlayerPrefs unsaved) and started again with the same data folder.
        string data = Application.persistentDataPath;
        Host.Reset();
        // Host.Reset drops unsaved PlayerPrefs. Keeping persistentDataPath and reloading
        // PlayFabStandIn gives the restarted game the same saved data.
        Application.persistentDataPath = data;
        PlayFabStandIn.Load();
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        Assert.Equal("Player 500", Best("Trivor"));
        // The best comes back from PlayFab and is written into PlayerPrefs again.
        Assert.Equal(500, PlayerPrefs.GetInt("GameLevel1"));
    }

    [Fact]
    public void MountainRunShowsTheFriendToBeatAndPassingTheOwnBestOpensNewRecord()
    {
        Friend("201", "Anna", "GameLevel1", 100);
        PlayFabStandIn.AddPlayer(Me, "Player", new Dictionary<string, int> { { "GameLevel1", 50 } });
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        Load("GameLevel1");
        Wait(1f);
        // PointsToBeat is the friend's 100 minus the current score, so a score of 12 shows "88".
        Assert.Equal((100 - MainProto.instance.CurrentScore).ToString(), Text("FacebookView/Friend/PointsToBeat"));
        Assert.NotNull(GameObject.Find("FacebookView/Friend/Avatar").GetComponent<SpriteRenderer>().sprite);
        Assert.True(Host.RunUntil(() => GameObject.Find("NewRecordPopup(Clone)") != null, 30f));
        // When the popup is found, the score is already above the friend's 100, and the popup
        // pauses time.
        Assert.True(MainProto.instance.CurrentScore > 100);
        Assert.Equal(0f, Time.timeScale);
        Wait(1f);
        Assert.Contains("NewRecordPopup(Clone)/Title: text \"New record!\"", Screen());
        Do("tap CloseButton");
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("NewRecordPopup(Clone)"));

        Load("Infinity");
        Wait(1f);
        // Infinity shows no friend view.
        Assert.Null(GameObject.Find("FacebookView/Friend"));
    }

    [Fact]
    public void FlurrySessionStartsWithTheVersionAndFirstLaunchIsLoggedOnce()
    {
        Load("HomeScene");
        Wait(0.1f);
        Load("MenuChoose");
        Load("MainScreen");
        Wait(0.1f);
        var flurry = FlurryAnalytics.Instance;
        // Three scene loads still start a single Flurry session with the app version, log
        // FirstLaunch once, and set FIRST_START to 1.
        Assert.True(flurry.SessionStarted);
        Assert.Equal(Application.version, flurry.AppVersion);
        Assert.Single(flurry.Events, e => e.Name == "FirstLaunch");
        Assert.Single(Host.Events, e => e.StartsWith("Flurry StartSession"));
        Assert.Equal(1, PlayerPrefs.GetInt("FIRST_START"));
    }

    [Fact]
    public void TheHigherOfServerAndLocalBestWinsOnBothSides()
    {
        PlayFabStandIn.AddPlayer(Me, "Player", new Dictionary<string, int> { { "GameLevel1", 300 }, { "GameLevel2", 700 } });
        PlayerPrefs.SetInt("GameLevel1", 800);
        PlayerPrefs.SetInt("GameLevel2", 100);
        FB.StandIn.LoggedIn = true;
        Load("MenuChoose");
        Wait(1f);
        // Sync keeps the higher value for each level. Local 800 beats server 300 and is sent up;
        // server 700 beats local 100 and is written down.
        Assert.Equal(800, PlayFabStandIn.GetStatistic(Me, "GameLevel1"));
        Assert.Equal(700, PlayerPrefs.GetInt("GameLevel2"));
    }

    [Fact]
    public void CancelledLoginLeavesThePlayerLoggedOutAndScoresLocal()
    {
        Load("MenuChoose");
        // The login is refused.
        FB.StandIn.ApprovesLogin = false;
        Do("tap FacebookButton");
        Wait(1f);
        Assert.False(FB.IsLoggedIn);
        Assert.False(SocialController.Instance.IsLoadingData.Value);
        Assert.DoesNotContain("BestPlayer/Loading", Screen());
        GlobalValues.SetScore(LevelsDictionary.Level.GameLevel1, 500);
        Wait(0.5f);
        Assert.Equal(500, PlayerPrefs.GetInt("GameLevel1"));
        // While logged out, the score stays local and no player reaches PlayFab.
        Assert.Empty(PlayFabStandIn.Players);
    }
}
