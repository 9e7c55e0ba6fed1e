/*
 * An environment object that spawns an explosion effect at its position and destroys itself,
 * whether hit by the player or triggered by its special behavior.
 */
using UnityEngine;

public class Animal_Bomb : ProtoEnveromentBase {
	[SerializeField]
	private GameObject _boomEffect;
	
	public override void Execute (Vector3 playerVelocity)
	{
		base.Execute (playerVelocity);
		// Stops the hide coroutine that base.Execute may have started, since the object is
		// destroyed right after.
		StopAllCoroutines();
		BombDestruction();
	}
	
	public override void SpecialBehavior ()
	{
		base.SpecialBehavior ();
		BombDestruction();
	}
	
	void BombDestruction()
	{
		Instantiate(_boomEffect,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
	
}
