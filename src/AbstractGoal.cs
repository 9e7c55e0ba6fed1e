/*
 * Holds the level's goal. On Start it registers itself as the static instance, caps
 * StartDifficulty and passes it to DifficultyObserver, then runs the virtual InitParams, where
 * subclasses fill the read-only goal properties. Subclasses call UpdateGoal whenever progress
 * changes, so that listeners such as the goal display re-read those properties.
 */
using UnityEngine;

public class AbstractGoal : MonoBehaviour
{
    public static AbstractGoal instance;

    public int TrackLength;
    public float MetersTrackLength;
    public int StartDifficulty = 1;

    void Start()
    {
        instance = this;
        // Only the upper bound is enforced, so zero or negative values reach SetDifficulty
        // unchanged.
        if (StartDifficulty > 8) //StartDifficulty must be <= 8 (for floors-generator)
        {
            StartDifficulty = 8;
        }
        // DifficultyObserver.instance is assigned in that component's own Start, so this call
        // needs that Start to have run first.
        DifficultyObserver.instance.SetDifficulty(StartDifficulty);
        InitParams();
    }

    public enum GalraliaSizes
    {
        Classic = 1,
        Double = 2,
        XXL = 3,
        MEGA = 4
    }
    
    public enum GameIDs
    {
        None = 0,
        Coin = 1,
        Tree0 = 2,
        Tree1 = 3,
        Elka = 4,
        Baloon = 5,
        Snowman = 6
    }
    public enum GoalType
    {
        Collect = 0,
        Beat = 1,
        Run = 2,
        Appereance = 3
    }

    /// <summary>
    /// Subclasses set this to 1 to mark the goal as done, and nothing here resets it.
    /// </summary>
    public int GoalState { get; protected set; }
    public GalraliaSizes SelectedSize { get; protected set; }
    public GameIDs SelectedGameIDs { get; protected set; }
    public GoalType SelectedGoalType { get; protected set; }
    public ObjectGroup SelectedObjGroup { get; protected set; }
    public int NeedCollect { get; protected set; }
    public int CurrentCollect { get; protected set; }

    public event System.Action OnGoalChange;

    protected void UpdateGoal()
    {
        // The null check is needed because raising an event with no subscribers would throw.
        if(OnGoalChange != null)
            OnGoalChange();
    }

    protected virtual void InitParams()
    {

    }
}
