using UnityEngine;

/// <summary>
/// The continue view's buttons (the run part places the view, its sub views, bar and cost label in
/// the HUD). The base view offers mini chups and a rewarded video, the additional view (from the
/// third crash) mini chups only. A button's click calls the view's Btn_ method, as tk2d's message
/// target does in the editor.
/// </summary>
public static partial class GameLevel
{
    static partial void AddContinue(string sceneName)
    {
        var view = GameObject.Find("HUD").transform.Find("ContinueView").GetComponent<GameContinueView>();
        Kit.Label("Title", view.transform, "Game.continue", new Vector3(0, 2, 0));
        foreach (string sub in new[] { "Base", "Additional" })
            ContinueButton(view.transform.Find(sub), "UseMiniChups", -2, "Service.miniChups").OnClick += view.Btn_UseMiniChups;
        ContinueButton(view.transform.Find("Base"), "UseAd", 2, "Game.video").OnClick += view.Btn_UseAd;
    }

    static tk2dUIItem ContinueButton(Transform parent, string name, float x, string key)
    {
        return Kit.Add<tk2dUIItem>(Kit.Label(name, parent, key, new Vector3(x, 0, 0)));
    }
}
