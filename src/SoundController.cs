/*
 * Plays game sound effects from anywhere: Awake stores this component in a static field, and the
 * static SoundEvent maps each Sounds value to its inspector-assigned clip and plays it, so Awake
 * must run before any call.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public enum Sounds {jump, jumpEnd, coin, death, conditionChange};
	private static SoundController _self;
	[SerializeField] private AudioClip _jump;
	[SerializeField] private AudioClip _jumpEnd;
	[SerializeField] private AudioClip _coin;
	[SerializeField] private AudioClip _death;
	[SerializeField] private AudioClip _conditionChange;
	// Use this for initialization
	void Awake () {
		// If several instances wake, the last one is used.
		_self = this;
	}
		
	public static void SoundEvent(Sounds sound){
		switch (sound) {
		case Sounds.jump:
			_self.PlaySound (_self._jump);
			break;
		case Sounds.jumpEnd:
			_self.PlaySound (_self._jumpEnd);
			break;
		case Sounds.coin:
			_self.PlaySound (_self._coin);
			break;
		case Sounds.death:
			_self.PlaySound (_self._death);
			break;
		case Sounds.conditionChange:
			_self.PlaySound (_self._conditionChange);
			break;
		}
	}

	private void PlaySound(AudioClip clip){
		// PlayOneShot lets clips overlap at full volume.
		GetComponent<AudioSource> ().PlayOneShot (clip, 1f);
	}
}
