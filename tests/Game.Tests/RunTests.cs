/*
 * Drives whole runs through the game host and checks them from outside. Scenes load by name, input
 * goes in as Do commands, and time passes through Wait or Host.RunUntil. Results are read back
 * from HUD text meshes, the screen dump, PlayerPrefs and GlobalValues. The helpers find objects by
 * hierarchy path, so every assertion depends on HUD and popup names staying as written, and a
 * popup counts as shown only while its "(Clone)" object is active. Private fields of the track
 * generator, the loader and the difficulty observer are read by reflection through Get, which ties
 * those tests to the field names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The run: GameLevel1..3 and Infinity, the track, the ball, the score, the end of a run, pause.</summary>
public class RunTests : GameTest
{
    public RunTests()
    {
        // xUnit builds a new instance for every test, so each test starts with the tutorials
        // already marked as seen.
        TutorialsSeen();
    }

    static Transform Ball => ProtoPlayer.instance.transform;
    static string Text(string path) => GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
    static string Hud(string name) => Text("HUD/" + name);
    /// <summary>
    /// Mountain levels show "current/goal" and Infinity shows a bare number, and Split('/')[0]
    /// takes the current distance in both cases: "57/2000" gives 57, and so does "57". Any other
    /// text makes int.Parse throw.
    /// </summary>
    static int Meters => int.Parse(Hud("Meters").Split('/')[0]);
    /// <summary>
    /// GameObject.Find skips inactive objects, so a popup that was deactivated rather than
    /// destroyed reads as not shown.
    /// </summary>
    static bool Shows(string popup) => GameObject.Find(popup + "(Clone)") != null;

    /// <summary>Runs until the popup is open and has shown its texts.</summary>
    static bool Opens(string popup, float seconds)
    {
        // The return value reports only whether the popup appeared within the limit. The extra
        // 1/60 s step after it gives the popup one frame to fill its texts before the test reads
        // them.
        bool open = Host.RunUntil(() => Shows(popup), seconds);
        Host.Step(1f / 60f);
        return open;
    }
    /// <summary>
    /// GetField looks up public and non-public instance fields. A renamed field makes it return
    /// null, so the call throws, and a wrong T fails the cast.
    /// </summary>
    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>A crash as an obstacle on the track makes one: a DeadZone just ahead of the ball.</summary>
    static void CrashAhead()
    {
        var rock = new GameObject("Rock");
        rock.tag = "DeadZone";
        // The trigger is placed 3 units along +z from the ball, which is the direction the runs
        // move in these tests.
        rock.transform.position = Ball.position + Vector3.forward * 3f;
        var box = rock.AddComponent<BoxCollider>();
        // As a trigger it does not block the ball, so the run ends through the DeadZone tag when
        // the ball enters it, not through a collision.
        box.isTrigger = true;
        // At 30 wide and 10 high, the box covers the track, so sideways tilt or a jump does not
        // carry the ball around it.
        box.size = new Vector3(30f, 10f, 1f);
    }

    [Fact]
    public void TheBallRunsDownTheTrackByItselfSteersAndJumps()
    {
        Load("GameLevel1");
        Wait(4f);
        // 2000 is the GameLevel1 goal, the same one the pause screen shows as "2000m".
        Assert.Matches(@"^\d+/2000$", Hud("Meters"));
        int meters = Meters;
        // After 4 s the ball has covered 30 to 80 meters, and the score counts at least one point
        // per meter.
        Assert.InRange(meters, 30, 80);
        Assert.True(int.Parse(Hud("Score")) >= meters);

        Do("tilt 0.5");
        Wait(1f);
        float right = Ball.position.x;
        // Half a tilt to the right moves the ball more than 1 unit right within a second. The
        // opposite tilt for 2 s must then carry it more than 3 units back past that point.
        Assert.True(right > 1f);
        Do("tilt -0.5");
        Wait(2f);
        Assert.True(Ball.position.x < right - 3f);
        Do("tilt 0");

        Do("touch 640 360");
        Wait(0.3f);
        // 0.3 s after the tap the ball is above 1.5. Two seconds later it is back at its resting
        // height of 0.6 to 0.8.
        Assert.True(Ball.position.y > 1.5f);
        Wait(2f);
        Assert.InRange(Ball.position.y, 0.6f, 0.8f);

        Wait(20f);
        // Over 300 meters in 20 s means at least 15 meters per second on average.
        Assert.True(Meters > meters + 300);
        // The CameraPKG rig sits at exactly the ball's position, so it moves with the ball every
        // frame.
        Assert.Equal(Ball.position, GameObject.Find("CameraPKG").transform.position);
        // The track is the start piece and four pooled pieces ahead, dressed in the mountain's material.
        var pieces = Object.FindObjectsOfType<TerrainBlock>();
        Assert.Equal(5, pieces.Length);
        // The farthest waypoint lies more than 150 units past the ball, so the track is built well
        // before the ball reaches it.
        Assert.True(pieces.Max(p => p.Waypoint.position.z) > Ball.position.z + 150f);
        Assert.All(pieces, p => Assert.Equal("Trivor", p.transform.Find("mountains00").GetComponent<Renderer>().sharedMaterial.name));
    }

    [Fact]
    public void AJumpIsHeardAsTheJumpSound()
    {
        Load("GameLevel1");
        Wait(2f);
        // No jump sound has been logged before the tap, so the one seen afterwards comes from that
        // tap.
        Assert.DoesNotContain("Audio play PlayerJump", Host.Events);
        Do("touch 640 360");
        Wait(0.3f);
        Assert.Contains("Audio play PlayerJump", Host.Events);

        for (int i = 0; i < 6; i++)   // each tap on another of the six frames that share five physics steps
        {
            Do("wait 1.25");
            Do("touch 640 360");
        }
        Wait(0.3f);
        // One sound from the first tap and six from the loop make 7. A dropped or doubled tap
        // changes the count.
        Assert.Equal(7, Host.Events.Count(e => e == "Audio play PlayerJump"));
    }

    [Fact]
    public void AMountainRunEndsInVictoryWhenTheGoalIsMet()
    {
        Load("GameLevel1");
        // No input is given: the ball runs by itself to the goal, and 120 s bounds the wait.
        Assert.True(Opens("ChallengeCompletePopup", 120f));
        // A timeScale of 0 shows that the challenge popup freezes the run while it is open.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("ChallengeCompletePopup(Clone)/Title: text \"Challenge complete!\"", Screen());
        Do("tap CloseButton");
        Assert.True(Opens("GameVictory", 20f));
        // The challenge popup must be gone within a second of the victory screen appearing.
        Assert.True(Host.RunUntil(() => !Shows("ChallengeCompletePopup"), 1f));

        string score = Hud("Score"), coins = Hud("Coins");
        Assert.Equal("Victory!", Text("GameVictory(Clone)/Title"));
        Assert.Equal("Trivor", Text("GameVictory(Clone)/Mountain"));
        Assert.Equal(score, Text("GameVictory(Clone)/Score"));
        Assert.Equal(Meters.ToString(), Text("GameVictory(Clone)/Distance"));
        Assert.Equal(coins, Text("GameVictory(Clone)/Coins"));
        // The HUD mini chups counter matches the MINICHUPS value saved in PlayerPrefs.
        Assert.Equal(PlayerPrefs.GetInt("MINICHUPS").ToString(), Hud("MiniChups"));
        // The goal was met, so the progress bar is full at 1.
        Assert.Equal(1f, GameObject.Find("GameVictory(Clone)/Progress").GetComponent<tk2dUIProgressBar>().Value);
        // At the end of the run, the coins are saved under COINS and the score under the level's
        // scene name.
        Assert.Equal(int.Parse(coins), PlayerPrefs.GetInt("COINS"));
        Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("GameLevel1"));
        Assert.True(GlobalValues.IsChallengeComplete(LevelsChallengeDictionary.LevelChallenge.Challenge1));

        Do("tap MenuButton");
        Wait(1f);
        Assert.Equal("MenuChoose", Application.loadedLevelName);
        // Level select then shows the new best score and the completion badge.
        Assert.Contains("Score: " + score, Screen());
        Assert.Contains("complete_badge", Screen());
    }

    [Fact]
    public void AMountainRunEndsInGameLoseWithoutTheGoalAndRestarts()
    {
        Load("GameLevel1");
        Do("tilt 1");   // along the side wall, past every coin
        Assert.True(Opens("ChallengeCompletePopup", 120f));
        Do("tap CloseButton");
        Assert.True(Opens("GameLose", 20f));
        Assert.False(Shows("GameVictory"));
        Assert.Equal("Goal not reached", Text("GameLose(Clone)/Title"));
        Assert.Equal("Trivor", Text("GameLose(Clone)/Mountain"));
        Assert.Equal(Hud("Score"), Text("GameLose(Clone)/Score"));
        // With every coin missed, nothing is saved under COINS.
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        // A run that misses its goal still records its score as the level best.
        Assert.Equal(int.Parse(Hud("Score")), GlobalValues.GetScore(LevelsDictionary.Level.GameLevel1));

        Do("tap RestartButton");
        Wait(1f);
        Assert.Equal("GameLevel1", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shows("GameLose"));
        // Restart reloads the level from the start: one second later only 8 to 30 meters are
        // covered, and time runs at 1 again.
        Assert.InRange(Meters, 8, 30);
    }

    [Fact]
    public void InfinityRunsWithoutGoalAndEndsInGameOverOnACrash()
    {
        Load("Infinity");
        Wait(10f);
        // Infinity has no goal, so the Meters text is a bare number.
        Assert.Matches(@"^\d+$", Hud("Meters"));
        Do("tap PauseButton");
        // Infinity opens its own options popup in place of the GameOptions popup used on mountain
        // levels.
        Assert.True(Shows("InfinityOptions"));
        Assert.False(Shows("GameOptions"));
        Do("tap PauseButton");
        Assert.True(Shows("InfinityOptions"));   // covered by the open popup
        Do("tap CloseButton");
        Wait(1f);
        // Closing the popup resumes time.
        Assert.Equal(1f, Time.timeScale);

        CrashAhead();
        Assert.True(Opens("GameLoseInfinity", 10f));
        Assert.Equal("Game over", Text("GameLoseInfinity(Clone)/Title"));
        // Infinity shows "Freeride" where mountain levels show the mountain's name.
        Assert.Equal("Freeride", Text("GameLoseInfinity(Clone)/Mountain"));
        Assert.Equal(Hud("Score"), Text("GameLoseInfinity(Clone)/Score"));
        Assert.Equal(Meters.ToString(), Text("GameLoseInfinity(Clone)/Distance"));
        Assert.Equal(int.Parse(Hud("Coins")), PlayerPrefs.GetInt("COINS"));
        // The Infinity best is stored under GameLevelInfinity, not under the scene name.
        Assert.Equal(int.Parse(Hud("Score")), PlayerPrefs.GetInt("GameLevelInfinity"));
    }

    [Fact]
    public void PauseShowsTheGoalAndControlsAndTheRunningBallFollowsANewScheme()
    {
        Load("GameLevel1");
        Wait(3f);
        Do("tap PauseButton");
        Assert.Equal(0f, Time.timeScale);
        string screen = Screen();
        Assert.Contains("HUD/PauseButton: sprite resume", screen);
        Assert.Contains("GameOptions(Clone)/Goal/Length: text \"2000m\"", screen);
        Assert.Contains("GameOptions(Clone)/Goal/Progress: text \"" + Meters + "/2000\"", screen);
        // The goal bar shows exactly the run progress that MainProto reports.
        Assert.Equal(MainProto.instance.GetRunProgress(), GameObject.Find("GameOptions(Clone)/Goal/Bar").GetComponent<tk2dUIProgressBar>().Value);
        float z = Ball.position.z;
        Wait(2f);
        // While paused, the ball stays at the same z through 2 s of host time.
        Assert.Equal(z, Ball.position.z);

        Do("tap ControlTab");
        // Tilt is the control selected at first. Choosing Tap stores ControlType 1.
        Assert.Contains("GameOptions(Clone)/Controls/Tilt: sprite radio_on", Screen());
        Do("tap Tap");
        Assert.Contains("GameOptions(Clone)/Controls/Tap: sprite radio_on", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("ControlType"));
        Do("tap CloseButton");
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("HUD/PauseButton: sprite pause", Screen());
        Assert.False(Shows("GameOptions"));

        float x = Ball.position.x;
        Input.acceleration = new Vector3(-1f, 0f, 0f);   // tilt no longer steers
        // Full tilt to the left would pull the ball left under tilt control. Under the tap scheme,
        // 60 touches on the right side must still move it more than 1 unit right.
        for (int i = 0; i < 60; i++)
            Do("touch 1000 360");
        Assert.True(Ball.position.x > x + 1f);

        // Going to the background pauses the game and opens the same GameOptions popup as the
        // pause button.
        Do("background");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("GameOptions"));
        Do("tap CloseButton");
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        Do("tap PauseButton");
        Do("tap RestartButton");
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        // A restart from the pause menu brings time back to 1 and the distance back to the start.
        Assert.InRange(Meters, 8, 30);
        Do("tap PauseButton");
        // The pause button still opens the options after a restart.
        Assert.True(Shows("GameOptions"));
    }

    [Fact]
    public void TheLoaderReadsTheTuningAndPicksTheScenesSpawnTable()
    {
        Load("HomeScene");
        var loader = ProtoGameParamsLoader.instance;
        // The tuning read in HomeScene gives a max velocity of 15 and a terrain angle of 0. The
        // upgrade table gives 4 for wrap level 2 and 0 for jump level 0.
        Assert.Equal(15f, loader.game.PlayermaxVelocity);
        Assert.Equal(0f, loader.game.TerrainAngle);
        Assert.Equal(4f, loader.upgradeMods.GetUpgradeParam(UpgradeStoreProductName.WrapUpgrade, 2));
        Assert.Equal(0f, loader.upgradeMods.GetUpgradeParam(UpgradeStoreProductName.JumpUpgrade, 0));
        // The loaded tables are read once here so that later scene loads can be compared against
        // these same objects.
        var tables = Get<List<LoadedSpawnTable>>(loader, "_allSpawnTables");

        Load("GameLevel2");
        // A scene load keeps the same loader, and exactly one loader exists afterwards.
        Assert.Same(loader, ProtoGameParamsLoader.instance);
        Assert.Single(Object.FindObjectsOfType<ProtoGameParamsLoader>());
        Assert.Same(tables.Single(t => t.tableName == "spawnGameLevel2").table, loader.GetSpawnTable());
        // On mountain levels, difficulties 0 to 9 each have objects; the Infinity loop below
        // checks 0 to 19.
        for (int d = 0; d <= 9; d++)
            Assert.NotEmpty(loader.GetSpawnTable().GetObjectCollection(d).Objects);

        var seen = new HashSet<string>();
        for (int i = 0; i < 12; i++)
        {
            Load("Infinity");
            seen.Add(tables.Single(t => t.table == loader.GetSpawnTable()).tableName);
            for (int d = 0; d <= 19; d++)
                Assert.NotEmpty(loader.GetSpawnTable().GetObjectCollection(d).Objects);
        }
        // Over twelve loads of Infinity, more than one table is chosen, and every chosen table is
        // a spawnInfinity one.
        Assert.True(seen.Count > 1);
        Assert.All(seen, name => Assert.StartsWith("spawnInfinity", name));
    }

    [Fact]
    public void TheTrackRecyclesItsPiecesRaisesDifficultyEndsAndPutsAStuckBallBack()
    {
        Load("GameLevel1");
        var gen = BaseTerrainGen.instance;
        int changes = 0;
        // Counts each time the generator moves a piece forward.
        gen.OnTerrainChanged += block => changes++;
        // Difficulty starts at 1.
        Assert.Equal(1, Get<int>(DifficultyObserver.instance, "_currentDifficulty"));
        Assert.True(Host.RunUntil(() => changes == 10, 60f));
        Wait(0.1f);
        var stack = Get<TerrainBlock[]>(gen, "_terrainStack");
        Assert.All(stack, b => Assert.True(b.gameObject.activeSelf));
        // The stack pieces form a chain: each one starts at the previous piece's waypoint.
        for (int i = 1; i < stack.Length; i++)
            Assert.Equal(stack[i - 1].Waypoint.position, stack[i].transform.position);
        var pool = Get<List<TerrainBlock>>(gen, "_terrainPool");
        Assert.Equal(6, pool.Count);
        // The pool holds 6 pieces, and its active ones are exactly the pieces in the stack.
        // Sorting both sides by instance id makes the comparison ignore order.
        Assert.Equal(stack.OrderBy(b => b.GetInstanceID()), pool.Where(b => b.gameObject.activeSelf).OrderBy(b => b.GetInstanceID()));
        // After ten piece changes, difficulty has reached 3.
        Assert.Equal(3, Get<int>(DifficultyObserver.instance, "_currentDifficulty"));

        Assert.True(Host.RunUntil(() => changes == 19, 60f));
        var end = GameObject.Find("End(Clone)");
        // At the 19th change, the End piece sits on the last waypoint of the stack.
        Assert.Equal(Get<TerrainBlock[]>(gen, "_terrainStack").Last().Waypoint.position, end.transform.position);
        Wait(3f);
        // Three more seconds bring no further change, so the track stops growing after the end.
        Assert.Equal(19, changes);

        // A wall across the track: the ball stops and is put back on its piece four seconds later.
        var wall = new GameObject("Wall");
        wall.transform.position = Ball.position + new Vector3(0f, 0f, 12f);
        wall.transform.localScale = new Vector3(30f, 10f, 1f);
        wall.AddComponent<BoxCollider>();
        // The reset position is read before the wall stops the ball. The ball must come back
        // within 1 unit of it in 8 s.
        Vector3 reset = gen.CurrentTerrainBlock.GalraliaResetPos;
        Assert.True(Host.RunUntil(() => Vector3.Distance(Ball.position, reset) < 1f, 8f));
    }

    [Fact]
    public void TheBestScoreOnlyRisesAndEveryRunsCoinsAreKept()
    {
        Load("GameLevel1");
        Wait(12f);
        Object.FindObjectOfType<GameInterfaceGUI>().GetGUIParams().BackButton.gameObject.SetActive(true);   // the HUD keeps it hidden
        Do("tap BackButton");
        // The back button has already added the run's coins to the global counter.
        Assert.True(GlobalValues.CoinCounter > 0);
        CrashAhead();
        Assert.True(Opens("GameLose", 10f));
        int best = int.Parse(Hud("Score")), coins = int.Parse(Hud("Coins"));
        Assert.True(coins > 0);
        Assert.Equal(best, GlobalValues.GetScore(LevelsDictionary.Level.GameLevel1));
        Assert.False(GlobalValues.IsChallengeComplete(LevelsChallengeDictionary.LevelChallenge.Challenge1));
        Assert.Equal(coins, GlobalValues.CoinCounter);   // the back button saved them first, the end adds none twice

        Do("tap RestartButton");
        Wait(6f);
        CrashAhead();
        Assert.True(Opens("GameLose", 10f));
        // The second run scores lower, so the stored best keeps the first score.
        Assert.True(int.Parse(Hud("Score")) < best);
        Assert.Equal(best, GlobalValues.GetScore(LevelsDictionary.Level.GameLevel1));
        // The coins of both runs add up in the counter.
        Assert.Equal(coins + int.Parse(Hud("Coins")), GlobalValues.CoinCounter);
    }
}
