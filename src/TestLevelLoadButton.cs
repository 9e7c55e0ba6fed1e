/*
 * Loads the scene named in _levelName when its tk2d UI item is clicked, while enabled.
 */
using UnityEngine;

public class TestLevelLoadButton : MonoBehaviour
{
	[SerializeField] string _levelName;
	[SerializeField] tk2dUIItem _selfItem;

	void OnEnable ()
	{
		_selfItem.OnClick += LoadLevel;
	}

	void OnDisable()
	{
		_selfItem.OnClick -= LoadLevel;
	}

	void LoadLevel()
	{
		Application.LoadLevel (_levelName);
	}
}
