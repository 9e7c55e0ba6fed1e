/*
 * Picks one of three sprites for the home scene from a launch counter kept in PlayerPrefs.
 */
using UnityEngine;

public class HomeSceneDailyGoal : MonoBehaviour
{
    private const string DailyGoalCounterPrefsName = "DAILY_GOAL_COUNTER";
    /// <summary>
    /// Each read increments and saves the stored value, so read it once per Start.
    /// </summary>
    private int _dailyGoalCounter
    {
        get
        {
            var result = PlayerPrefs.GetInt(DailyGoalCounterPrefsName, 0);
            result++;
            PlayerPrefs.SetInt(DailyGoalCounterPrefsName, result);
            return result;
        }
    }


    [SerializeField]
    private tk2dSprite _sprite;

    // Use this for initialization
    void Start()
    {
        // Modulo 3 cycles sprite ids 1, 2, 0 across starts: the first start stores 1 and shows
        // sprite 1.
        _sprite.SetSprite(_dailyGoalCounter % 3);
    }
}
