/*
 * Plays _melody on a loop through the attached AudioSource and follows SoundManager's music toggle
 * through its change event. It can also stay alive across scene loads, but only into the levels
 * named in _dontDestroyLevels. The subscription made in Start is removed in OnDestroy.
 */
using System;
using UnityEngine;
using System.Linq;

public class LoopedMelody : MonoBehaviour
{
    [SerializeField]
    private AudioClip _melody;

    [SerializeField]
    private Boolean _dontDestroy;

    [SerializeField]
    private String[] _dontDestroyLevels;

	void Start () {

        GetComponent<AudioSource>().clip = _melody;
        GetComponent<AudioSource>().loop = true;
        if (SoundManager.IsMusicActive)
        {
            // When music is off at Start, the clip is loaded but not played; the toggle handler
            // starts it later.
            GetComponent<AudioSource>().Play();
        }

        if (_dontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }

        SoundManager.OnMusicParamsChanged += OnMusicChangedHandler;
	}

    private void OnMusicChangedHandler()
    {
        if (!SoundManager.IsMusicActive)
        {
            // Mutes by setting volume to 0 instead of stopping, so the source keeps running
            // silently.
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            // Play restarts the clip from the beginning each time music is switched back on.
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = 1;
        }
    }

    void OnLevelWasLoaded(int lvl)
    {
        if (_dontDestroy)
        {
            // Only checked for persistent melodies: a level that is not in the list destroys this
            // object.
            if (!_dontDestroyLevels.Contains(Application.loadedLevelName))
            {
                Destroy(gameObject);
            }
            else
            {
                // In a listed level, destroys the first GameObject found named "LoopMelody", such
                // as a second music object placed in that scene.
                GameObject existed = GameObject.Find("LoopMelody");
                if (existed != null)
                {
                    Destroy(existed);
                }
            }
        }
    }

    void OnDestroy()
    {
        // The event is static, so without this it would keep calling a destroyed component.
        SoundManager.OnMusicParamsChanged -= OnMusicChangedHandler;
    }

}
