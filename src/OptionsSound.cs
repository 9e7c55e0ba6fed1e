/*
 * One music or sound toggle. Init shows the sprite matching the current SoundManager flag. Click
 * flips that flag, showing the sprite for the new value before writing it back.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionsSound
{ 
    [SerializeField]
    SoundType _soundType;

    [SerializeField]
    public tk2dUIItem UIItem;

    [SerializeField]
    tk2dSprite _sprite;
    [SerializeField]
    int _activeSpriteId;
    [SerializeField]
    int _deactiveSpriteId;

    public void Init()
    {
        // For a type that is neither music nor sound, the flag stays false and the inactive sprite
        // is shown.
        bool isActive = false;
        switch (_soundType)
        {
            case SoundType.music:
                isActive = SoundManager.IsMusicActive;
                break;
            case SoundType.sound:
                isActive = SoundManager.IsSoundActive;
                break;
        }

        if (isActive)
        {
            _sprite.SetSprite(_activeSpriteId);
        }
        else
        {
            _sprite.SetSprite(_deactiveSpriteId);
        }
    }

    public void Click()
    {
        bool isActive = false;
        switch (_soundType)
        {
            case SoundType.music:
                // The value is negated here, so with music on, a click yields false, shows
                // _deactiveSpriteId and then turns music off.
                isActive = !SoundManager.IsMusicActive;
                break;
            case SoundType.sound:
                isActive = !SoundManager.IsSoundActive;
                break;
        }

        if (isActive)
        {
            _sprite.SetSprite(_activeSpriteId);
        }
        else
        {
            _sprite.SetSprite(_deactiveSpriteId);
        }

        // The write-back uses the same branch as the read, so a click touches only the flag it
        // read.
        switch (_soundType)
        {
            case SoundType.music:
                SoundManager.IsMusicActive = isActive;
                break;
            case SoundType.sound:
                SoundManager.IsSoundActive = isActive;
                break;
        }
    }
}
