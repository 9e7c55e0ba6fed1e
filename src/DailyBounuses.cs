/*
 * On Start, grants a random daily bonus when at least one full day has passed since the stored
 * bonus time. It then slides a banner in, waits _bannerHideTime seconds, slides the banner back
 * and destroys it. The bonus is added to the stored totals before the banner appears, and
 * DailyBonusContainer fills the banner's content.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyBounuses : MonoBehaviour
{
	[SerializeField]
	private List<BonusElem> bonuses;

	[SerializeField]
	private GameObject _bannerPrefab;
	[SerializeField]
	private Transform _initPoint;
	[SerializeField]
	private Transform _endPoint;
	[SerializeField]
	private float _bannerHideTime = 3f;

	private GameObject _createdBanner;

	public enum BonusType
	{
		Coin,
		MiniChups
	}

	void Start ()
	{
		BonusCheck ();
	}

	void BonusCheck ()
	{
		if (IsTimeToBonus ()) {
			ShowBanner ();
		}
	}

	bool IsTimeToBonus ()
	{
		DateTime currentDate = DateTime.Now;
		TimeSpan diference = currentDate - GlobalValues.LastBonusTime;
		// Days counts whole days, so 23 hours since the last bonus gives 0 and no bonus. The
		// stored time moves to now only when a bonus is given.
		if (diference.Days > 0) {
			GlobalValues.LastBonusTime = DateTime.Now;
			return true;
		} else {
			return false;
		}
	}

	public void ShowBanner ()
	{
		Debug.Log ("showBanner");
		// With integer bounds Random.Range excludes the maximum, so each index from 0 to Count-1
		// is equally likely.
		BonusElem newBonus = bonuses [UnityEngine.Random.Range (0, bonuses.Count)];
		AcceptBonus (newBonus);
		_createdBanner = Instantiate (_bannerPrefab);
		_createdBanner.transform.position = _initPoint.position;
		DailyBonusContainer _dailyBonus = _createdBanner.GetComponent <DailyBonusContainer> ();
		_dailyBonus.SetBonusParams (newBonus.bonus, newBonus.count);
		LeanTween.move (_createdBanner, _endPoint.position, 0.5f).setEase (LeanTweenType.easeOutQuad);
		Invoke ("HideBanner", _bannerHideTime);
	}

	void AcceptBonus (BonusElem newBonus)
	{
		switch (newBonus.bonus) {
		case BonusType.Coin: 
			{
				GlobalValues.CoinCounter += newBonus.count;
				break;
			}

		case BonusType.MiniChups: 
			{
				GlobalValues.MiniChups += newBonus.count;
				break;
			}
		}
	}

	void HideBanner ()
	{		
		LeanTween.move (_createdBanner, _initPoint.position, 0.5f).setEase (LeanTweenType.linear).setOnComplete (KillBanner);
	}

	void KillBanner ()
	{
		Destroy (_createdBanner);
	}

	[Serializable]
	private struct BonusElem
	{
		public BonusType bonus;
		public int count;
	}
}
