/*
 * End-of-run screen. Each enable fills the progress bar and the score, distance and coin labels
 * from MainProto when it exists. Start sets the localized mountain name for the current level's
 * challenge, then applies per-language tweaks to that mesh. The infinity level uses
 * _infinityRunParams and every other level uses _localizationParams, and Commit applies the result
 * to the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class VictoryScreen : MonoBehaviour
{
    const string _metersChar = "m";
    const string _scoreStr = "Score: ";
    const string _medalBaseTag = "GameEndMedal";

    [SerializeField]
    tk2dUIProgressBar _progressBar;
    [SerializeField]
    tk2dTextMesh _scoreLabel;
    [SerializeField]
    tk2dTextMesh _distanceLabel;
    [SerializeField]
    tk2dTextMesh _coinLabel;
    [SerializeField]
    tk2dSprite _medalSprite;
    [SerializeField]
    GameObject _towerSprite;
    [SerializeField]
    tk2dTextMesh _rankTM;
    [SerializeField]
    tk2dTextMesh _mountainNameText;
    [SerializeField]
    List<LocalizedMeshParams> _localizationParams;
    [SerializeField]
    List<LocalizedMeshParams> _infinityRunParams;

    Medals _medalTag = Medals.None;

    enum Medals { Gold, Silver, Bronze, None }

    void OnEnable()
    {
        // Guarded, so enabling the screen without a MainProto instance leaves the labels
        // untouched.
        if (MainProto.instance != null)
        {
            ShowProgressBar();
            ShowTextParams();
        }

        if (SocialController.Instance != null)
        {
            ChangeMedal();
        }
    }

    void Start()
    {
        // Without a name mesh, the localization work is skipped. Otherwise MainProto.instance must
        // exist.
        if (_mountainNameText != null)
        {
            LevelsChallenge challenge = LevelsChallengeDictionary.GetChallengeByLevel(MainProto.instance.CurrentLevelID);
            _mountainNameText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(challenge.LocalizationKey);
            if (challenge.Level == LevelsDictionary.Level.GameLevelInfinity)
            {

				SetLocalizationParams(ref _infinityRunParams, ref _mountainNameText);
            }
            else
            {
				SetLocalizationParams(ref _localizationParams, ref _mountainNameText);
            }
			
			_mountainNameText.Commit();
        }
    }

	void SetLocalizationParams(ref List<LocalizedMeshParams> localizeParams, ref tk2dTextMesh meshToLocalize)
    {
		// An empty list, or no entry for the current language code, leaves the mesh unchanged. A
		// matching entry applies only the scale, position or line spacing whose flag is set.
		if(localizeParams.Count > 0)
		{

			LocalizedMeshParams param = localizeParams.Find(a => a.LanguageID == LocalizationLanguageChanger.instance.GetCurrentLanguageCode());

			if(param!=null)
			{
				if (param.UseScale)
				{
					meshToLocalize.scale = param.Scale;
				}

				if (param.UseNewPosition)
				{
					meshToLocalize.transform.localPosition = param.NewPosition;
				}

				if(param.UseLineSpacing)
				{
					meshToLocalize.LineSpacing = param.LineSpaceValue;
				}
			}
		}
    }

    void ShowProgressBar()
    {
        if (_progressBar != null)
        {
            // Uses the same run-progress source as the options panel's bar.
            _progressBar.Value = MainProto.instance.GetRunProgress();
        }
    }

    void ShowTextParams()
    {
        _scoreLabel.text = MainProto.instance.CurrentScore.ToString();
        if (AbstractGoal.instance.MetersTrackLength != 0)
        {
            _distanceLabel.text = MainProto.instance.TraveledDistance.ToString();
        }
        else
        {
            _distanceLabel.text = MainProto.instance.TraveledDistance.ToString();		
        }
        _coinLabel.text = MainProto.instance.CollectedCoins.ToString();
    }

    void ChangeMedal()
    {
        
    }


}
