/*
 * Lets the player pick accel, tap or swipe controls with three buttons, stores the choice in
 * PlayerPrefs as 0, 1 or 2, and shows it in a text label.
 */
using UnityEngine;

public class PlayerControllerTypes : MonoBehaviour {

	private const string _prefsID = "ControlType";

	[SerializeField]
	private tk2dUIItem _tapButton;
	[SerializeField]
	private tk2dUIItem _accelButton;
	[SerializeField]
	private tk2dUIItem _swipeButton;

	[SerializeField]
	private tk2dTextMesh _currentControl;

	private void OnEnable()
	{
		_tapButton.OnClick += SetTap;
		_accelButton.OnClick += SetAccel;
		_swipeButton.OnClick += SetSwipe;
	}

	private void OnDisable()
	{
		_tapButton.OnClick -= SetTap;
		_accelButton.OnClick -= SetAccel;
		_swipeButton.OnClick -= SetSwipe;
	}

	private void Start()
	{
		// Start also caps the frame rate at 60. A stored value outside 0 to 2 leaves the label
		// unchanged.
		Application.targetFrameRate = 60;
		int control = PlayerPrefs.GetInt(_prefsID, 0);
		if (control == 0)
			_currentControl.text = "Current: accel";
		if (control == 1)
			_currentControl.text = "Current: tap";
		if (control == 2)
			_currentControl.text = "Current: swipe";
	}

	private void SetAccel()
	{
		PlayerPrefs.SetInt (_prefsID, 0);
		_currentControl.text = "Current: accel";
	}

	private void SetTap()
	{
		PlayerPrefs.SetInt (_prefsID, 1);
		_currentControl.text = "Current: tap";
	}

	private void SetSwipe()
	{
		PlayerPrefs.SetInt (_prefsID, 2);
		_currentControl.text = "Current: swipe";
	}
}
