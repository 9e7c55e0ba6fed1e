/// <summary>
/// The ads service. AdvertismentController must be placed: nothing calls its Instance, and only a
/// placed one runs Start and OnLevelWasLoaded (the connection check, then Heyzap). It keeps itself
/// across loads and a later copy destroys itself. StatisticController is static: no object.
/// </summary>
public static partial class Managers
{
    static partial void AddAds()
    {
        Kit.Add<AdvertismentController>(Kit.Obj("AdvertismentController"));
    }
}
