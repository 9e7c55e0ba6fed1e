using Core.Game.PoolSystem;
using UnityEngine;

/// <summary>
/// The run scenes: GameLevel1..3 and Infinity. The ball, the track generator, the level's goal, the
/// camera and the HUD are here; what goes on the track, the continue view and the social view are
/// added by files of their own.
/// </summary>
public static partial class GameLevel
{
    public static void Build(string sceneName)
    {
        Managers.AddAll();
        AddRun(sceneName);
        AddOnTrack(sceneName);
        AddContinue(sceneName);
        AddSocial(sceneName);
    }

    static partial void AddOnTrack(string sceneName);
    static partial void AddContinue(string sceneName);
    static partial void AddSocial(string sceneName);

    /// <summary>The level's goal, by scene: Infinity, then GameLevel1..3 (track length in pieces of 90 m).</summary>
    static readonly string[] Goals =
    {
        "{'_goalT':'Run'}",
        "{'_goalT':'Collect','_needObjGroup':'Bonus','_needToCollect':15,'TrackLength':19,'MetersTrackLength':2000}",
        "{'_goalT':'Beat','_gameids':'Elka','_needToCollect':10,'TrackLength':52,'MetersTrackLength':5000,'StartDifficulty':2}",
        "{'_needGalraliaSize':'Double','TrackLength':85,'MetersTrackLength':8000,'StartDifficulty':3}",
    };

    static string J(string json)
    {
        return json.Replace('\'', '"');
    }

    // Creation order is the order of Awake and Start: the ball before everything that listens to it,
    // the difficulty before the goal, the goal and pools before the track, the track before the camera.
    static void AddRun(string sceneName)
    {
        int level = sceneName == "Infinity" ? 0 : sceneName[sceneName.Length - 1] - '0';

        var shadow = Kit.Obj("Shadow");
        Kit.Add<Projector>(shadow);
        Kit.Add<ShadowFollower>(shadow, J("{'_mProject':{'ref':''},'_correction':[0,5,0],'_deltaOrtho':0.3}"));

        var ball = Kit.Obj("Galralia", null, new Vector3(0f, 1f, 8f));
        Kit.Add<MeshRenderer>(Kit.Obj("Mesh", ball.transform));
        Kit.Add<MeshRenderer>(Kit.Obj("Alpha", ball.transform));
        Kit.Obj("Wrap", ball.transform).SetActive(false);
        Kit.Add<CharacterController>(ball, "{\"height\":1}");
        Kit.Add<ProtoPlayer>(ball, J("{'_galraliaRenderer':{'ref':'Mesh'},'_alphaGalralia':{'ref':'Alpha'},'_galraliaWrap':{'ref':'Wrap'},"
            + "'_myShadow':{'ref':'Shadow'},'_fracturedPrefab':{'resource':'Effects/Fractured'},"
            + "'_chokoladeGalraliaPrefab':{'resource':'Effects/ChocoShell'},'_deadEffect':{'resource':'Effects/BeatEffect'}}"));
        Kit.Add<ProtoPlayerCharacterController>(ball, J("{'_player':{'ref':''},'_galraliaMesh':{'ref':'Mesh'},'_gravitation':20}"));

        var manager = Kit.Obj("Level");
        Kit.Add<DifficultyObserver>(manager);
        if (level == 3)
            Kit.Add<AppearanceGoal>(manager, J(Goals[level]));
        else
            Kit.Add<BasicGoal>(manager, J(Goals[level]));
        Kit.Add<MainProto>(manager, J("{'_levelID':'" + (level == 0 ? "GameLevelInfinity" : sceneName) + "'}"));
        Kit.Add<GlobalPool>(manager, J("{'_editor_poolElements':[{'Key':'Coin','PooledObject':{'resource':'Galralia/Coin'}},"
            + "{'Key':'Shard','PooledObject':{'resource':'Galralia/Shard'}},{'Key':'Tree','PooledObject':{'resource':'Galralia/Tree'}}]}"));
        // GamePool's resources as the scene gives them: the coin a prop turns into in chocolate time (found by GameID) and the fir.
        Kit.Add<GamePool>(manager, J("{'_resources':[{'Path':'Coins/Coin0','GameID':'Coin0','LoadedPrefab':{'resource':'Coins/Coin0'},'Avaliable':[],'InUse':[]},"
            + "{'Path':'Environment/Elka/Elka','GameID':'Elka','LoadedPrefab':{'resource':'Environment/Elka/Elka'},'Avaliable':[],'InUse':[]}]}"));
        // Terrain points: 3 is a danger, 4 a ride or a prop (the pieces set them off the middle of the track).
        Kit.Add<PointResourceManager>(manager, J("{'_resources':[{'PointID':1,'ResPath':['Environment/Snowman/Snowman']},"
            + "{'PointID':3,'ResPath':['Animals/Bomb','Animals/Bomb','Animals/Gentleman','Environment/UFO/UFOBad']},"
            + "{'PointID':4,'ResPath':['Environment/Catapult/Catapult','Environment/UFO/UFOGood','Environment/Water/Water','Environment/Tree/Tree0']}]}"));
        Kit.Add<LevelChanger>(manager);

        Kit.Obj("StartPos");
        var flyZone = Kit.Obj("FlyZone", null, new Vector3(0f, -100f, 0f));
        flyZone.tag = "FlyZone";
        Kit.Add<BoxCollider>(flyZone, J("{'isTrigger':true,'size':[30,1,30]}"));
        Kit.Add<BaseTerrainGen>(Kit.Obj("TerrainGen"), J("{'_terrainPrefabs':[{'resource':'Terrain/Block0'},{'resource':'Terrain/Block1'}],"
            + "'_terrainCount':3,'_initPos':{'ref':'StartPos'},'_flyZone':{'ref':'FlyZone'},"
            + "'_startTerrainPrefab':{'resource':'Terrain/Start'},'_endTerrainPrefab':{'resource':'Terrain/End'}}"));

        var cameras = Kit.Obj("CameraPKG");
        Kit.Obj("LookPoint", cameras.transform, new Vector3(0f, 0f, 6f));
        var camera = Kit.Obj("Main Camera", cameras.transform, new Vector3(0f, 4f, -8f));
        camera.tag = "MainCamera";
        Kit.Add<Camera>(camera);
        Kit.Add<NextGenPlayerCamera>(camera, J("{'_lookPoint':{'ref':'CameraPKG/LookPoint'},'_camPKG':{'ref':'CameraPKG'},"
            + "'_cachedPlayerTransform':{'ref':'Galralia'},'_transf':[{'CamPos':[0,4,-8],'LookPointPos':[0,0,6]},{'CamPos':[0,14,-16],'LookPointPos':[0,0,12]}]}"));

        AddHud();
    }

    static void AddHud()
    {
        // Behind the start, so the buttons' colliders are never in the ball's way.
        var hud = Kit.Obj("HUD", null, new Vector3(0f, 0f, -50f));
        foreach (string name in new[] { "Score", "Meters", "Coins", "GalraliaParts", "MiniChups" })
            Kit.Add<tk2dTextMesh>(Kit.Obj(name, hud.transform)).text = "0";
        Kit.Add<InterfaceValuesView>(hud.transform.Find("MiniChups").gameObject, J("{'_displayView':'MiniTorvoto','_label':{'ref':'MiniChups'}}"));

        var pause = Kit.Obj("PauseButton", hud.transform);
        Kit.Add<tk2dSprite>(pause, J("{'spriteNames':['','','','','resume','pause'],'_spriteId':5}"));
        Kit.Add<GamePauseButton>(pause, J("{'_sprite':{'ref':'PauseButton'}}"));
        foreach (string name in new[] { "RestartScreen", "BackButton" })
        {
            var item = Kit.Obj(name, hud.transform);
            Kit.Add<tk2dUIItem>(item);
            item.SetActive(false);
        }

        // Shown by MainProto while a crash waits for a continue; the continue part fills it in.
        var cont = Kit.Obj("ContinueView", hud.transform);
        Kit.Obj("Base", cont.transform);
        Kit.Obj("Additional", cont.transform);
        Kit.Add<tk2dUIProgressBar>(Kit.Obj("Bar", cont.transform));
        Kit.Add<tk2dTextMesh>(Kit.Obj("Cost", cont.transform));
        Kit.Add<GameContinueView>(cont, J("{'_baseView':{'ref':'ContinueView/Base'},'_additionalView':{'ref':'ContinueView/Additional'},'_progressBar':{'ref':'ContinueView/Bar'},'_miniChupsCostLabels':[{'ref':'ContinueView/Cost'}]}"));
        cont.SetActive(false);

        Kit.Add<QuestGUI>(hud);
        Kit.Add<GameInterfaceGUI>(hud, J("{'_params':{'Score':{'ref':'Score'},'Coins':{'ref':'Coins'},'GalraliaParts':{'ref':'GalraliaParts'},"
            + "'MiniChups':{'ref':'MiniChups'},'Meters':{'ref':'Meters'},'RestartScreen':{'ref':'RestartScreen'},'BackButton':{'ref':'BackButton'},"
            + "'PauseButton':{'ref':'PauseButton'},'ContinueView':{'ref':'ContinueView'}}}"));
    }
}
