/// <summary>Level select. The store, social and platform parts add their objects in files of their own.</summary>
public static partial class MenuChoose
{
    public static void Build()
    {
        Managers.AddAll();
        AddStore();
        AddSocial();
        AddPlatform();
    }

    static partial void AddStore();
    static partial void AddSocial();
    static partial void AddPlatform();
}
