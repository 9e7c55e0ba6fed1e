using UnityEngine;

/// <summary>Level select's options button: opens the options screen, which returns here.</summary>
public static partial class MenuChoose
{
    static partial void AddOptions()
    {
        var button = Kit.Obj("OptionsButton", null, new Vector3(5f, 3f, 0f));
        Kit.Sprite(button, "options");
        Kit.Add<OpenOptionsButton>(button, "{\"_loadConfig\":{\"Level\":\"OptionsScreen\"},\"SceneToReturnFromOptions\":{\"Level\":\"MenuChoose\"}}");
    }
}
