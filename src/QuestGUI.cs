/*
 * Display side of the goal. On Start it caches AbstractGoal.instance, subscribes to OnGoalChange
 * and runs the handler once, which dispatches on goal type. Run goals are instead polled in
 * Update, which tracks the farthest player Z. The collect and beat handler builds ID and group
 * name strings for an unfinished goal.
 */
using UnityEngine;

public class QuestGUI : MonoBehaviour
{
    /// <summary>
    /// Not referenced anywhere.
    /// </summary>
    private const string _completeText = "Выполнено!";

    /// <summary>
    /// Serializable so that the layout values set in the Inspector are saved with the component.
    /// </summary>
    [System.Serializable]
    public struct GoalView
    {
        public Vector3 TitlePos;
        public Vector3 TitleScale;
        public Vector3 TitleText;
        public Vector3 GoalPos;
        public Vector3 GoalScale;
        public Vector3 GoalText;
    }

    private tk2dTextMesh _titleMesh;
    private tk2dTextMesh _goalMesh;
    private AbstractGoal _cachedGoal;
    [SerializeField]
    private GoalView _goalView;

    void OnEnable()
    {
        // The first enable comes before Start, which subscribes.
        if (_cachedGoal != null)
            _cachedGoal.OnGoalChange += OnGoalChangeCallback;
    }

    void OnDisable()
    {
        AbstractGoal.instance.OnGoalChange -= OnGoalChangeCallback;
    }

    void Start()
    {
        // AbstractGoal.instance is assigned in AbstractGoal.Start, so this needs that Start to
        // have run first.
        _cachedGoal = AbstractGoal.instance;
        AbstractGoal.instance.OnGoalChange += OnGoalChangeCallback;
        // Called once directly so the display reflects the goal before any change event.
        OnGoalChangeCallback();
    }
    private void OnGoalChangeCallback()
    {
        // Run has no case here because it is handled in Update, and None-like values fall through
        // silently.
        switch (_cachedGoal.SelectedGoalType)
        {
            case AbstractGoal.GoalType.Collect:
                CollectGoal();
                break;
            case AbstractGoal.GoalType.Beat:
                BeatGoal();
                break;
            case AbstractGoal.GoalType.Appereance:
                Appereance();
                break;
        }
    }

    void Update()
    {
        // Run progress changes without any event, so it is checked every frame.
        if (_cachedGoal.SelectedGoalType == AbstractGoal.GoalType.Run)
            RunGoal();
    }

    private void CollectGoal()
    {
        CheckGoal("Собрать");
    }
    private void BeatGoal()
    {
        CheckGoal("Сбить");
    }

    private void CheckGoal(string GoalType)
    {
        // A finished goal leaves both names unset.
        if (_cachedGoal.GoalState != 1)
        {
            string name = string.Empty;
            string groupName = string.Empty;
            // Both checks are independent, so an ID name and a group name can both be set.
            if (_cachedGoal.SelectedGameIDs != AbstractGoal.GameIDs.None)
            {
                name = _cachedGoal.SelectedGameIDs.ToString();

            }
            if (_cachedGoal.SelectedObjGroup != ObjectGroup.None)
            {
                groupName = _cachedGoal.SelectedObjGroup.ToString();
            }
        }
    }
    private float _traveledDistance;

    private void RunGoal()
    {
        float maxDistance = _cachedGoal.MetersTrackLength;
        // Only a larger Z replaces the stored value, so moving backwards never lowers the
        // distance.
        if (ProtoPlayer.instance.PlayerPosZ > _traveledDistance)
        {
            _traveledDistance = ProtoPlayer.instance.PlayerPosZ;
        }
    }

    private void Appereance()
    {
    }
}
