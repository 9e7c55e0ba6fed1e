using UnityEngine;

/// <summary>
/// The social part of level select: the Facebook and leaderboard buttons, the friends' data loader
/// and on each mountain card the best friend's view (name, score, avatar; a spinner while loading).
/// </summary>
public static partial class MenuChoose
{
    static partial void AddSocial()
    {
        var gui = GameObject.Find("GUI").transform;
        Kit.Add<MenuChooseFacebookLoginButton>(Sprite(gui, "FacebookButton", "button_facebook", true, new Vector3(-7, -2, 0)).gameObject);
        Kit.Add<MenuChooseLeaderboardButton>(Sprite(gui, "LeaderboardButton", "button_leaderboard", true, new Vector3(7, -2, 0)).gameObject);
        Kit.Add<MenuChooseSocialDataLoader>(Kit.Obj("SocialDataLoader"));

        string[] cards = { "Trivor", "Rakaposhi", "Everest", "Freeride" };
        string[] levels = { "GameLevel1", "GameLevel2", "GameLevel3", "GameLevelInfinity" };
        for (int i = 0; i < cards.Length; i++)
        {
            var best = Kit.Obj("BestPlayer", GameObject.Find("Mountains/" + cards[i]).transform, new Vector3(4, 1, 0)).transform;
            var view = Kit.Add<MenuChooseBestPlayersView>(best.gameObject, "{\"_level\":\"" + levels[i] + "\"}");
            Host.Set(view, "_nameLabel", Kit.Add<tk2dTextMesh>(Kit.Obj("Name", best, new Vector3(0, -1, 0))));
            Host.Set(view, "_scoreLabel", Kit.Add<tk2dTextMesh>(Kit.Obj("Score", best, new Vector3(0, -2, 0))));
            Host.Set(view, "_avatarPic", Kit.Add<SpriteRenderer>(Kit.Obj("Avatar", best)));
            Host.Set(view, "_loadingState", Sprite(best, "Loading", "spinner", true).gameObject);
        }
    }
}
