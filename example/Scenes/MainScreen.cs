/*
 * Builds the options scene: the shared managers, a level changer, and an Options root with two
 * pages, Default and WithReplaykit, between which OptionsSwaper chooses. Only Default gets rows:
 * music and sound switches, a radio row per control scheme, a controls panel, a record toggle and
 * a back button. Each controller is added after the objects it names. Its JSON names them by paths
 * such as Default/Music, so renaming an object means renaming it in the matching strings too.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The options screen: music and sound switches, the control scheme rows, the controls debug panel,
/// the recording toggle and the back button, in the default layout (OptionsSwaper).
/// </summary>
public static class MainScreen
{
    static readonly string[] Sounds = { "Music", "Sound" };
    static readonly string[] Schemes = { "Tilt", "Tap", "Joystick" };

    public static void Build()
    {
        Managers.AddAll();
        Kit.Add<LevelChanger>(Kit.Obj("LevelChanger"));
        var options = Kit.Obj("Options");
        var page = Kit.Obj("Default", options.transform).transform;
        Kit.Label("Title", page, "Options.title");
        // The WithReplaykit page carries only its title.
        Kit.Label("Title", Kit.Obj("WithReplaykit", options.transform).transform, "Options.title");
        Kit.Add<OptionsSwaper>(options, "{\"_default\":{\"ref\":\"Default\"},\"_withReplaykit\":{\"ref\":\"WithReplaykit\"}}");

        foreach (var row in Sounds)
        {
            var item = Kit.Obj(row, page);
            Kit.Add<tk2dUIItem>(item);
            // Sprite order matters: index 0 is the on sprite and 1 the off sprite, matching the
            // active and inactive ids given below.
            Kit.Sprite(item, row.ToLower() + "_on", row.ToLower() + "_off");
        }
        // One entry per row. Music, for example, gives "_soundType":"music", with both UIItem and
        // _sprite referring to Default/Music.
        Kit.Add<OptionsSoundController>(options, "{\"_optionsSound\":[" + string.Join(",", Sounds.Select(r =>
            "{\"_soundType\":\"" + r.ToLower() + "\",\"UIItem\":{\"ref\":\"Default/" + r + "\"},\"_sprite\":{\"ref\":\"Default/" + r
            + "\"},\"_activeSpriteId\":0,\"_deactiveSpriteId\":1}")) + "]}");

        foreach (var scheme in Schemes)
        {
            var label = Kit.Label(scheme, page, "Options." + scheme.ToLower());
            Kit.Add<tk2dUIItem>(label);
            var status = Kit.Obj("Status", label.transform);
            // radio_off is index 0 and radio_on index 1, hence active id 1 below; the status
            // renderer starts disabled.
            Kit.Sprite(status, "radio_off", "radio_on");
            Kit.Add<MeshRenderer>(status).enabled = false;
        }
        // Colors are RGBA arrays: the active scheme's label is tinted (1, 0.8, 0) and the others
        // stay white.
        Kit.Add<OptionsSchemeControllManager>(options, "{\"_schemeActiveColor\":[1,0.8,0,1],\"_schemeDeactiveColor\":[1,1,1,1],\"_controlSchemes\":["
            + string.Join(",", Schemes.Select(s => "{\"UIItem\":{\"ref\":\"Default/" + s + "\"},\"Scheme\":\"" + s.ToLower()
            + "\",\"_statusMain\":{\"ref\":\"Default/" + s + "/Status\"},\"_statusSprite\":{\"ref\":\"Default/" + s
            + "/Status\"},\"_activeSpriteId\":1,\"_deactiveSpriteId\":0,\"_label\":{\"ref\":\"Default/" + s + "\"}}")) + "]}");

        var controls = Kit.Obj("Controls", page);
        foreach (var button in new[] { "ControlsTap", "ControlsAccel", "ControlsSwipe" })
        {
            Kit.Add<tk2dUIItem>(Kit.Obj(button, controls.transform));
        }
        Kit.Add<tk2dTextMesh>(Kit.Obj("Current", controls.transform));
        Kit.Add<PlayerControllerTypes>(controls, "{\"_tapButton\":{\"ref\":\"Default/Controls/ControlsTap\"},\"_accelButton\":{\"ref\":\"Default/Controls/ControlsAccel\"},"
            + "\"_swipeButton\":{\"ref\":\"Default/Controls/ControlsSwipe\"},\"_currentControl\":{\"ref\":\"Default/Controls/Current\"}}");

        var record = Kit.Obj("Record", page);
        Kit.Sprite(Kit.Obj("On", record.transform), "record_on");
        Kit.Sprite(Kit.Obj("Off", record.transform), "record_off");
        Kit.Add<Services.ReplayKitService.ReplayKitButton>(record, "{\"_active\":{\"ref\":\"Default/Record/On\"},\"_inactive\":{\"ref\":\"Default/Record/Off\"}}");

        Kit.Add<OptionsBackButton>(Kit.Label("Back", page, "Options.back"));
    }
}
