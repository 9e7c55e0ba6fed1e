/*
 * A UFO that appears offset from its placed spot and eases back over one second, then expands its
 * ray. MoveAway later folds the ray and lifts the UFO away.
 */
using UnityEngine;
using System.Collections;

public class UfoMain : AbstractCreatableObject
{
	public Transform GalraliaEndPoint;
	
	[SerializeField]
	private Animator _rayObj;
	[SerializeField]
	private bool _isGood;
	
	public bool IsGood
	{
		get {
			return _isGood;
		}
	}
	
	const string _rayExpandAnimatorTag = "Expand";
	const string _rayFoldAnimatorTag = "Fold";
	
	const float _endDelay = 1.5f;
	
	private Transform _cachedTransform;
	private GameObject _cachedGameObject;
	
	private Vector3 _startPos;
	
	[SerializeField]
	private float _positionMod = 10f;
	
	private Vector3 _randomVec
	{
		get
		{
			// Integer Random.Range excludes its max, so x is -1, 0 or 1 times _positionMod, and y
			// and z are 0 or 1 times it. With 10 an offset could be (-10,0,10).
			return new Vector3(Random.Range(-1,2)*_positionMod,Random.Range(0,2)*_positionMod,Random.Range(0,2)*_positionMod);
		}
	}
	
	void Start()
	{
		_cachedTransform = transform;
		_cachedGameObject = gameObject;
		
		AlignPosition();
		// Runs after AlignPosition, so _startPos is the aligned spot the tween returns to.
		PlaceToRandomPoint();
		Scaling();
		
		TweenToStart();
	}
	
	private void PlaceToRandomPoint()
	{
		_startPos = _cachedTransform.position;
		_cachedTransform.position += _randomVec;
	}
	
	private void TweenToStart()
	{
		LeanTween.move(_cachedGameObject,_startPos,1f).setEase(LeanTweenType.easeOutQuad).
			setOnComplete(OnEndMove);
	}
	
	private void OnEndMove()
	{
		_rayObj.SetTrigger(_rayExpandAnimatorTag);
	}
	
	public void MoveAway()
	{
		StartCoroutine(MoveAwayDelayed());
	}
	
	IEnumerator MoveAwayDelayed()
	{
		yield return new WaitForSeconds(_endDelay);
		_rayObj.SetTrigger(_rayFoldAnimatorTag);
		yield return new WaitForSeconds(_endDelay);
		// The rise starts 3 s after MoveAway: 1.5 s before the fold, then 1.5 s more. The UFO then
		// goes up 10 units over 1 s.
		LeanTween.move(_cachedGameObject,transform.position + Vector3.up * 10f,1f).setEase(LeanTweenType.easeOutQuad);
	}
}
