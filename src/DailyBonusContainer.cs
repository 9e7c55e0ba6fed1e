/*
 * Fills a daily bonus banner with localized text and a sprite chosen by bonus type. For a Coin
 * bonus of 5, the description reads "+5 " followed by the localized coin name.
 */
using UnityEngine;
using SmartLocalization;

public class DailyBonusContainer : MonoBehaviour
{
	const string _localizationCoinKey = "Service.coins";
	const string _localizationMiniChupsKey = "Service.miniChups";
	const string _localizationDailyGoalKey = "Service.dailyBonus";

	[SerializeField]
	tk2dTextMesh _descriptionText;
	[SerializeField]
	tk2dSprite _bonusImage;
	[SerializeField]
	tk2dTextMesh _dailyGoalText;

	public void SetBonusParams (DailyBounuses.BonusType bonusType, int count)
	{
		string itemName = string.Empty;
		// Any other type keeps an empty item name and leaves the sprite unchanged.
		switch (bonusType) {
		case DailyBounuses.BonusType.Coin:
			itemName = SmartLocalization.LanguageManager.Instance.GetTextValue (_localizationCoinKey);
			_bonusImage.SetSprite (2);
			break;

		case DailyBounuses.BonusType.MiniChups:
			itemName = SmartLocalization.LanguageManager.Instance.GetTextValue (_localizationMiniChupsKey);
			_bonusImage.SetSprite (1);
			break;
		}

		_descriptionText.text = string.Format ("+{0} {1}", count.ToString (), itemName);
		_dailyGoalText.text = SmartLocalization.LanguageManager.Instance.GetTextValue (_localizationDailyGoalKey);
	}	
}
