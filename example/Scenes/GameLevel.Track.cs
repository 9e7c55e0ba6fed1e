using System.Collections.Generic;
using System.Reflection;
using Core.Game.PoolSystem;
using UnityEngine;

/// <summary>
/// What the track needs besides the run: the pooled pickups and props of the object system, the
/// first-time tutorial detector riding ahead of the ball, the floating scores, the chocolate shell,
/// snow and the camera's cull distances.
/// </summary>
public static partial class GameLevel
{
    static partial void AddOnTrack(string sceneName)
    {
        // The pool's keys for the objects of this part. "Coins/Coin0" is the coin ChocolateTransmutation drops;
        // TerrainPointBuild asks the pool first, so Block1's point coins are pooled coins too.
        var pool = (List<GlobalPoolElement>)typeof(GlobalPool).GetField("_editor_poolElements", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(GameObject.Find("Level").GetComponent<GlobalPool>());
        foreach (string key in new[] { "Gum", "Chocolate", "MiniChups", "Bomb", "Coins/Coin0" })
            pool.Add(new GlobalPoolElement { Key = key, PooledObject = Resources.Load<GameObject>("Galralia/" + (key == "Coins/Coin0" ? "Coin" : key)) });

        // The project's collision matrix: what the ball smashes moves to layer 11 and flies off through it.
        Physics.IgnoreLayerCollision(0, 11);

        var ball = GameObject.Find("Galralia");
        ball.transform.Find("Mesh").gameObject.tag = "Player";   // `screen` shows where the ball is and how big

        // Sees what lies up to 15 m ahead of the ball (Ignore Raycast: the ball's ground ray passes through it).
        var eye = Kit.Obj("TutorialDetection", ball.transform, new Vector3(0f, 0f, 8f));
        eye.layer = 2;
        Kit.Add<BoxCollider>(eye, J("{'isTrigger':true,'size':[30,20,14]}"));
        Kit.Add<Rigidbody>(eye, J("{'isKinematic':true}"));
        Kit.Add<TutorialDetection>(eye);

        var tips = Kit.Obj("Tooltips");
        Kit.Add<TooltipHelper>(tips, J("{'_scorePrefab':{'resource':'Effects/ScoreText'},'_textTrash':{'ref':''}}"));

        var camera = GameObject.Find("Main Camera");
        Kit.Add<CamCull>(camera);
        var snow = Kit.Obj("Snow", camera.transform, new Vector3(0f, 10f, 20f));
        Kit.Add<ParticleSystem>(snow);
        Kit.Add<SnowMod>(snow);
    }
}
