/*
 * When the GUI animation finishes, turns swiping back on for the level-choice screen.
 */
using UnityEngine;

public class MenuChooseGUIAnimation : AbstractGUIAnimator
{
    private const string AnimatorTriggerName = "Anim";

    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    protected override void GUIAnimEnd()
    {
        MenuChooseCameraSwype.IsSwypeActive = true;
    }
}
