using Assets.Scripts.Com.Services.CytaVan;
using Assets.Scripts.Com.Services.Voting;
using Platform.Android;

/// <summary>The platform part: the Android back key, the publisher's push SDK and rating (each keeps itself).</summary>
public static partial class Managers
{
    static partial void AddPlatform()
    {
        Kit.Add<BackButtonController>(Kit.Obj("BackButtonController"));
        Kit.Add<PubPushService>(Kit.Obj("PubPushService"));
        Kit.Add<VotingManager>(Kit.Obj("VotingManager"));
    }
}
