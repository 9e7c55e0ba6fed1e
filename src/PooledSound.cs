/*
 * Pooled audio object. Play caches its AudioSource, transform and controller on first use, moves
 * to the position and plays the clip. It then schedules Free after the clip's length to return
 * itself to GameSoundController's pool.
 */
using UnityEngine;

public class PooledSound : MonoBehaviour 
{

    private GameSoundController poolManager;

    private AudioSource _audioSource;
    public Transform _cachedTransform { get; private set; }

    public void Play(AudioClip newClip, Vector3 pos)
    {
        if (_audioSource == null)
        {
            _audioSource = GetComponent<AudioSource>();
        }

        if (poolManager == null)
        {
            poolManager = GameSoundController.instance;
        }

        if (_cachedTransform == null)
            _cachedTransform = transform;

        _cachedTransform.position = pos;
        _audioSource.clip = newClip;
        _audioSource.Play();

        // Uses the clip length as the delay, so a 2.5-second clip frees its object 2.5 seconds
        // later; a null clip throws here.
        Invoke("Free", newClip.length);
    }

    private void Free()
    {
        poolManager.FreeObject(this);
    }


}
