/*
 * A catapult that fires its animator's Throw trigger after a given delay; GalraliaPos marks a
 * point for other code to read.
 */
using UnityEngine;
using System.Collections;

public class ProtoCatapult : AbstractCreatableObject
{
	
	[SerializeField]
	private Animator _cataAnimator;
	public Transform GalraliaPos;
	
	public void AnimateCatapult(float waitTime)
	{
		StartCoroutine(LateAnimate(waitTime));
	}
	
	IEnumerator LateAnimate(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		_cataAnimator.SetTrigger("Throw");
	}
}
