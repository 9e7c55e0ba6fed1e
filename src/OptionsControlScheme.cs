/*
 * One selectable control-scheme entry on the options screen. Refresh marks it active when
 * GlobalValues.GameControls equals its enum value and inactive otherwise. The status renderer,
 * sprite and label color change only when that state actually flips, and the label colors come
 * from statics set by OptionsSchemeControllManager.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionsControlScheme
{
    [SerializeField]
    public tk2dUIItem UIItem;

    [SerializeField]
    public ControlScheme Scheme;
    
    [SerializeField]
    Renderer _statusMain;

    [SerializeField]
    tk2dSprite _statusSprite;
    [SerializeField]
    int _activeSpriteId;
    [SerializeField]
    int _deactiveSpriteId;

    [SerializeField]
    tk2dTextMesh _label;

    bool _isActive;

    public void Refresh()
    {
        // The stored numbers follow enum order: tilt 0, tap 1, joystick 2.
        if (GlobalValues.GameControls == (int)Scheme)
            SetActive();
        else
            SetDeactive();
    }

    void SetActive()
    {
        if (_isActive == false)
        {
            _isActive = true;
            _statusMain.enabled = true;
            _statusSprite.SetSprite(_activeSpriteId);
            _label.color = OptionsSchemeControllManager.SchemeActiveColor;
        }
    }

    void SetDeactive()
    {
        // _isActive starts false, so the first Refresh of an unselected entry changes nothing and
        // leaves its serialized visuals as they are.
        if (_isActive == true)
        {
            _isActive = false;
            _statusMain.enabled = false;
            _statusSprite.SetSprite(_deactiveSpriteId);
            _label.color = OptionsSchemeControllManager.SchemeDeactiveColor;
        }
    }

    public enum ControlScheme
    { 
        tilt,
        tap,
        joystick
    }
}
