using UnityEngine;

/// <summary>
/// Beat your friend: the next friend to pass on this mountain, with avatar and the points still
/// needed (GameFacebookView hides it without leaderboards and in Infinity).
/// </summary>
public static partial class GameLevel
{
    static partial void AddSocial(string sceneName)
    {
        var root = Kit.Obj("FacebookView", null, new Vector3(-6, 3, 0));
        var view = Kit.Obj("Friend", root.transform);
        var facebook = Kit.Add<GameFacebookView>(root);
        Host.Set(facebook, "_facebookView", view);
        Host.Set(facebook, "_facebookAvatar", Kit.Add<SpriteRenderer>(Kit.Obj("Avatar", view.transform)));
        Host.Set(facebook, "_scoreTM", Kit.Add<tk2dTextMesh>(Kit.Obj("PointsToBeat", view.transform, new Vector3(1.5f, 0, 0))));
    }
}
