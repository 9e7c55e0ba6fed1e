/*
 * Static sound and music toggles stored in PlayerPrefs using reversed values: 0, or a missing key,
 * means on, and 1 means off. Each setter writes the value and then raises its change event for
 * listeners such as LoopedMelody and other sound code.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static event System.Action OnSoundParamsChanged;
    public static event System.Action OnMusicParamsChanged;

    const string SoundPrefsName = "SOUND_PREFS";

    const string MusicPrefsName = "MUSIC_PREFS";

    public static bool IsSoundActive
    {
        get
        {
            // A missing key gives the default 0, so a fresh install starts with sound on.
            if (PlayerPrefs.GetInt(SoundPrefsName, 0) == 0)
            {
                return true;
            }

            return false;
        }

        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(SoundPrefsName, 0);
            }
            else
            {
                PlayerPrefs.SetInt(SoundPrefsName, 1);
            }
            // Raised on every set, even when the value does not change.
            if (OnSoundParamsChanged != null)
            {
                OnSoundParamsChanged();
            }
            
        }
    }

    public static bool IsMusicActive
    {
        get
        {
            // Same reversed encoding as sound: 0 or missing means music is on.
            if (PlayerPrefs.GetInt(MusicPrefsName, 0) == 0)
            {
                return true;
            }

            return false;
        }

        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(MusicPrefsName, 0);
            }
            else
            {
                PlayerPrefs.SetInt(MusicPrefsName, 1);
            }
            // Also raised when the value does not change, so listeners such as LoopedMelody can
            // call Play again.
            if (OnMusicParamsChanged != null)
            {
                OnMusicParamsChanged();
            }
        }
    }
}
