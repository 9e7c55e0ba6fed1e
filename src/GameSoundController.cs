/*
 * Plays one-shot sounds on pooled PooledSound objects. A SoundAction is resolved to a random clip
 * from the matching SoundContainer. Start builds the pool and sets the static instance. A
 * PooledSound returns itself through FreeObject when its clip ends. Every PlaySound call does
 * nothing while SoundManager.IsSoundActive is false.
 */
using UnityEngine;
using System.Linq;


public class GameSoundController: MonoBehaviour {
    
    public static GameSoundController instance;

    #region SERIALIAZE

    [SerializeField]
    private GameObject _soundObjectPrefab;
    [SerializeField]
    private SoundContainer[] _gameSounds;

    #endregion

    private GenericPool<PooledSound> _soundPool;

    void Start()
    {
        _soundPool = new GenericPool<PooledSound>(_soundObjectPrefab);
        // Set in Start rather than Awake, so a call through instance before this Start runs finds
        // null.
        instance = this;
    }

    public void PlaySound(AudioClip newClip, Vector3 pos)
    {
        if (SoundManager.IsSoundActive)
        {
            // Each call takes a separate pooled object, so overlapping sounds do not cut each
            // other off.
            var pooledSound = _soundPool.GetObjectFromPool();
            pooledSound.Play(newClip, pos);
        }
    } 
 
    public void PlaySound(SoundAction newAction, Vector3 pos)
    {
        if (SoundManager.IsSoundActive)
        {
            // First throws InvalidOperationException when no container has this action; with
            // several matches, the first in array order wins.
            var clip = _gameSounds.First(a => a._soundAct == newAction).GetClip();
            PlaySound(clip, pos);
        }
    }

    public void PlaySound(SoundAction newAction)
    {
        if (SoundManager.IsSoundActive)
        {
            AudioClip clip = _gameSounds.First(a => a._soundAct == newAction).GetClip();
            // With no position given, the sound plays at the world origin.
            PlaySound(clip, Vector3.zero);
        }
    }

    public void FreeObject(PooledSound obj)
    {
        _soundPool.ReleaseObject(obj);
    }

}
