/*
 * Shows a flag made of two coloured sprites and a text label, picked by integer id from a
 * serialized list, and fades it in or out with LeanTween. Show looks up the entry and stores it in
 * _currentState. It then sets each colour at zero alpha and starts a fade from 0 to 1. Hide fades
 * from 1 to 0, but only when the last Show found an entry. Every fade step reads _currentState to
 * rebuild the colours.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MenuChooseFlagController : MonoBehaviour 
{
	[SerializeField]
	private Transform _searchTransform;

	[SerializeField]
	private tk2dSprite _backSprite;
	[SerializeField] 
	private tk2dSprite _frontSprite;
	[SerializeField] 
	private tk2dTextMesh _label;
	
	private MenuChooseFlagParam _currentState;
	
	[SerializeField] 
	private List<MenuChooseFlagParam> _flagParams = new List<MenuChooseFlagParam>();

	[SerializeField]
	private bool _playHide = true;

	public void Show(int pos)
	{
		// FirstOrDefault gives null when no entry has this id; when several share an id, the first
		// in list order wins.
		_currentState = _flagParams.FirstOrDefault(a => pos == a.Id);
		// A fade still running from an earlier Show would read the new state, which can be null.
		LeanTween.cancel(gameObject);

		if (_currentState != null){
			_playHide = true;
			// Alpha starts at 0 so the new colours and text don't flash at full strength before
			// the first fade step runs.
			_backSprite.color = new Color(_currentState.BackColor.r, _currentState.BackColor.g, _currentState.BackColor.b, 0);
			_frontSprite.color = new Color(_currentState.FrontColor.r, _currentState.FrontColor.g, _currentState.FrontColor.b, 0);
			_label.color = new Color(_currentState.LabelColor.r, _currentState.LabelColor.g, _currentState.LabelColor.b, 0);
			_label.text = _currentState.Text;
			ChangeAlpha(0, 1);
		}
		else
			_playHide = false;
	}

	public void Hide()
	{
		if (_playHide)
			ChangeAlpha(1, 0);
	}

	private void ChangeAlpha(float from, float to)
	{
		// Fades over 0.1 seconds, calling UpdateSpritesAlpha with each value in between.
		LeanTween.value(gameObject, UpdateSpritesAlpha, from, to, 0.1f);
	}

	/// <summary>
	/// Keeps the RGB of the current entry and changes only alpha, so all three elements fade
	/// together.
	/// </summary>
	private void UpdateSpritesAlpha(float alpha)
	{
		_backSprite.color = new Color(_currentState.BackColor.r, _currentState.BackColor.g, _currentState.BackColor.b, alpha);
		_frontSprite.color = new Color(_currentState.FrontColor.r, _currentState.FrontColor.g, _currentState.FrontColor.b, alpha);
		_label.color = new Color(_currentState.LabelColor.r, _currentState.LabelColor.g, _currentState.LabelColor.b, alpha);
	}
}

[System.Serializable]
public class MenuChooseFlagParam
{
	public int Id;
	public Color BackColor;
	public Color FrontColor;
	public Color LabelColor;
	public string Text;

}
