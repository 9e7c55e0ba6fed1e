/*
 * Keeps the pause button's sprite in step with TimeService's pause state; ButtonAction itself does
 * nothing.
 */
using UnityEngine;

public class GamePauseButton : AbstractButton
{
    [SerializeField] tk2dSprite _sprite;

    /// <summary>
    /// Sprite ids in the tk2d collection: 5 while running, 4 while paused.
    /// </summary>
    const int _enabledID = 5;
    const int _disabledID = 4;

    protected override void ButtonAction()
    {
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // The handler is attached only while enabled, so a disabled button does not react to pause
        // changes.
        TimeService.OnPauseChanged += OnPauseChangedHandler;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        TimeService.OnPauseChanged -= OnPauseChangedHandler;
    }
    void ChangeSprite()
    {
        Debug.Log("change pause sprite");
        if (!TimeService.IsPaused)
        {
            _sprite.SetSprite(_enabledID);
        }
        else
        {
            _sprite.SetSprite(_disabledID);
        }
    }
    void OnPauseChangedHandler()
    {
        ChangeSprite();
    }
}
