using Assets.Scripts.Com.Game;
using UnityEngine;

/// <summary>
/// The prototype runner: the ball rolls on by itself down the fragments TerrainGenerator lays one
/// after another, picks things up, grows, and a spike ends the run (lose screen with a restart
/// button). Beside the track: ProtoTerrain with its "generate" OnGUI button, a cubemapped prop.
/// Fragments lie flat (_terrainAngle 0): the stand-in's colliders are boxes that ignore rotation.
/// </summary>
public static class TestScene
{
    public static void Build()
    {
        var player = Kit.Prefab("TestScene/Player");
        player.name = "Player";

        var cam = Kit.Obj("Main Camera", null, new Vector3(0f, 4f, -4f));
        cam.tag = "MainCamera";
        Kit.Add<EnableCameraDepthInForward>(cam);
        Kit.Add<PlayerCamera>(cam, "{\"_player\":{\"ref\":\"Player/Ball\"},\"_delta\":[0,-4,6]}");
        Kit.Add<GCTest>(cam);

        var game = Kit.Obj("Game");
        Kit.Add<GameSceneComParams>(game);
        Kit.Add<AudioSource>(game);
        Kit.Add<SoundController>(game, "{\"_jump\":{\"resource\":\"TestScene/jump\"},\"_jumpEnd\":{\"resource\":\"TestScene/jumpEnd\"},"
            + "\"_coin\":{\"resource\":\"TestScene/coin\"},\"_death\":{\"resource\":\"TestScene/death\"},"
            + "\"_conditionChange\":{\"resource\":\"TestScene/conditionChange\"}}");
        Kit.Add<GameSceneController>(game, "{\"playerController\":{\"ref\":\"Player\"},\"loseScreen\":{\"resource\":\"TestScene/LoseScreen\"}}");
        Kit.Add<TerrainGenerator>(Kit.Obj("Terrain"), "{\"_firstTerrainFragment\":{\"resource\":\"TestScene/FirstFragment\"},"
            + "\"_terrainFragmentsPrefabs\":[{\"resource\":\"TestScene/Fragment\"}],\"_terrainAngle\":0}");

        var chrome = Kit.Obj("Chrome", null, new Vector3(-8f, 1f, 4f));
        Kit.Add<MeshRenderer>(chrome, "{\"m_Materials\":[{\"resource\":\"TestScene/Chrome\"}]}");
        Kit.Add<Cubemapper>(chrome);
        Kit.Add<CubemapperUtil>(chrome, "{\"thisCubemapper\":{\"ref\":\"\"},\"cubemapKeywords\":[\"_Cube\",\"_MainTex\"]}");
        Kit.Prefab("TestScene/ProtoTerrain").name = "ProtoTerrain";
    }
}
