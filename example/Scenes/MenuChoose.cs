/*
 * Builds the level-select scene from code. Build first adds the persistent managers, then the
 * camera, the four mountain cards, the GUI and its buttons, and the swipe and menu controllers.
 * Last come the social, platform and options parts. Objects are linked either by name inside the
 * JSON (a "ref" such as "GUI" or "Swype") or by Host.Set on a private field. AddSocial finds "GUI"
 * and "Mountains/<card>" with GameObject.Find when it runs, so it has to come after those objects
 * are built.
 */
using UnityEngine;

/// <summary>
/// Level select. The swipe positions are 0, -1, -2 (Trivor, Rakaposhi, Everest) and -3 (free ride):
/// position -k shows the card at x = 15.36 * k of the "Mountains" layer. The social, platform and
/// options parts add their objects in files of their own (the store's two buttons are here).
/// </summary>
public static partial class MenuChoose
{
    public static void Build()
    {
        // Because MenuChoose is in Managers.MenuScenes, AddSound adds a MenuMelody here only when
        // no other menu scene has left one behind.
        Managers.AddAll();
        var cam = Kit.Obj("Main Camera", null, new Vector3(0, 0, -10));
        cam.tag = "MainCamera";
        Kit.Add<Camera>(cam, "{\"orthographic\":true}");
        Kit.Add<tk2dUICamera>(cam);
        Kit.Add<LevelChanger>(Kit.Obj("LevelChanger"));

        // Card k sits at x = 15.36 * k, so Everest (k = 2) is at x = 30.72.
        var mountains = Kit.Obj("Mountains").transform;
        Card(mountains, "Trivor", 0, "Challenge1", "GameLevel1");
        Card(mountains, "Rakaposhi", 1, "Challenge2", "GameLevel2");
        Card(mountains, "Everest", 2, "Challenge3", "GameLevel3");
        Card(mountains, "Freeride", 3, "Infinity", "GameLevelInfinity");
        // Back is an empty object used only as a swipe layer. Its SwypeKoef of 0.5 makes it move
        // half as far as the cards.
        Kit.Obj("Back", null, new Vector3(0, 0, 10));

        var gui = Kit.Obj("GUI");
        Kit.Add<Animator>(gui).AddEvent("Anim", 2.5f, "GUIAnimEnd");
        Kit.Add<MenuChooseGUIAnimation>(gui);
        Kit.Label("Title", gui.transform, "MainScreen.challenges", new Vector3(0, 4, 0));
        // The ride button gets its _cameraController later, once Swype exists.
        var ride = Kit.Add<MenuChooseButtonToRide>(Kit.Obj("RideButton", gui.transform, new Vector3(7, -4, 0)));
        Kit.Add<PopupShowButton>(Kit.Obj("OpenShop", gui.transform, new Vector3(7, 4, 0)), "{\"_popupType\":\"Shop\"}");
        Kit.Add<PopupShowButton>(Kit.Obj("OpenUpgradeStore", gui.transform, new Vector3(-7, 4, 0)), "{\"_popupType\":\"UpgradeStore\"}");

        // The flag: nothing in the game calls Show, so it stays hidden.
        var flag = Kit.Add<MenuChooseFlagController>(Kit.Obj("Flag", gui.transform, new Vector3(-7, -4, 0)));
        // The flag sprites and label start at alpha 0.
        Host.Set(flag, "_backSprite", Sprite(flag.transform, "FlagBack", "flag_back", false));
        Host.Set(flag, "_frontSprite", Sprite(flag.transform, "FlagFront", "flag_front", false));
        Host.Set(flag, "_label", Kit.Add<tk2dTextMesh>(Kit.Obj("FlagLabel", flag.transform), "{\"color\":[1,1,1,0]}"));

        // The four level names are in the same order as the cards, and each matches the level that
        // card's play button loads.
        var swype = Kit.Add<MenuChooseCameraSwype>(Kit.Obj("Swype"), "{\"_leftBorder\":0,\"_rigthBorder\":-3,\"_ridePos\":-3," +
            "\"_swypeLayers\":[{\"LayerName\":\"Mountains\",\"SwypeTransform\":{\"ref\":\"Mountains\"},\"SwypeKoef\":1}," +
            "{\"LayerName\":\"Back\",\"SwypeTransform\":{\"ref\":\"Back\"},\"SwypeKoef\":0.5}]," +
            "\"_levelsAtCurrenPos\":[\"GameLevel1\",\"GameLevel2\",\"GameLevel3\",\"GameLevelInfinity\"],\"_GUIAnimator\":{\"ref\":\"GUI\"}}");
        Host.Set(ride, "_cameraController", swype);
        // The one listed camera position is the camera's own start, (0, 0, -10).
        Kit.Add<MenuChooseMenuController>(Kit.Obj("MenuController"), "{\"_cameraPositions\":[{\"SceneCameraPos\":[0,0,-10]}]," +
            "\"_GIUAnimator\":{\"ref\":\"GUI\"},\"_cameraController\":{\"ref\":\"Swype\"}}");

        AddSocial();
        AddPlatform();
        AddOptions();
    }

    static partial void AddSocial();
    static partial void AddPlatform();
    static partial void AddOptions();

    /// <summary>A mountain card: name, "score: N", id, complete badge and its play button "Play" + name.</summary>
    static void Card(Transform layer, string name, int k, string challenge, string level)
    {
        var t = Kit.Obj(name, layer, new Vector3(15.36f * k, 0, 0)).transform;
        // _challenge gives the card's challenge id, for example "Challenge3" for Everest.
        var view = Kit.Add<MenuChooseLevelsChallengeView>(t.gameObject, "{\"_challenge\":\"" + challenge + "\"}");
        Host.Set(view, "_mountainName", Kit.Add<tk2dTextMesh>(Kit.Obj("Name", t, new Vector3(0, 3, 0))));
        Host.Set(view, "_mountainScore", Kit.Add<tk2dTextMesh>(Kit.Obj("Score", t, new Vector3(0, 2, 0))));
        Host.Set(view, "_mountainId", Kit.Add<tk2dTextMesh>(Kit.Obj("Id", t, new Vector3(-3, 3, 0))));
        Host.Set(view, "_completeBadge", Sprite(t, "Complete", "complete_badge", true).gameObject);

        // The play object's name is "Play" plus the card name, for example "PlayTrivor".
        var play = Kit.Obj("Play" + name, t, new Vector3(0, -3, 0));
        var label = Kit.Add<tk2dTextMesh>(Kit.Obj("Label", play.transform));
        // Every play button asks for an ad with its level load. For the "ru" language the label is
        // scaled to 0.8.
        var button = Kit.Add<MenuChoosePlayLevelButton>(play, "{\"_loadConfig\":{\"Level\":\"" + level + "\",\"ShowAD\":true}," +
            "\"_loadTextParams\":[{\"LanguageID\":\"ru\",\"Scale\":[0.8,0.8,1],\"UseScale\":true}]}");
        Host.Set(button, "_buttonLabel", label);
        Host.Set(button, "_localizedText", Kit.Add<LocalizedTextMeshFontChanger>(label.gameObject));
        Host.Set(button, "_openedGO", Sprite(play.transform, "Opened", "button_play", true).gameObject);
        // Cost sits under Locked, so if the button deactivates _lockedGO, the cost label is hidden
        // with it.
        var locked = Sprite(play.transform, "Locked", "button_locked", true).transform;
        Host.Set(button, "_lockedGO", locked.gameObject);
        Host.Set(button, "_costLabel", Kit.Add<tk2dTextMesh>(Kit.Obj("Cost", locked)));
    }

    /// <summary>
    /// A hidden sprite stays active and keeps its renderer, with only its alpha at 0. The position
    /// defaults to Vector3.zero, the parent's origin.
    /// </summary>
    static tk2dSprite Sprite(Transform parent, string name, string sprite, bool visible, Vector3 position = default(Vector3))
    {
        var s = Kit.Sprite(Kit.Obj(name, parent, position), sprite);
        if (!visible) s.color = new Color(1, 1, 1, 0);
        return s;
    }
}
