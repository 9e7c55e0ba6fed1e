/*
 * Drives the home scene through the GameTest helpers and checks four things: the launch camera
 * tween and the timed move to MenuChoose, the once-a-day coin bonus and its banner, the start's
 * seed choosing that bonus, and the daily goal sprite that advances on each load. Each test begins
 * from reset statics and empty prefs, so the first Load acts as a first launch.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The home screen: launch, daily bonus, daily goal teaser.</summary>
public class HomeTests : GameTest
{

    [Fact]
    public void LaunchTweensTheCameraDownThenLoadsLevelSelectAndALaterHomeLoadSkipsTheTween()
    {
        Load("HomeScene");
        Assert.Equal(12f, Camera.main.transform.position.y);
        Wait(4f);
        Assert.Equal(0f, Camera.main.transform.position.y, 3);
        Assert.Equal(60, Application.targetFrameRate);
        // After 4 + 9 = 13 seconds the scene is still HomeScene, with the loading text up; 1.2
        // seconds later MenuChoose has loaded.
        Wait(9f);
        Assert.Equal("HomeScene", Application.loadedLevelName);
        Assert.Contains("GUI/Loading: text \"Loading...\"", Screen());
        Wait(1.2f);
        Assert.Equal("MenuChoose", Application.loadedLevelName);

        // A second load in the same process finds the camera already at 0, and MenuChoose still
        // arrives within 10.7 seconds.
        Load("HomeScene");
        Assert.Equal(0f, Camera.main.transform.position.y);
        Wait(10.7f);
        Assert.Equal("MenuChoose", Application.loadedLevelName);
    }

    [Fact]
    public void DailyBonusIsCreditedOnceADayWithItsBanner()
    {
        Load("HomeScene");
        Wait(1f);
        Assert.Equal(250, GlobalValues.CoinCounter);
        Assert.Contains("DailyBonusBanner(Clone)/Bonus: text \"+250 coins\"", Screen());
        Assert.Contains("DailyBonusBanner(Clone)/Image: sprite coins", Screen());
        Wait(3f);
        Assert.DoesNotContain("DailyBonusBanner", Screen());

        // A second load on the same day credits nothing: the counter stays at 250 and no banner
        // appears.
        Load("HomeScene");
        Wait(1f);
        Assert.Equal(250, GlobalValues.CoinCounter);
        Assert.DoesNotContain("DailyBonusBanner", Screen());
    }

    [Fact]
    public void TheStartsSeedPicksTheDailyBonus()
    {
        string script = Path.Combine(Application.persistentDataPath, "script");
        File.WriteAllText(script, "wait 1\nquit\n");
        // Program.Main runs the scripted start with seed 4, and the bonus it credits is 100, not
        // the 250 the other test sees.
        Program.Main(new[] { "--seed", "4", "--script", script, "--data", Application.persistentDataPath });
        Assert.Equal(100, GlobalValues.CoinCounter);
    }

    [Fact]
    public void DailyGoalShowsTheNextSpriteOnEachHomeLoad()
    {
        foreach (var sprite in new[] { "goal_smash", "goal_grow", "goal_collect" })
        {
            Load("HomeScene");
            Assert.Contains("GUI/DailyGoal: sprite " + sprite, Screen());
        }
        // Three loads leave the counter at 3, one increment per load.
        Assert.Equal(3, PlayerPrefs.GetInt("DAILY_GOAL_COUNTER"));
    }
}
