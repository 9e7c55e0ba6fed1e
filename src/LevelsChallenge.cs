/*
 * Holds the fixed description of one challenge: identifiers, display name and font size, distance
 * text, the level it loads, its localization key and its unlock cost. Its unlocked state is kept
 * in PlayerPrefs under a key built from the challenge id.
 */
using UnityEngine;

public class LevelsChallenge {
	public string ChallangeId;
	public string MountainName;
	public float NameFontSize;
	public string Distance;
	public string MountainId;
	public LevelsDictionary.Level Level;
	public string LocalizationKey;
	public readonly int OpenCost;

	private bool _isOpenByDefault;

	public LevelsChallenge(string challangeId, string mountainName, float nameFontSize, string distance, string mountainId, LevelsDictionary.Level level, string localizationK, int openCost, bool isOpenByDefault)
	{
		ChallangeId = challangeId;
		MountainName = mountainName;
		Distance = distance;
		MountainId = mountainId;
		NameFontSize = nameFontSize;
		Level = level;
		LocalizationKey = localizationK;
		_isOpenByDefault = isOpenByDefault;
		OpenCost = openCost;
	}

	public bool IsOpened()
	{
		// Falls back to the default open state when nothing has been stored yet; only a stored 1
		// counts as opened.
		int value = _isOpenByDefault ? 1 : 0;

		return PlayerPrefs.GetInt(GetPrefsName(), value) == 1;
	}

	public void SetOpenState(bool isOpened)
	{
		PlayerPrefs.SetInt(GetPrefsName(), isOpened ? 1 : 0);
	}

	string GetPrefsName() {
		return ChallangeId + "OPENSTATE";
	}
}
