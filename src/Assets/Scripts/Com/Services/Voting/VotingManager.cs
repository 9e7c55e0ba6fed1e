/*
 * Concrete voting manager whose parent-control step passes straight through, so a rate press leads
 * directly to the delayed store step.
 */
using CytaVan;
using UnityEngine;

namespace Assets.Scripts.Com.Services.Voting
{
public class VotingManager : AbstractVotingManager
{
    private NativeWindowLabels _labels;

    protected override void StartVoting()
    {
    }

    protected override NativeWindowLabels GetVotingWindowLabels()
    {
        return _labels;
    }

    /// <summary>
    /// Runs the callback at once when it is given; with null, the rate flow stops here.
    /// </summary>
    protected override void StartParentControl(System.Action completeControl)
    {
        if (completeControl != null)
        {
            completeControl();
        }
    }

    protected override void OnVoting()
    {
    }
}
}
