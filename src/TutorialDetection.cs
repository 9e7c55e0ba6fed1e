/*
 * Shows each first-encounter tutorial popup once, when this trigger body touches an object with a
 * known name. The game is frozen while the popup is shown and resumes afterwards. GlobalValues
 * flags record which popups were already shown, and the object disables itself once all five are
 * set.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class TutorialDetection : MonoBehaviour
{
	const string _gentlemanGameName = "Gentleman";
	const string _badUfoGameName = "UFOBad(Clone)";
	const string _bombGameName = "Bomb";
	const string _gumGameName = "Gum0";
	const string _chokoGameName = "Chocolate0";

	private Rigidbody _cachedRigid;

	//show results on detection and manage time

	void Start()
	{
		_cachedRigid = GetComponent<Rigidbody> ();
		if (GlobalValues.BombTutorialShowed && GlobalValues.GentlemanTutorialShowed && GlobalValues.UFOTutorialShowed 
			&& GlobalValues.GUMTutorialShowed && GlobalValues.ChocolateTutorialShowed) {
			gameObject.SetActive (false);
		}

		if (GlobalValues.BombTutorialShowed && GlobalValues.ChocolateTutorialShowed && GlobalValues.GentlemanTutorialShowed 
			&& GlobalValues.GUMTutorialShowed && GlobalValues.UFOTutorialShowed) {
			gameObject.SetActive (false);
		}
	}
	//keep wake up rigidbody for triggers check then on sleep (* GC)
	void FixedUpdate()
	{
		if (_cachedRigid.IsSleeping ()) {
			_cachedRigid.WakeUp ();
		}
	}

	void OnTriggerEnter(Collider c)
	{
		// Names must match exactly, for example the "(Clone)" suffix Unity gives instantiated
		// objects; the flag is set before showing, and return limits each contact to one popup.
		if (!GlobalValues.BombTutorialShowed && c.name == _bombGameName) {
			GlobalValues.BombTutorialShowed = true;
			ShowTutorial (PopupType.DangerBombPopup);
			return;
		}
		if (!GlobalValues.GentlemanTutorialShowed && c.name == _gentlemanGameName) {
			GlobalValues.GentlemanTutorialShowed = true;
			ShowTutorial (PopupType.DangerGentlemanPopup);
			return;
		}
		if (!GlobalValues.UFOTutorialShowed && c.name == _badUfoGameName) {
			GlobalValues.UFOTutorialShowed = true;
			ShowTutorial (PopupType.DangerUFOPopup);
			return;
		}
		if (!GlobalValues.GUMTutorialShowed && c.name == _gumGameName) {
			GlobalValues.GUMTutorialShowed = true;
			ShowTutorial (PopupType.TutorialGum);
			return;
		}
		if (!GlobalValues.ChocolateTutorialShowed && c.name == _chokoGameName) {
			GlobalValues.ChocolateTutorialShowed = true;
			ShowTutorial (PopupType.TutorialChoko);
			return;
		}
	}

	void ShowTutorial(PopupType pType)
	{
		TimeManager.ChangeToStop ();
		PopupManager.ShowPopup (pType, ReturnToNormal);

	}

	void ReturnToNormal()
	{
		// Normal time resumes only when no popup window is still open.
		if (!PopupManager.IsWindowShowed) {
			TimeManager.ChangeToDefault ();
		}
	}
}
