/// <summary>
/// The persistent managers: they sit in HomeScene and in every scene a run can start from, and
/// remove their own duplicates. Each part of the game adds its own in a file of its own.
/// </summary>
public static partial class Managers
{
    public static void AddAll()
    {
        AddCore();
        AddRun();
        AddAds();
        AddStore();
        AddSocial();
        AddPlatform();
        AddSound();
    }

    static partial void AddCore();
    static partial void AddRun();
    static partial void AddAds();
    static partial void AddStore();
    static partial void AddSocial();
    static partial void AddPlatform();
    static partial void AddSound();
}
