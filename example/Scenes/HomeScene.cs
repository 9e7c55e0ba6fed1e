using UnityEngine;

/// <summary>
/// The home screen: the camera comes down, the GUI animates in ("Anim" clip, whose event calls
/// GUIAnimEnd), "Loading..." pulses and level select loads. The daily bonus banner and the daily
/// goal teaser sit on it.
/// </summary>
public static class HomeScene
{
    public static void Build()
    {
        Managers.AddAll();
        var cam = Kit.Obj("Main Camera");
        cam.tag = "MainCamera";
        Kit.Add<Camera>(cam);
        Kit.Add<LevelChanger>(Kit.Obj("LevelChanger"));

        var gui = Kit.Obj("GUI");
        Kit.Add<Animator>(gui).AddEvent("Anim", 1f, "GUIAnimEnd");
        Kit.Sprite(Kit.Obj("Logo", gui.transform), "logo");
        Kit.Label("Loading", gui.transform, "MainScreen.loading", new Vector3(0f, -3f, 0f)).GetComponent<tk2dTextMesh>().color = new Color(1, 1, 1, 0);
        Kit.Add<HomeSceneGUIAnimation>(gui, "{\"_loadingTextMesh\":{\"ref\":\"GUI/Loading\"}}");
        var goal = Kit.Obj("DailyGoal", gui.transform, new Vector3(3f, -1f, 0f));
        Host.Set(Kit.Add<HomeSceneDailyGoal>(goal), "_sprite", Kit.Sprite(goal, "goal_collect", "goal_smash", "goal_grow"));

        Kit.Add<HomeSceneMenuController>(Kit.Obj("MenuController"), "{\"_cameraPositions\":[{\"SceneCameraPos\":[0,12,-10]},"
            + "{\"SceneCameraPos\":[0,0,-10]}],\"_GIUAnimator\":{\"ref\":\"GUI\"}}");

        var bonus = Kit.Obj("DailyBonus");
        Kit.Obj("Init", bonus.transform, new Vector3(0f, 8f, 0f));
        Kit.Obj("End", bonus.transform, new Vector3(0f, 3f, 0f));
        Kit.Add<DailyBounuses>(bonus, "{\"bonuses\":[{\"bonus\":\"Coin\",\"count\":100},{\"bonus\":\"Coin\",\"count\":250},"
            + "{\"bonus\":\"MiniChups\",\"count\":1}],\"_bannerPrefab\":{\"resource\":\"DailyBonusBanner\"},"
            + "\"_initPoint\":{\"ref\":\"Init\"},\"_endPoint\":{\"ref\":\"End\"}}");
    }
}
