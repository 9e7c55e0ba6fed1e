/*
 * A goal that completes when a run ends successfully with the player's stage equal to the numeric
 * value of the required size.
 */
using UnityEngine;

public class AppearanceGoal : AbstractGoal
{
    [SerializeField]
    private GalraliaSizes _needGalraliaSize = GalraliaSizes.Classic;

    void OnEnable()
    {
        ProtoPlayer.instance.OnCompleteRun += EndOfRun;
    }

    void OnDisable()
    {
        ProtoPlayer.instance.OnCompleteRun -= EndOfRun;
    }
    private void EndOfRun(bool isSuccessed)
    {
        // The size enum values 1 to 4 are compared directly with PlayerStage, so XXL needs stage
        // 3.
        if (isSuccessed && ProtoPlayer.instance.PlayerStage == (int)_needGalraliaSize)
        {
            GoalState = 1;
            UpdateGoal();
        }
    }

    protected override void InitParams()
    {
        base.InitParams();
        SelectedGameIDs = GameIDs.None;
        SelectedGoalType = GoalType.Appereance;
        SelectedSize = _needGalraliaSize;
        SelectedObjGroup = ObjectGroup.None;
        // Raised once at start so that listeners show the goal before any run ends.
        UpdateGoal();
    }
}
