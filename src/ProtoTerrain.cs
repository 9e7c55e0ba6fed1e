/*
 * Randomizes which interactive objects of a terrain piece are shown, and swaps its dynamic objects
 * to coins while the player's chocolate effect is active. The piece follows the effect through the
 * player's OnChokolateTime event for as long as it is enabled. _changedToChoko records the current
 * form, so each switch runs only once per change of state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtoTerrain : MonoBehaviour
{
	/* final random object bake

	 * create list of gameObject
	 * SetActive (by random) on these objects enabled or disabled
	 * 
	 */ 

	public Transform Waypoint;

	[SerializeField]
	private List<GameObject> _interactivementsList;

	[SerializeField]
	private List<Collider> _reactivateColliders;

	private bool _changedToChoko = false;

	private List<ProtoDynamicObject> _allDynamic = new List<ProtoDynamicObject>();
	//api
	#region API
	public void RebuildTerrain()
	{
		// When the list is empty, nothing changes, and that includes leaving the colliders as they
		// are.
		if (_interactivementsList.Count > 0) {

			int rnd;
			foreach (GameObject interactivement in _interactivementsList) {
				// Range(0, 2) on ints returns 0 or 1, so each object is shown with even odds.
				rnd = UnityEngine.Random.Range (0, 2);
				if (rnd == 1) {
					interactivement.SetActive (true);
				} else {
					interactivement.SetActive (false);
				}
			}

			foreach (Collider cldr in _reactivateColliders) {
				cldr.enabled = true;
			}
		}
	}
	#endregion

	void OnEnable()
	{
		ProtoPlayer.instance.OnChokolateTime += CheckChokoTime;
		// Applies the current state right away, so a piece enabled in the middle of a chocolate
		// effect shows coins at once.
		CheckChokoTime (ProtoPlayer.instance.IsChokolate);
	}

	void OnDisable()
	{
		ProtoPlayer.instance.OnChokolateTime -= CheckChokoTime;
	}

	void CheckChokoTime(bool isChokotime)
	{
		if (isChokotime) {
			if (!_changedToChoko) {
				ChangeActiveObjectsToCoins ();
			}
		} else if (_changedToChoko){
			ChangeActiveObjectsToDefault ();
		}
	}

	/// <summary>
	/// Built lazily on first switch; GetComponent also finds components on inactive objects, so
	/// hidden objects are collected too.
	/// </summary>
	void CollectDynamicObjects()
	{
		foreach (GameObject obj in _interactivementsList) {
			if (obj.GetComponent<ProtoDynamicObject> () != null) {
				_allDynamic.Add (obj.GetComponent<ProtoDynamicObject> ());
			}
		}
	}

	void ChangeActiveObjectsToCoins()
	{
		if (_allDynamic.Count == 0) {
			CollectDynamicObjects ();
		}

		foreach (ProtoDynamicObject pdo in _allDynamic) {
			pdo.ChangeToCoin ();
		}

		_changedToChoko = true;
	}

	void ChangeActiveObjectsToDefault()
	{
		if (_allDynamic.Count == 0) {
			CollectDynamicObjects ();
		}

		foreach (ProtoDynamicObject pdo in _allDynamic) {
			pdo.ChangeBack ();
		}

		_changedToChoko = false;
	}


}
