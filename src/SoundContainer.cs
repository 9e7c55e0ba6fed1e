/*
 * Links a SoundAction to a set of clips, one of which GetClip picks at random.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class SoundContainer
{

    public SoundAction _soundAct;

    public AudioClip[] _clipCollection;

    public AudioClip GetClip()
    {
        // The integer Range excludes its maximum, so any index from 0 to Length-1 can come up; an
        // empty array throws IndexOutOfRangeException.
        return _clipCollection[UnityEngine.Random.Range(0, _clipCollection.Length)];
    }

}
