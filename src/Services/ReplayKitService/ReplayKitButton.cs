/*
 * A toggle button flips GlobalValues.IsReplayKitActive and shows the active or inactive object to
 * match it. Start applies the current flag so the visuals agree from the first frame.
 */
using UnityEngine;


namespace Services.ReplayKitService
{
public class ReplayKitButton : AbstractButton {
	[SerializeField] private GameObject _active;
	[SerializeField] private GameObject _inactive;

	void Start () {
		CheckButtonState ();
	}
	
	protected override void ButtonAction()
	{
		// The base action runs before the flag flips.
		base.ButtonAction ();
		GlobalValues.IsReplayKitActive = !GlobalValues.IsReplayKitActive;
		CheckButtonState ();
	}

	private void CheckButtonState ()
	{
		if (GlobalValues.IsReplayKitActive)
		{
			_active.SetActive (true);
			_inactive.SetActive (false);
		}
		else
		{
			_active.SetActive (false);
			_inactive.SetActive (true);
		}
	}
}
}
