using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Music and effect sounds. In the menus one melody plays on across the menu scenes (LoopedMelody
/// keeps it through the scenes in its list); a run scene has a melody of its own. GameSoundController
/// plays a run's effect sounds from a pool of sound objects.
/// </summary>
public static partial class Managers
{
    static readonly string[] MenuScenes = { "HomeScene", "MenuChoose", "MainScreen" };

    static partial void AddSound()
    {
        bool menu = MenuScenes.Contains(Application.loadedLevelName);
        if (!menu || GameObject.Find("MenuMelody") == null)
        {
            var melody = Kit.Obj(menu ? "MenuMelody" : "LoopMelody");
            Kit.Add<AudioSource>(melody);
            Kit.Add<LoopedMelody>(melody, "{\"_melody\":{\"resource\":\"Sounds/" + (menu ? "Menu" : "Game")
                + "\"},\"_dontDestroy\":" + (menu ? "true" : "false") + ",\"_dontDestroyLevels\":[\"" + string.Join("\",\"", MenuScenes) + "\"]}");
        }
        var sounds = Enum.GetNames(typeof(SoundAction)).Select(a => "{\"_soundAct\":\"" + a + "\",\"_clipCollection\":[{\"resource\":\"Sounds/" + a + "\"}]}");
        Kit.Add<GameSoundController>(Kit.Obj("GameSound"), "{\"_soundObjectPrefab\":{\"resource\":\"Sounds/SoundObject\"},\"_gameSounds\":["
            + string.Join(",", sounds) + "]}");
    }
}
