// Stand-in for 2D Toolkit's tk2dUIItem: a UI item raising down/release/click events; the host presses it with Tap().
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	/// <summary>Stand-in extra: a press and release (down, release, click); false when inactive or disabled.</summary>
	public bool Tap()
	{
		if (!CanTap())
		{
			return false;
		}

		if (OnDown != null) OnDown();
		if (OnRelease != null) OnRelease();
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);

		// A handler above may have hidden or destroyed the item: then the press is no click.
		if (!CanTap())
		{
			return true;
		}
		if (OnClick != null) OnClick();
		return true;
	}

	bool CanTap()
	{
		if (this == null || !enabled || !gameObject.activeInHierarchy)
		{
			return false;
		}
		// A disabled collider takes no touches (tk2d hits items through their colliders).
		Collider c = GetComponent<Collider>();
		return c == null || c.enabled;
	}
}
