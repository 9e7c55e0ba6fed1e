using Assets.Scripts.Com.Services.Voting;
using UnityEngine;

/// <summary>Level select, platform part: the rate-the-app button.</summary>
public static partial class MenuChoose
{
    static partial void AddPlatform()
    {
        var button = Kit.Obj("VotingButton", null, new Vector3(-8f, -4f, 0f));
        Kit.Add<tk2dUIItem>(button);
        Kit.Add<VotingButton>(button);
    }
}
