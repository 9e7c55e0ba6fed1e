/*
 * Base for touchable tk2d UI objects: it routes the tk2dUIItem's down, click and release events
 * into four empty virtual hooks that subclasses override. A press calls StartDragEvent and then
 * ButtonPressed, a click calls ButtonAction, and a release calls EndDragEvent.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
[RequireComponent(typeof(BoxCollider))]
public class AbstarctToucheObject : MonoBehaviour
{
	private tk2dUIItem _UIItem;
	protected Transform _cachedTransform;

	protected virtual void Awake ()
	{
		_UIItem = GetComponent<tk2dUIItem> ();
		_cachedTransform = transform;

	}

	protected virtual void OnEnable ()
	{

		// Awake runs before OnEnable, so _UIItem is already fetched here. Adding handlers here and
		// removing them in OnDisable keeps each handler subscribed once across disable and enable
		// cycles.
		if (_UIItem != null) {
			_UIItem.OnDown += OnDownEvent;
			_UIItem.OnClick += OnClickEvent;
			_UIItem.OnRelease += OnReleaseEvent;
		}
	}

	protected virtual void OnDisable ()
	{
		if (_UIItem != null) {
			_UIItem.OnDown -= OnDownEvent;
			_UIItem.OnClick -= OnClickEvent;
			_UIItem.OnRelease -= OnReleaseEvent;
		}
	}

	void OnDownEvent ()
	{
		StartDragEvent ();
		ButtonPressed ();
	}

	void OnClickEvent ()
	{
		ButtonAction ();
	}

	void OnReleaseEvent ()
	{
		EndDragEvent ();
	}

	protected virtual void ButtonPressed ()
	{
	}

	protected virtual void ButtonAction ()
	{
	}

	protected virtual void StartDragEvent ()
	{
	}

	protected virtual void EndDragEvent ()
	{
	}
}
