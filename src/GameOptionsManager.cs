/*
 * Options panel for a run. Two buttons switch between a goal window and a control window, showing
 * one and hiding the other. Start fills the goal text and progress bar once, from the current
 * track length and player position. Click handlers are attached on enable and removed on disable.
 */
using UnityEngine;

/// <summary>
/// Отвечает за обработку окон в игре
/// </summary>
public class GameOptionsManager : MonoBehaviour
{

    [SerializeField]
    tk2dUIItem _goalButton;
    [SerializeField]
    tk2dUIItem _controlButton;

    [SerializeField]
    GameObject _goalWindow;
    [SerializeField]
    GameObject _controlWindow;

    [SerializeField]
    tk2dTextMesh _progressBarText;
    [SerializeField]
    tk2dTextMesh _goalMainText;
    [SerializeField]
    tk2dUIProgressBar _progressBar;

    const string _meters = "m";

    void OnEnable()
    {
        _goalButton.OnClick += GoalButtonHandler;
        _controlButton.OnClick += ControlButtonHandler;
    }

    void OnDisable()
    {
        _goalButton.OnClick -= GoalButtonHandler;
        _controlButton.OnClick -= ControlButtonHandler;
    }

    void Start()
    {
        UpdateGoalValues();
    }

    void GoalButtonHandler()
    {
        // Skipped when the goal window is already open, so repeated clicks change nothing.
        if (!_goalWindow.activeSelf)
        {
            _goalWindow.SetActive(true);
            _controlWindow.SetActive(false);
        }
            
    }

    void ControlButtonHandler()
    {
        if (!_controlWindow.activeSelf)
        {
            _controlWindow.SetActive(true);
            _goalWindow.SetActive(false);
        }
    }

    void UpdateGoalValues()
    {
        // Track length is truncated, not rounded: 1234.7 becomes "1234" and the label "1234m".
        string trackLength = ( (int)((AbstractGoal.instance).MetersTrackLength)).ToString();
        _goalMainText.text = trackLength + _meters;

        string progressBarString = string.Empty;
               
        // The comparison uses the untruncated values, and past the end the counter is capped. On
        // that track a player at 500.9 shows "500/1234" and one at 1300 shows "1234/1234".
        if (ProtoPlayer.instance.PlayerPosZ < AbstractGoal.instance.MetersTrackLength)
        {
            progressBarString = ((int)ProtoPlayer.instance.PlayerPosZ).ToString() + "/" + trackLength;
        }
        else
        {
            progressBarString = trackLength + "/" + trackLength;
        }

        _progressBarText.text = progressBarString;
                
        // Выполнение прогресс бара
        if (_progressBar != null)
        {
            _progressBar.Value = MainProto.instance.GetRunProgress();
        }
    }


}
