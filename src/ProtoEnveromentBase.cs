using UnityEngine;
using System.Collections;

/// <summary>
/// Base for level objects the player knocks flying; they score points and can be turned into pooled
/// coins in chocolate mode.
/// </summary>
public class ProtoEnveromentBase : AbstractCreatableObject
{
	[SerializeField]
	protected bool isPooled;
	[SerializeField]
	protected bool _isCoinized;
	[SerializeField]
	protected Animator _ModelAnimator;
	[SerializeField]
	protected SoundAction _playedSound;
	
	protected Vector3 _startLocalPosition;
	protected Rigidbody _cachedRigidbody;
	protected Transform _cachedTransform;
	
	private bool _rotate;
	
	protected virtual void OnEnable()
	{
		if (_ModelAnimator != null) {
			// Each enable picks a speed in [0.5, 1.1), around the animator's normal speed of 1, so
			// repeated enables do not drift it.
			_ModelAnimator.speed = Random.Range(0.5f,1.1f); 
		}
		
		if (_isCoinized) {
			// Subscribed before the current state is checked, so an object enabled during
			// chocolate mode becomes a coin straight away and drops the subscription with it.
			ProtoPlayer.instance.OnChokolateTime += OnChokolateTimeHandler;
			OnChokolateTimeHandler(ProtoPlayer.instance.IsChokolate);
		}
	}
	
	void OnChokolateTimeHandler (bool isChoko)
	{
		if (isChoko) {
			GamePool.instance.RequestCoinAt(transform.position);
			// Unsubscribing here prevents a second coin from being requested before the object is
			// disabled.
			ProtoPlayer.instance.OnChokolateTime -= OnChokolateTimeHandler;
			gameObject.SetActive(false);
		}
	}
	
	public override void EnableCode()
	{
		AlignPosition();
		Scaling();
	}
	
	protected virtual void OnDisable()
	{
		if (_isCoinized) {
			ProtoPlayer.instance.OnChokolateTime -= OnChokolateTimeHandler;
		}
	}
	
	
	private Vector3 _rotationRandom;

	/// <summary>
	/// Start runs once per instance, so the spin and start position are fixed at first activation.
	/// Each spin axis gets a value in [-15, 15).
	/// </summary>
	protected virtual void Start()
	{
		_rotationRandom = new Vector3(Random.Range(-15f,15f),Random.Range(-15f,15f),Random.Range(-15f,15f));
		
		_cachedTransform = transform;
		if (_cachedTransform.GetComponent<Rigidbody>() != null) {
			_cachedRigidbody = _cachedTransform.GetComponent<Rigidbody>(); 
		}
		_startLocalPosition = transform.localPosition;
		
		EnableCode();
		InitParams();
	}
	
	protected virtual void InitParams()
	{
		
	}
	
	void FixedUpdate()
	{
	}
	
	public virtual void CollisionWithPlayer(Vector3 vel)
	{
		Execute(vel);
	}
	
	public virtual void SpecialBehavior()
	{
		PlaySound(_playedSound);
	}
	
	public virtual void Execute(Vector3 playerVelocity)
	{
		PlaySound(_playedSound);
		
		if (isPooled) {
			// The pool lets go of the object (it leaves the in-use list) before it is detached and thrown.
			GamePool.instance.Free(gameObject,GameID);
		}
		
		transform.parent = null;
		GetOnGUIPos();
		
		if (_ModelAnimator != null) {
			_ModelAnimator.enabled = false;
		}
		
		// fly enveroment
		gameObject.layer = 11;

		if (_cachedRigidbody == null) {
			_cachedRigidbody = gameObject.AddComponent<Rigidbody>(); 
		}
		
		_cachedRigidbody.isKinematic = false;
		_cachedRigidbody.constraints = RigidbodyConstraints.None;
		_cachedRigidbody.AddTorque(_rotationRandom,ForceMode.Impulse); // random a little
		
		// The object is pushed with twice the player's velocity, for example player (0,0,10) gives
		// an impulse of (0,0,20).
		GetComponent<Rigidbody>().AddForce(playerVelocity*2f,ForceMode.Impulse);
		// score add
		ProtoPlayer.instance.AddScore(Score);
		
		// The collider is turned into a solid one so the thrown object bounces instead of passing
		// through things.
		GetComponent<Collider>().enabled = true;
		GetComponent<Collider>().isTrigger = false;
		
		// An inactive object cannot start coroutines, so the hide sequence is skipped when it is
		// inactive.
		if (gameObject.activeSelf) {
			StartCoroutine(HideObject());
		}
	}
	
	/// <summary>
	/// The object waits 2 s, shrinks for 1 s, then is destroyed: 3 s in total.
	/// </summary>
	protected IEnumerator HideObject() {
		yield return new WaitForSeconds(2f);
		LeanTween.scale(gameObject, Vector3.zero, 1f);
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		if (_isCoinized) {
			ProtoPlayer.instance.OnChokolateTime -= OnChokolateTimeHandler;
		}
	}
	
	void PlaySound (SoundAction act)
	{
		// play sound
		if (GameSoundController.instance != null) {
			GameSoundController.instance.PlaySound(act,_cachedTransform.position);
		}
	}
	
	
	protected virtual void OnCollisionEnter(Collision c)
	{
		
	}
	
	protected virtual void OnCollisionExit(Collision c)
	{
		
	}
	
	protected virtual void OnTriggerEnter(Collider c)
	{
		
	}
	
	protected virtual void OnTriggerExit(Collider c)
	{
		
	}
}
