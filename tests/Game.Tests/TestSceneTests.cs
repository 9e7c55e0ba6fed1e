/*
 * Exercises the prototype runner in TestScene, where the ball is at Player/Ball and fragments
 * spawn under Terrain, along with the developer tools in that scene. The tests rely on the scene's
 * fixed layout. First reads the first fragment's children by path, and the start at z 2 and the
 * later fragments at 20 and 40 come from that layout. Lost checks the screen dump for the lose
 * text rather than any game state. Some tests change the scene first, trimming the player's scale
 * conditions by reflection or building a spike with Kit, and then let time pass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Com.Game;
using UnityEngine;
using Xunit;

/// <summary>The prototype runner (TestScene) and the developer tools that live in it.</summary>
public class TestSceneTests : GameTest
{
    private static Transform Ball
    {
        // A renamed or inactive ball makes Find return null, so .transform throws.
        get { return GameObject.Find("Player/Ball").transform; }
    }

    private static GameObject First(string child)
    {
        return GameObject.Find("Terrain/FirstFragment(Clone)/" + child);
    }

    private static bool Lost()
    {
        return Screen().Contains("text \"You lose\"");
    }

    [Fact]
    public void BallRollsOnAndANewFragmentFollowsEachEnd()
    {
        Load("TestScene");
        Assert.Equal(2f, Ball.position.z);
        Wait(5f);
        Assert.True(Ball.position.z > 25f);
        var fragments = GameObject.Find("Terrain").transform.Cast<Transform>();
        // The ball starts at z 2 and passes 25 within 5 s. By then only the fragments at z 20 and
        // 40 remain under Terrain.
        Assert.Equal(new[] { "Fragment(Clone)@20", "Fragment(Clone)@40" }, fragments.Select(f => f.name + "@" + f.position.z));
    }

    [Fact]
    public void BallGrowsAsItCollectsGalraliaFragments()
    {
        Load("TestScene");
        Assert.Equal(1f, Ball.localScale.x);
        Wait(4f);
        // Each growth step adds 0.5 to the scale, four seconds apart: 1, then 1.5, then 2.
        Assert.Equal(1.5f, Ball.localScale.x);
        Wait(4f);
        Assert.Equal(2f, Ball.localScale.x);
    }

    [Fact]
    public void AtTheBiggestSizeMoreFragmentsKeepIt()
    {
        Load("TestScene");
        var conditions = (List<PlayerScaleCondition>)typeof(PlayerController).GetField("_playerConditions", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Object.FindObjectOfType<PlayerController>());
        // RemoveRange keeps the first two conditions, so a list of 4 loses 2.
        conditions.RemoveRange(2, conditions.Count - 2);   // a player whose biggest size is the second
        var log = new List<string>();
        Host.Log += log.Add;
        Wait(12f);
        Host.Log -= log.Add;
        Assert.Equal(1.5f, Ball.localScale.x);
        // Fragments picked up at the top size leave the scale at 1.5 and log no exception.
        Assert.DoesNotContain(log, l => l.StartsWith("[Exception]"));
    }

    [Fact]
    public void CoinOnThePathIsTakenWithItsSound()
    {
        Load("TestScene");
        Wait(2f);
        var sound = Object.FindObjectOfType<SoundController>().GetComponent<AudioSource>();
        // The coin past z 20 is the one on the ball's path; Single throws unless there is exactly
        // one.
        var coin = Object.FindObjectsOfType<ObstacleCoin>().Single(c => c.transform.position.z > 20f);
        Assert.False(sound.isPlaying);
        Assert.True(Host.RunUntil(() => sound.isPlaying, 5f));
        // Unity's overloaded == reports a destroyed object as null, so this checks that the coin
        // was taken.
        Assert.True(coin == null);
    }

    [Fact]
    public void GumMagnetPullsInACoinBesideThePath()
    {
        Load("TestScene");
        Assert.NotNull(First("SideCoin"));
        Wait(1.5f);
        // Within 1.5 s the gum is picked up and the side coin is pulled in; both are destroyed.
        Assert.Null(First("Gum"));
        Assert.Null(First("SideCoin"));
    }

    [Fact]
    public void WrapSwitchesTheMagnetOff()
    {
        Load("TestScene");
        Wait(3f);
        Assert.True(Ball.position.z > 16f);
        Assert.Null(First("Wrap"));
        // Once the wrap is taken, the magnet no longer pulls in SideCoin2.
        Assert.NotNull(First("SideCoin2"));
    }

    [Fact]
    public void SpikeEndsTheRunWithTheLoseScreen()
    {
        Load("TestScene");
        Assert.False(Lost());
        Assert.True(Host.RunUntil(Lost, 30f));
        float z = Ball.position.z;
        Wait(1f);
        // After the loss the ball stays still, its mesh is hidden and a particle system is
        // present.
        Assert.Equal(z, Ball.position.z);
        Assert.False(Ball.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.NotNull(Object.FindObjectOfType<ParticleSystem>());
        Assert.Contains("Restart: text \"Restart\", [tap]", Screen());
    }

    [Fact]
    public void RestartButtonLoadsTheSceneAgain()
    {
        Load("TestScene");
        Host.RunUntil(Lost, 30f);
        Do("tap Restart");
        Assert.False(Lost());
        // Restart puts the ball back at z 2, and within a second it is rolling again.
        Assert.Equal(2f, Ball.position.z);
        Wait(1f);
        Assert.True(Ball.position.z > 6f);
    }

    [Fact]
    public void GenerateButtonRefillsProtoTerrain()
    {
        Load("TestScene");
        Assert.Contains("generate", GUI.Buttons);
        Assert.Empty(Object.FindObjectsOfType<TBHSpike>());
        GUI.Press("generate");
        Wait(0.2f);
        var props = Object.FindObjectsOfType<TBHSpike>();
        // Generate spawns two spikes under ProtoTerrain.
        Assert.Equal(2, props.Length);
        Assert.All(props, p => Assert.Equal("ProtoTerrain", p.transform.parent.parent.name));
        GUI.Press("generate");
        Wait(0.2f);
        // A second press destroys the earlier spikes and spawns two new ones.
        Assert.All(props, p => Assert.True(p == null));
        Assert.Equal(2, Object.FindObjectsOfType<TBHSpike>().Length);
    }

    [Fact]
    public void DevToolsRunWithoutFaults()
    {
        var log = new List<string>();
        Host.Log += log.Add;
        Load("TestScene");
        Debugger.Log("nothing");
        Wait(2f);
        var cam = Camera.main;
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        // The camera stays within 0.5 of the point 4 up and 6 behind the ball.
        Assert.True(Vector3.Distance(Ball.position + new Vector3(0f, 4f, -6f), cam.transform.position) < 0.5f);
        var chrome = GameObject.Find("Chrome");
        // The chrome object's material shows the Cubemapper's render texture.
        Assert.Same(chrome.GetComponent<Cubemapper>().GetRenderTexture(), chrome.GetComponent<Renderer>().materials[0].GetTexture("_MainTex"));
        Host.Log -= log.Add;
        // Every logged line must be an audio event; any other log or exception fails the test.
        Assert.DoesNotContain(log, l => !l.StartsWith("[Event] Audio play "));
    }

    [Fact]
    public void OnlyASolidHitByThePlayerKills()
    {
        Load("TestScene");
        var spike = Kit.Obj("Spike", null, new Vector3(0f, 0.5f, 4f));
        Kit.Add<BoxCollider>(spike, "{\"isTrigger\":true}");
        Kit.Add<ObstacleKiller>(spike);
        Wait(1f);
        // A trigger spike lets the ball roll through it.
        Assert.True(Ball.position.z > 5f);
        Ball.tag = "Untagged";
        spike.GetComponent<Collider>().isTrigger = false;
        spike.transform.position = Ball.position + new Vector3(0f, 0f, 2f);
        Wait(1f);
        Assert.False(Lost());
        // A solid spike then stops the untagged ball in front of it without ending the run.
        Assert.True(Ball.position.z < spike.transform.position.z);
    }
}
