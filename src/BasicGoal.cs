/*
 * A counting goal. Depending on goal type it listens to the player's pick-up or beat event, counts
 * matching objects and marks the goal done once the target is reached. Run and Appearance types
 * subscribe to neither event here.
 */
using UnityEngine;

public class BasicGoal : AbstractGoal
{
    [SerializeField]
    protected GoalType _goalT;
    [SerializeField]
    protected GameIDs _gameids;
    [SerializeField]
    private int _needToCollect;
    [SerializeField]
    private ObjectGroup _needObjGroup;
    private int _collectedCount;

    void OnEnable()
    {
        if(_goalT == GoalType.Collect)
            ProtoPlayer.instance.OnPicked += OnPickedCallback;
        if (_goalT == GoalType.Beat)
            ProtoPlayer.instance.OnBeat += OnPickedCallback;

    }

    void OnDisable()
    {
        if (_goalT == GoalType.Collect)
            ProtoPlayer.instance.OnPicked -= OnPickedCallback;
        if (_goalT == GoalType.Beat)
            ProtoPlayer.instance.OnBeat -= OnPickedCallback;
    }

    private void OnPickedCallback(AbstractCreatableObject obj)
    {
        if (GoalState != 1)
        {
            // A set game ID takes priority and is compared by enum name, for example "Coin". The
            // object group is checked only when the ID is None.
            if (_gameids != GameIDs.None)
            {
                if (obj.GameID == _gameids.ToString())
                    _collectedCount++;
            }
            else if (obj.ObjectType == _needObjGroup)
            {
                _collectedCount++;
            }
            // This runs even when nothing matched, so every pick or beat raises OnGoalChange.
            CheckCollected();
        }
        
    }

    private void CheckCollected()
    {
        // A target of zero or less completes the goal as soon as InitParams runs.
        if (_collectedCount >= _needToCollect)
        {
            GoalState = 1;
        }
        CurrentCollect = _collectedCount;
        UpdateGoal();
    }

    protected override void InitParams()
    {
        base.InitParams();
        SelectedGameIDs = _gameids;
        SelectedGoalType = _goalT;
        SelectedSize = GalraliaSizes.Classic;
        SelectedObjGroup = _needObjGroup;
        NeedCollect = _needToCollect;
        // Publishes the starting count and raises the first OnGoalChange.
        CheckCollected();
    }
}
