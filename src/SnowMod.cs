/*
 * Toggles a snow particle system's emission between a base and a low rate, forever, after random
 * waits between _minRange and _maxRange seconds.
 */
using UnityEngine;
using System.Collections;

public class SnowMod : MonoBehaviour
{
	private ParticleSystem _particleSys;
	
	[SerializeField]
	private float _baseEmisson = 600f;
	[SerializeField]
	private float _lowEmission = 200f;
	[SerializeField]
	private float _minRange = 5f;
	[SerializeField]
	private float _maxRange = 25f;
	
	void Start()
	{
		_particleSys = gameObject.GetComponent<ParticleSystem>();
		StartCoroutine(ChangeSnowEmission());
	}
	
	IEnumerator ChangeSnowEmission()
	{
		while (true) {
			yield return new WaitForSeconds(Random.Range(_minRange,_maxRange));
			
			// Any rate other than exactly the base value, including the starting one, switches to
			// base.
			if (_particleSys.emissionRate == _baseEmisson) {
				_particleSys.emissionRate = _lowEmission;
			}
			else {
				_particleSys.emissionRate = _baseEmisson;
			}
		}
	}
}
