// Stand-in for 2D Toolkit's tk2dUIAudioManager: plays UI sounds through one AudioSource.
using UnityEngine;

public class tk2dUIAudioManager : MonoBehaviour
{
	private static tk2dUIAudioManager _instance;
	private AudioSource _audioSource;

	/// <summary>The manager in the scene, or a new one on its own object.</summary>
	public static tk2dUIAudioManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<tk2dUIAudioManager>();
				if (_instance == null)
				{
					_instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public void Play(AudioClip audioClip)
	{
		if (audioClip == null)
		{
			return;
		}
		if (_audioSource == null)
		{
			_audioSource = GetComponent<AudioSource>();
			if (_audioSource == null)
			{
				_audioSource = gameObject.AddComponent<AudioSource>();
			}
		}
		_audioSource.PlayOneShot(audioClip, 1f);
	}
}
