/*
 * Each test loads a level, places prefabs or pool objects at set distances ahead of the ball,
 * advances the game, and then checks HUD text, PlayerPrefs, the ball's state and the objects in
 * the scene. Play marks the tutorial keys before loading. Ahead measures every placement from the
 * ball's position at the moment of the call. Past and Close wait on the running game through
 * Host.RunUntil, each with a time limit. The tests share state through PlayerPrefs and the static
 * singletons ProtoPlayer.instance, GlobalPool.instance, GamePool.instance and
 * AbstractGoal.instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Game.ObjectSystem;
using Core.Game.PoolSystem;
using UnityEngine;
using Xunit;

/// <summary>On the track: pickups, props, catapult, UFO, water, first-time tutorials, sounds, effects.</summary>
public class TrackTests : GameTest
{
    /// <summary>
    /// These are PlayerPrefs keys, and a value of 1 marks a tutorial as seen. The bomb-run test
    /// leaves only the first key unset, and the tutorial test expects all five to be 1 at its end.
    /// </summary>
    static readonly string[] Tutorials = { "BOMBTUTOR", "GENTLEMANTUTOR", "UFOTUTOR", "GUMTUTOR", "CHOCOTUTOR" };


    /// <summary>A level as a player who has seen every tutorial plays it (or not, to meet them).</summary>
    static void Play(string scene = "GameLevel1", bool tutorialsSeen = true)
    {
        // The keys are written before Load, so the new level reads them as already seen. The last
        // tutorial test shows that a level loaded with every key at 1 has no
        // Galralia/TutorialDetection object.
        if (tutorialsSeen)
            foreach (string key in Tutorials) PlayerPrefs.SetInt(key, 1);
        Load(scene);
    }

    /// <summary>
    /// This is re-read from the static instance on each access rather than cached.
    /// </summary>
    static ProtoPlayer Ball => ProtoPlayer.instance;
    static Transform Mesh => Ball.transform.Find("Mesh");
    /// <summary>
    /// GameObject.Find returns null for a missing path, so GetComponent then throws instead of
    /// returning empty text.
    /// </summary>
    static string Hud(string name) => GameObject.Find("HUD/" + name).GetComponent<tk2dTextMesh>().text;
    /// <summary>
    /// Unity appends "(Clone)" to the names of instantiated objects, so only spawned popups match.
    /// </summary>
    static bool Shows(string popup) => GameObject.Find(popup + "(Clone)") != null;
    /// <summary>
    /// Offsets are added to the ball's current x and z, and y is fixed at 1. For example, with the
    /// ball at x 0 and z 100, Ahead(15, 0) gives (0, 1, 115).
    /// </summary>
    static Vector3 Ahead(float z, float x) => new Vector3(Ball.transform.position.x + x, 1f, Ball.transform.position.z + z);

    /// <summary>A prefab put on the track ahead of the ball, as the generators place it.</summary>
    static GameObject Put(string path, float z, float x = 0f) => (GameObject)Object.Instantiate(Resources.Load(path), Ahead(z, x), Quaternion.identity);

    /// <summary>An object of the pool put ahead of the ball, as TerrainPointBuild places it.</summary>
    static AbstractGalraliaObject Pool(string key, float z, float x = 0f)
    {
        // The object comes from the pool under this key, not from a fresh instantiation.
        var obj = GlobalPool.instance.GetObject(key);
        // Init is called last, so it runs on an object that has already been positioned and
        // scaled.
        obj.SetPosition(Ahead(z, x)).SetScale(Vector3.one).Init();
        return obj;
    }

    /// <summary>Runs until the ball is past the object (2 m beyond it).</summary>
    static void Past(Component obj)
    {
        // The 2 m margin lets the ball fully reach the object. For an object at z 115, this waits
        // until PlayerPosZ exceeds 117, with a 20-second limit.
        float z = obj.transform.position.z + 2f;
        Host.RunUntil(() => Ball.PlayerPosZ > z, 20f);
    }
    static void Past(GameObject obj) => Past(obj.transform);

    static void Close(string popup)
    {
        // The popup may appear only some time after the object that opens it is placed, so this
        // waits up to 4 s for it first.
        Host.RunUntil(() => Shows(popup), 4f);
        new Commands().Run("tap CloseButton");
        Host.RunUntil(() => !Shows(popup), 2f);
    }

    [Fact]
    public void CoinsAndMiniChupsGoToTheRunAndTheHud()
    {
        Play();
        // One coin comes from the pool and one from the older prefab, and both must add to the
        // same counter.
        Pool("Coin", 15);
        Put("Coins/Coin0", 20);
        Pool("MiniChups", 25);
        Past(Put("Bonus/MiniChups0", 30));
        Assert.Equal("2", Hud("Coins"));
        Assert.Equal("2", Hud("MiniChups"));
        // The MiniChups count is also written to PlayerPrefs.
        Assert.Equal(2, PlayerPrefs.GetInt("MINICHUPS"));
        Assert.Equal(2, AbstractGoal.instance.CurrentCollect);   // GameLevel1 collects the Bonus group
    }

    [Fact]
    public void AGumPullsThePickupsInReachForItsTime()
    {
        Play();
        // The gum is picked up first, and its pull then applies to the pickups laid after it.
        Pool("Gum", 10);
        var near = Pool("Coin", 25, 5f);
        var nearOld = Put("Coins/Coin0", 30, -5f);
        // This coin is 110 m ahead, out of reach or out of time, so it must stay active where it
        // was placed.
        var far = Pool("Coin", 110, 5f);
        Past(nearOld);
        Assert.Equal("2", Hud("Coins"));
        Assert.False(near.gameObject.activeSelf);
        Assert.False(nearOld.activeSelf);
        Past(far);
        Assert.True(far.gameObject.activeSelf);
        // This assumes the ball's x was 0 when the far coin was placed, because Ahead added 5 to
        // it.
        Assert.Equal(5f, far.transform.position.x);

        // The second gum comes from the older prefab and is checked with a coin 5 m to the side.
        Put("Bonus/Gum0", 10);
        var side = Put("Coins/Coin0", 25, 5f);
        Host.RunUntil(() => !side.activeSelf, 3f);
        Assert.False(side.activeSelf);
    }

    [Fact]
    public void ShardsAndFragmentsGrowTheBallAStageUpToMaxStage()
    {
        Play();
        // Four shards are laid at z offsets 12, 14, 16 and 18.
        for (int i = 0; i < 4; i++) Pool("Shard", 12 + 2 * i);
        // This shard sits 8 m to the side and is not picked up. It only marks where to stop, so
        // the count stays at four.
        Past(Pool("Shard", 20, 8f));
        Assert.Equal("4", Hud("GalraliaParts"));
        // The fifth shard on the track completes a stage: PlayerStage becomes 2, the parts counter
        // resets to 0, and the mesh scale becomes 1.2.
        Past(Pool("Shard", 6));
        Wait(1f);
        Assert.Equal(2, Ball.PlayerStage);
        Assert.Equal("0", Hud("GalraliaParts"));
        Assert.Equal(1.2f, Mesh.localScale.x, 3);
        Assert.Contains("Galralia/Mesh: at", Screen());

        // Five fragments count the same as five shards and grow the ball to stage 3, with a mesh
        // scale of 1.4.
        for (int i = 0; i < 5; i++) Put("GalraliaFragments/GalraliaFragment0", 8 + 2 * i);
        Past(Pool("Shard", 18, 8f));
        Wait(1f);
        Assert.Equal(3, Ball.PlayerStage);
        Assert.Equal(1.4f, Mesh.localScale.x, 3);

        // At MaxStage the parts keep counting but the ball grows no more.
        for (int i = 0; i < 5; i++) Pool("Shard", 8 + 2 * i);
        // Five pool shards plus this one give the "6" parts shown while the stage stays at 3.
        Past(Pool("Shard", 18));
        Assert.Equal(3, Ball.PlayerStage);
        Assert.Equal("6", Hud("GalraliaParts"));
        Assert.Equal(1.4f, Mesh.localScale.x, 3);
    }

    [Fact]
    public void ChocolateTurnsTheBallAndWhatItMeetsIntoCoins()
    {
        Play();
        var tree = Pool("Tree", 40, 8f);
        var hay = Put("Environment/House/Hay", 40, -9f);
        var gentleman = Put("Animals/Gentleman", 40, 12f);
        Put("Bonus/Chocolate0", 8);
        // The nine pool pieces lie at 10, 11.5 and so on up to 22, 1.5 m apart, after the prefab
        // piece at 8.
        for (int i = 0; i < 9; i++) Pool("Chocolate", 10 + 1.5f * i);   // the tenth is a pool piece, as the level lays them
        Host.RunUntil(() => Ball.IsChokolate, 5f);
        Assert.True(Ball.IsChokolate);
        Wait(0.5f);
        var shell = Mesh.Find("ChocoShell(Clone)");
        // Both halves of the shell, A and B, must be shown while the ball is chocolate.
        Assert.True(shell.Find("A").gameObject.activeSelf && shell.Find("B").gameObject.activeSelf);
        Assert.False(tree.gameObject.activeSelf);
        // The tree's coin is matched on x and z only, so its height may differ from the tree's.
        Assert.Contains(Object.FindObjectsOfType<PickableGalraliaObject>(), c => c.ObjectType == GalraliaObjectType.Coin
            && c.transform.position.x == tree.transform.position.x && c.transform.position.z == tree.transform.position.z);
        Assert.True(hay.transform.Find("Bale0/Coin").gameObject.activeSelf);
        Assert.False(hay.transform.Find("Bale0/Hay").gameObject.activeSelf);
        Assert.False(gentleman.activeSelf);

        // After the chocolate time ends, the shell is detached from the mesh and its halves get
        // rigidbodies.
        Wait(10f);
        Assert.False(Ball.IsChokolate);
        Assert.Null(shell.parent);
        Assert.NotNull(shell.Find("A").GetComponent<Rigidbody>());
        Wait(4.5f);
        // Unity's == reports destroyed objects as null, while Assert.Null checks only the C#
        // reference, so the destruction is tested this way.
        Assert.True(shell == null);
    }

    [Fact]
    public void InChocolateTimeTheLevelsFirsAndAGentlemanBecomeCoinsTheBallTakes()
    {
        Play();
        // Reflection reads the private _created array of each ElkaGenerator, and a null array
        // counts as empty.
        var firs = Object.FindObjectsOfType<ElkaGenerator>().SelectMany(g => (GameObject[])typeof(ElkaGenerator)
            .GetField("_created", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g) ?? new GameObject[0]).ToList();   // what the pieces laid so far
        Assert.NotEmpty(firs);
        var gentleman = Put("Animals/Gentleman", 40);
        Put("Bonus/Chocolate0", 8);
        for (int i = 0; i < 9; i++) Pool("Chocolate", 10 + 1.5f * i);
        Host.RunUntil(() => Ball.IsChokolate, 5f);
        Assert.All(firs, fir => Assert.False(fir.activeSelf));
        Past(gentleman);
        Assert.Equal("1", Hud("Coins"));
    }

    [Fact]
    public void AFirLaidInChocolateTimeIsOneCoinAndNoMore()
    {
        Play();
        Vector3 fir = Vector3.zero;
        // The lambda captures fir, so the position assigned in the first pass is the one counted
        // afterwards.
        System.Func<int> coins = () => Object.FindObjectsOfType<ProtoPickableBase>().Count(c => c.Pickable == PickType.Coin
            && c.transform.position.x == fir.x && c.transform.position.z == fir.z);
        for (int time = 0; time < 2; time++)
        {
            // The count is taken before each chocolate time starts, so the second pass compares
            // against the coins already present.
            int before = coins();
            Put("Bonus/Chocolate0", 8);
            for (int i = 0; i < 9; i++) Pool("Chocolate", 10 + 1.5f * i);
            Host.RunUntil(() => Ball.IsChokolate, 5f);
            if (time == 0)
            {
                fir = Put("Environment/Elka/Elka", 40, 10f).transform.position;   // laid while the ball is chocolate
                Assert.Equal(1, coins());
            }
            else
                Assert.Equal(before, coins());   // the next chocolate time makes no second coin of it
            // This waits up to 11 s for the chocolate time to end before the next pass begins.
            Host.RunUntil(() => !Ball.IsChokolate, 11f);
        }
    }

    [Fact]
    public void SmashedPropsScoreFlyAndGoAndTheGoalCountsThem()
    {
        Play("GameLevel2");
        var tree = Pool("Tree", 15);
        var apple = Put("Environment/Tree/Tree0", 25);
        var snowman = Put("Environment/Snowman/Snowman", 35);
        // The spawn point is built in code with IgnoreScale set, then handed to GamePool to fill.
        var point = new GameObject("Point").AddComponent<StaticObjectsSpawnPoint>();
        point.transform.position = Ahead(45, 0);
        point.IgnoreScale = true;
        GamePool.instance.Request(point);
        Past(tree);
        Assert.Contains("Tooltips/ScoreText(Clone): text \"10\"", Screen());
        Past(snowman);
        Assert.Contains("Tooltips/ScoreText(Clone): text \"20\"", Screen());
        Assert.True(snowman.GetComponent<Rigidbody>().velocity.z > 10f);
        Past(point);
        // Meters is subtracted to leave the smash points: 10 for the pool tree, 15 for the apple
        // tree, 20 for the snowman and 10 for the spawned prop, giving 55.
        Assert.Equal(10 + 15 + 20 + 10, int.Parse(Hud("Score")) - int.Parse(Hud("Meters").Split('/')[0]));
        Assert.Equal(1, AbstractGoal.instance.CurrentCollect);   // GameLevel2: beat ten Elka
        Assert.Null(apple.transform.Find("Crown/Apple0"));
        Wait(3f);
        // These again use Unity's == so that destroyed prefabs read as null.
        Assert.True(apple == null && snowman == null && !tree.gameObject.activeSelf);
        Assert.DoesNotContain("ScoreText", Screen());
    }

    [Fact]
    public void ABombCrashesTheBall()
    {
        Play();
        var bomb = Pool("Bomb", 15);
        Host.RunUntil(() => !Ball.IsInGame, 5f);
        Assert.True(GameObject.Find("HUD/ContinueView").activeSelf);
        Assert.False(bomb.gameObject.activeSelf);
        // The fractured ball is expected to split into exactly three rigidbody pieces, each of
        // which must be moving 0.1 s later.
        var pieces = GameObject.Find("Fractured(Clone)").GetComponentsInChildren<Rigidbody>();
        Assert.Equal(3, pieces.Length);
        Wait(0.1f);
        Assert.All(pieces, p => Assert.True(p.velocity.magnitude > 0.1f));
        Wait(6f);    // 4 s of game time, slowed while the continue view waited
        Assert.Null(GameObject.Find("Fractured(Clone)"));
    }

    [Fact]
    public void AnInvulnerableBallSmashesDangersThenAHitShrinksIt()
    {
        Play();
        // Five shards grow the ball to stage 2 before the dangers arrive, so it meets them while
        // shielded.
        for (int i = 0; i < 5; i++) Pool("Shard", 8 + 2 * i);
        var bomb = Put("Animals/Bomb", 25);
        Put("Animals/Gentleman", 28);
        Past(Pool("Bomb", 32));
        Assert.Equal(2, Ball.PlayerStage);    // growing shields the ball for a while
        Assert.True(bomb == null);
        Assert.Contains("Tooltips/ScoreText(Clone): text \"40\"", Screen());

        // This waits 8 s so that the shield from growing has ended before the next hit.
        Wait(8f);
        int stage = Ball.PlayerStage;
        Past(Put("Animals/Gentleman", 15));
        // Hitting a danger without the shield costs one stage and leaves a Fractured object, but
        // the run goes on.
        Assert.Equal(stage - 1, Ball.PlayerStage);
        Assert.NotNull(GameObject.Find("Fractured(Clone)"));
        Assert.True(Ball.IsInGame);
    }

    [Fact]
    public void ACatapultThrowsTheBallAndTheCameraFliesAlong()
    {
        Play();
        var catapult = Put("Environment/Catapult/Catapult", 20);
        catapult.transform.position -= Vector3.up;
        var camera = GameObject.Find("Main Camera").transform;
        Host.RunUntil(() => Ball.PlayerFly, 5f);
        Wait(0.1f);
        Assert.Equal("Throw", catapult.GetComponent<Animator>().currentState);
        Host.RunUntil(() => Ball.transform.position.y > 20f, 3f);
        Assert.True(Ball.PlayerFly);   // the flight goes on past the fly zone
        Wait(1f);
        // During the flight the camera must be within 3 units of (0, 14, -16). After landing it
        // returns to within 0.5 of (0, 4, -8).
        Assert.True(Vector3.Distance(camera.localPosition, new Vector3(0, 14, -16)) < 3f);
        Wait(4f);
        Assert.False(Ball.PlayerFly);
        Assert.InRange(Ball.transform.position.y, 0.5f, 1f);
        Assert.True(Vector3.Distance(camera.localPosition, new Vector3(0, 4, -8)) < 0.5f);
    }

    [Fact]
    public void AGoodUfoCarriesTheBallABadOneKillsIt()
    {
        Play();
        var good = Put("Environment/UFO/UFOGood", 40).transform.Find("UFO");
        // The ball counts as carried once the saucer's parent becomes the ball.
        Host.RunUntil(() => good.transform.parent == Ball.transform, 6f);
        Assert.Equal(Ball.transform, good.transform.parent);
        float z = Ball.PlayerPosZ;
        Wait(7.5f);
        // In 7.5 s of carrying, the ball must cover more than 229 m and then be released.
        Assert.True(Ball.PlayerPosZ > z + 229f);
        Assert.Null(good.transform.parent);
        Assert.True(Ball.IsInGame);

        var bad = Put("Environment/UFO/UFOBad", 40);
        Host.RunUntil(() => !Ball.IsInGame, 6f);
        Assert.False(Ball.IsInGame);
        // A bad saucer ends the run with the ball within 1 unit of its End child.
        Assert.True(Vector3.Distance(Ball.transform.position, bad.transform.Find("End").position) < 1f);
    }

    [Fact]
    public void AGoodUfoTheLevelLaysCarriesTheBallPastItsPieceAndLetsItGoOnTheTrack()
    {
        Play("GameLevel3");
        UfoMain ufo = null;   // the first good saucer the level lays
        // The assignment inside the condition keeps the first good UfoMain found, with a search
        // limit of 60 s.
        Host.RunUntil(() => (ufo = Object.FindObjectsOfType<UfoMain>().FirstOrDefault(u => u.IsGood)) != null, 60f);
        float x = ufo.transform.position.x;
        Host.RunUntil(() => Ball.PlayerPosZ > ufo.transform.position.z - 50f, 30f);
        // Once the ball is within 50 m, it is tilted toward the saucer's side until its x is
        // within 1 unit, and then levelled.
        Do(x > 0 ? "tilt 0.5" : "tilt -0.5");
        Host.RunUntil(() => Mathf.Abs(Ball.transform.position.x - x) < 1f, 5f);
        Do("tilt 0");
        Host.RunUntil(() => ufo.transform.parent == Ball.transform, 5f);
        // The ufo == null check covers a saucer destroyed on the way, and the next assert requires
        // that this did not happen.
        Host.RunUntil(() => ufo == null || ufo.transform.parent == null, 8f);   // 230 m on, past the pieces cleaned on the way
        Wait(1f);
        Assert.True(ufo != null);
        Assert.InRange(Ball.transform.position.y, 0.5f, 1.5f);
        Assert.True(Ball.IsInGame);
        float y = ufo.transform.position.y;
        Wait(3f);
        // Once released, the saucer must rise more than 5 units in 3 s.
        Assert.True(ufo.transform.position.y > y + 5f);
    }

    [Fact]
    public void WaterColoursTheBall()
    {
        Play();
        var water = Put("Environment/Water/Water", 20).GetComponent<ProtoWater>();
        water.transform.position -= Vector3.up;
        // The colour is read before the water so the test can show that it changed.
        var colour = Mesh.GetComponent<Renderer>().material.GetColor("_Color");
        Past(water);
        Assert.NotEqual(colour, water.WaterColor);
        Assert.Equal(water.WaterColor, Mesh.GetComponent<Renderer>().material.GetColor("_Color"));
    }

    [Fact]
    public void ARunOfTheLevelMeetsABombAndItsTutorialOpensOnce()
    {
        // Skip(1) leaves only BOMBTUTOR unset, so the only tutorial left to meet is the bomb one.
        foreach (string key in Tutorials.Skip(1)) PlayerPrefs.SetInt(key, 1);
        Load("GameLevel1");    // nothing put on the track: the level lays it
        Assert.True(Host.RunUntil(() => Shows("DangerBombPopup"), 60f));
        // An open popup holds timeScale at 0, and closing it brings timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("BOMBTUTOR"));
        Close("DangerBombPopup");
        Assert.Equal(1f, Time.timeScale);

        Transform next = null;   // the next bomb the level lays, not yet seen
        // Only bombs more than 16 m ahead count, so a bomb already being passed is not picked. The
        // nearest one by z is chosen.
        Host.RunUntil(() => (next = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Bomb(Clone)"
            && t.position.z > Ball.PlayerPosZ + 16f).OrderBy(t => t.position.z).FirstOrDefault()) != null, 30f);
        Past(next);
        Assert.False(Shows("DangerBombPopup"));
        Assert.True(Ball.IsInGame);
    }

    [Fact]
    public void TutorialsOpenOnceEachResumeWhenNoneIsLeftAndStopWhenAllAreSeen()
    {
        Play(tutorialsSeen: false);
        Pool("Gum", 30, 6f);   // far enough to be full-grown, so both are seen at once
        Put("Bonus/Chocolate0", 30, -6f);
        Host.RunUntil(() => Shows("TutorialChokoPopup"), 4f);
        Assert.True(Shows("TutorialGumPopup"));
        Close("TutorialChokoPopup");
        // Time stays stopped while the gum popup is still open, and resumes only when none is
        // left.
        Assert.Equal(0f, Time.timeScale);
        Close("TutorialGumPopup");
        Assert.Equal(1f, Time.timeScale);

        Put("Animals/Gentleman", 20, 8f);
        Close("DangerGentlemanPopup");
        Put("Environment/UFO/UFOBad", 20, 10f);
        Close("DangerUFOPopup");
        Put("Animals/Bomb", 20, 8f);
        Close("DangerBombPopup");
        Assert.All(Tutorials, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));

        // With all keys at 1, the reloaded level has no tutorial detector.
        Load("GameLevel1");
        Wait(0.1f);
        Assert.Null(GameObject.Find("Galralia/TutorialDetection"));
    }

    [Fact]
    public void PickupsPlayPooledSoundsWhereTheyHappenAndMusicPlaysWhileOn()
    {
        Play();
        var melody = GameObject.Find("LoopMelody").GetComponent<AudioSource>();
        Assert.True(melody.isPlaying);
        Assert.Equal("Game", melody.clip.name);

        var coin = Pool("Coin", 15);
        Host.RunUntil(() => Hud("Coins") == "1", 5f);
        // Single requires exactly one PooledSound, placed where the coin was taken.
        var sound = Object.FindObjectsOfType<PooledSound>().Single();
        Assert.Equal(coin.transform.position, sound.transform.position);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("CollectSound1", sound.GetComponent<AudioSource>().clip.name);
        Wait(1.1f);
        Assert.False(sound.gameObject.activeSelf);
        Pool("Coin", 15);
        Host.RunUntil(() => Hud("Coins") == "2", 3f);
        // The second coin reactivates the same sound object instead of creating a new one.
        Assert.True(sound.gameObject.activeSelf);

        SoundManager.IsSoundActive = false;
        SoundManager.IsMusicActive = false;
        Wait(1.1f);
        Pool("Coin", 15);
        Host.RunUntil(() => Hud("Coins") == "3", 3f);
        // FindObjectsOfType skips inactive objects, so this shows that the inactive sound was not
        // woken with sound off.
        Assert.Empty(Object.FindObjectsOfType<PooledSound>());
        Assert.Equal(0f, melody.volume);
    }

    [Fact]
    public void AFirASnowmanAndAPenguinPlayTheSmashSound()
    {
        Play();
        Put("Environment/Elka/Elka", 15, -1f);
        Put("Environment/Snowman/Snowman", 15);
        Put("Animals/Penguin0", 15, 1f);
        // This counts the audio events recorded by the host for the smash clip, which should occur
        // once for each of the three props.
        System.Func<int> smashes = () => Host.Events.Count(e => e == "Audio play CollectSound3");
        Host.RunUntil(() => smashes() == 3, 3f);
        Assert.Equal(3, smashes());
    }

    [Fact]
    public void TheLevelsEffectsRun()
    {
        var log = new List<string>();
        // Every log line of the run is collected, and the handler is removed before the final
        // check.
        Host.Log += log.Add;
        Play();
        var snow = GameObject.Find("Snow").GetComponent<ParticleSystem>();
        var projector = GameObject.Find("Shadow").GetComponent<Projector>();
        float size = projector.orthographicSize;
        Wait(1f);
        // The shadow projector must follow the ball 5 units above it.
        Assert.Equal(Ball.transform.position + new Vector3(0, 5, 0), projector.transform.position);
        for (int i = 0; i < 5; i++) Pool("Shard", 8 + 2 * i);
        Wait(1.5f);
        // Growing one stage widens the shadow by 0.3.
        Assert.Equal(size + 0.3f, projector.orthographicSize, 3);

        var crown = Put("Environment/Tree/Tree0", 50, 10f).transform.Find("Crown");
        var ufo = Put("Environment/UFO/UFOGood", 60, 12f).transform.Find("UFO/Saucer");
        Wait(1f);
        // The crown's scale must vary within 0.8 to 1.3 and not be exactly 1.
        Assert.InRange(crown.localScale.x, 0.8f, 1.3f);
        Assert.NotEqual(1f, crown.localScale.x);
        Assert.NotEqual(Quaternion.identity, ufo.localRotation);

        Wait(25f);
        // After 25 s the snow emission rate must be either 600 or 200.
        Assert.Contains(snow.emissionRate, new[] { 600f, 200f });
        Host.Log -= log.Add;
        Assert.DoesNotContain(log, line => line.StartsWith("[Exception]") || line.StartsWith("[Error]"));
    }
}
