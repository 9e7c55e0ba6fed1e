/*
 * Sets up the level-choice menu. On the first entry in a run, it starts the camera's intro scroll
 * and shows the GUI animation after a longer delay. On later entries, it restores the saved camera
 * position and shows the animation after a short delay.
 */
using UnityEngine;

public class MenuChooseMenuController : AbstractMenuController
{
    private const string GIUAnimatorTriggerName = "Anim";

    /// <summary>
    /// Static, so it keeps its value across scene loads within one run.
    /// </summary>
    private static bool _isFirst = true;

    /// <summary>
    /// Reading this flips it: it returns true on the first read only and false afterwards, so it
    /// should be read only once per entry.
    /// </summary>
    private static bool _isFirstStart
    {
        get
        {
            if (_isFirst)
            {
                _isFirst = false;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    [SerializeField]
    private Animator _GIUAnimator;
    [SerializeField]
    private MenuChooseCameraSwype _cameraController;

    [SerializeField]
    private float _onStartAnimDelay = 0.5f;

    [SerializeField]
    private float _onNotFirstSTartDelay = 0.1f;

    protected override void SetStartCameraPos()
    {
        if (_isFirstStart)
        {
            _cameraController.Init(true);
            Invoke("ShowGUIAnim", _onStartAnimDelay);
        }
        else
        {
            _cameraController.Init(false);
            Invoke("ShowGUIAnim", _onNotFirstSTartDelay);
        }
    }

    private void ShowGUIAnim()
    {
        _GIUAnimator.SetTrigger(GIUAnimatorTriggerName);
    }

    private void OnGUIAnimEnd()
    {
        MenuChooseCameraSwype.IsSwypeActive = true;
    }
}
