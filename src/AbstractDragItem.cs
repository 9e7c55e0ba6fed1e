/*
 * Draggable touch object. A press starts a drag only while dragging is enabled, and a release ends
 * a drag only if one started; subclasses react through StartDrag and EndDrag. Enabling also
 * toggles the tk2dUIDragItem component, and GoToStartPos tweens the object back to a stored local
 * position.
 */
using UnityEngine;


public abstract class AbstractDragItem : AbstarctToucheObject
{
	[SerializeField]
	private float _timeBackToStartPos = 0.5f;

	private tk2dUIDragItem _dragItem;
	private Vector3 _startPos; 

	protected bool _isDrag = false;
	protected bool _isDragAvalibal = false;

	protected override void Awake ()
	{
		base.Awake ();
		_dragItem = transform.GetComponent<tk2dUIDragItem> ();
	}

	public void SetDragEnablePublic (bool enabled)
	{
		SetDragEnable (enabled);
	}

	protected void SetDragEnable (bool enabled)
	{
		// Without a drag component the flag stays false, so a drag can never start on this object.
		if (_dragItem != null) {
			_isDragAvalibal = enabled;
			_dragItem.enabled = enabled;
		}
	}

	protected void SetStartPos (Vector3 pos)
	{		
		_startPos = pos;
	}

	protected void GoToStartPos ()
	{		
		// Tweens in local space over _timeBackToStartPos seconds, which is 0.5 by default, with a
		// cubic ease-out.
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", _startPos, "islocal", true, "time", _timeBackToStartPos, "easetype", iTween.EaseType.easeOutCubic));	
	}
	
	protected override void StartDragEvent ()
	{
		if (_isDragAvalibal) {
			_isDrag = true;
			StartDrag ();
		}
	}

	/// <summary>
	/// A drag that started ends on release, even if dragging was disabled between press and
	/// release.
	/// </summary>
	protected override void EndDragEvent ()
	{
		if (_isDrag) {
			_isDrag = false;
			EndDrag ();
		}
	}

	public bool GetDragAvalibal ()
	{
		return _isDragAvalibal;
	}

	protected virtual void StartDrag ()
	{
		
	}

	protected virtual void EndDrag ()
	{
		
	}

	protected virtual void OnStartPos ()
	{

	}
}
