// Stand-in for 2D Toolkit's tk2dUIItem: a UI item raising down/release/click events; the host presses it with Tap().
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;

	/// <summary>True between the down and the release of a press.</summary>
	public bool IsPressed { get; private set; }

	/// <summary>Stand-in extra: a press and release (down, release, click); false when inactive or disabled.</summary>
	public bool Tap()
	{
		if (!CanTap())
		{
			return false;
		}

		IsPressed = true;
		if (OnDown != null) OnDown();
		if (OnDownUIItem != null) OnDownUIItem(this);

		IsPressed = false;
		if (OnRelease != null) OnRelease();
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);

		// A handler above may have hidden or destroyed the item: then the press is no click.
		if (!CanTap())
		{
			return true;
		}
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		return true;
	}

	bool CanTap()
	{
		// A disabled collider takes no touches (tk2d hits items through their colliders).
		Collider c = this != null ? GetComponent<Collider>() : null;
		return this != null && enabled && gameObject.activeInHierarchy && (c == null || c.enabled);
	}
}
