/// <summary>
/// The run's persistent manager: ProtoGameParamsLoader reads "saved", "UpgradeValues" and the spawn and
/// grid tables once, keeps itself across loads, picks the level's spawn table after each load, and a
/// later copy destroys itself.
/// </summary>
public static partial class Managers
{
    static partial void AddRun()
    {
        Kit.Add<ProtoGameParamsLoader>(Kit.Obj("ProtoGameParamsLoader"));
    }
}
