/*
 * A pickable object that, once MoveToPlayer is called, chases the player each frame with iTween.
 * Each re-enable stops it and returns it to its start position, and Execute just hides it.
 */
using UnityEngine;

public class ProtoPickableBase : AbstractCreatableObject
{
	public bool IsMoving {get; private set;}
	
	public PickType Pickable;
	[SerializeField]
	protected float _speed = 3f;
	
	protected Transform _cachedSelfTransform;
	private Vector3 _startlocalPos;
	
	private Transform _player;
	
	protected virtual void Start()
	{
		_player = ProtoPlayer.instance.transform;
		_cachedSelfTransform = transform;
		_startlocalPos = _cachedSelfTransform.localPosition;
		AlignPosition();
		Scaling();
	}
	
	void OnEnable()
	{
		IsMoving = false;
		StopAllCoroutines();
		// Null on the first enable, which runs before Start records the start position.
		if (_cachedSelfTransform != null)
			_cachedSelfTransform.localPosition = _startlocalPos;
	}	
	
	public virtual void Execute()
	{
		gameObject.SetActive(false);
	}
	
	public void MoveToPlayer()
	{
		IsMoving = true;
	}
	
	void Update()
	{
		if (IsMoving) {
			// Called each frame with the player's current position, so the target follows a moving
			// player at a 0.7 s tween time.
			iTween.MoveUpdate(gameObject,iTween.Hash("position",_player.position,"time", 0.7f));
		}
	}
	
	public override void EnableCode()
	{
		AlignPosition();
		Scaling();
	}
}
