/// <summary>
/// The run scenes: GameLevel1..3 and Infinity. What goes on the track, the continue view and the
/// social view are added by files of their own.
/// </summary>
public static partial class GameLevel
{
    public static void Build(string sceneName)
    {
        Managers.AddAll();
        AddOnTrack(sceneName);
        AddContinue(sceneName);
        AddSocial(sceneName);
    }

    static partial void AddOnTrack(string sceneName);
    static partial void AddContinue(string sceneName);
    static partial void AddSocial(string sceneName);
}
