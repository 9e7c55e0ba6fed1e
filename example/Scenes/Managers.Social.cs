using Assets.Scripts.Com.Services;
using UnityEngine;

/// <summary>
/// The social managers: SocialController (which creates the Facebook and PlayFab controllers when it
/// first uses them) and FlurryGameManager keep themselves across loads; CacheManager makes the avatar
/// cache folder in every scene.
/// </summary>
public static partial class Managers
{
    static partial void AddSocial()
    {
        Kit.Add<FlurryGameManager>(Kit.Obj("FlurryGameManager"));
        Kit.Add<SocialController>(Kit.Obj("SocialController"));
        Kit.Add<CacheManager>(Kit.Obj("CacheManager"));
    }
}
