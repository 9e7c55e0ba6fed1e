/*
 * A tree that, when hit, detaches each apple, gives it a Rigidbody and blasts it outward from the
 * tree before the base hit behavior runs.
 */
using UnityEngine;

public class Interactive_trees : ProtoEnveromentBase
{
	[SerializeField]
	private GameObject[] _apples;
	
	const float _force = 530f;
	
	public override void Execute (Vector3 playerVelocity)
	{
		CollectApple();
		base.Execute (playerVelocity);
	}
	
	private void CollectApple() {
		
		foreach (GameObject item in _apples)
		{
			item.transform.parent = null;
			var comp = item.AddComponent<Rigidbody>();
			// Force 530 within a 30 unit radius of the tree's position; an apple farther than that
			// gets no push.
			comp.AddExplosionForce(_force,transform.position,30);
		}
	}
}
