using UnityEngine;

/// <summary>
/// The scene registry, in the order of the game's build settings: a scene's index is its place
/// here.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("HomeScene", HomeScene.Build);
        Host.RegisterScene("MenuChoose", MenuChoose.Build);
        Host.RegisterScene("MainScreen", MainScreen.Build);
        Host.RegisterScene("GameLevel1", () => GameLevel.Build("GameLevel1"));
        Host.RegisterScene("GameLevel2", () => GameLevel.Build("GameLevel2"));
        Host.RegisterScene("GameLevel3", () => GameLevel.Build("GameLevel3"));
        Host.RegisterScene("Infinity", () => GameLevel.Build("Infinity"));
        Host.RegisterScene("TestScene", TestScene.Build);
    }
}
