/*
 * Fills in one challenge's tile on the choice screen: localized mountain name, mountain number,
 * current best score and a completion badge. The data comes from the challenge registry for the
 * configured enum value. The score line is rebuilt whenever global values change, while the name,
 * number and badge are set only once, at start.
 */
using UnityEngine;
using SmartLocalization;

public class MenuChooseLevelsChallengeView : MonoBehaviour
{
    /// <summary>
    /// The text shrinks by this much per character; for example, a 7-letter name loses 0.21 from
    /// its x and y scale.
    /// </summary>
    private const float _scaleMod = 0.03f;

    [SerializeField] private LevelsChallengeDictionary.LevelChallenge _challenge;

    [SerializeField] private tk2dTextMesh _mountainName;
    [SerializeField] private tk2dTextMesh _mountainScore;
    [SerializeField] private tk2dTextMesh _mountainId;

    [SerializeField] private GameObject _completeBadge;

    private LanguageManager _langManager;

    private const string scoreKey = "MainScreen.score";

    private void Start()
    {
        _langManager = LanguageManager.Instance;

        LevelsChallenge levelsChallenge = LevelsChallengeDictionary.GetChallengeByEnum(_challenge);

        if (levelsChallenge != null)
        {

            if (_mountainName != null)
            {
				string localizedName = _langManager.GetTextValue (levelsChallenge.LocalizationKey);
                _mountainName.text = localizedName;
				// The z scale is set to 1.
				_mountainName.scale = new Vector3(_mountainName.scale.x - _scaleMod * localizedName.Length,
					_mountainName.scale.y - _scaleMod * localizedName.Length,
					1f);
            }

            SetScore();
			
            if (_mountainId != null)
            {
                _mountainId.text = levelsChallenge.MountainId;
            }
        }

       // The badge is set even when no challenge data was found.
       if (GlobalValues.IsChallengeComplete(_challenge))
		{
			_completeBadge.SetActive(true);
		}
		else {
			_completeBadge.SetActive(false);
		}
    }

    /// <summary>
    /// The subscription follows enable and disable, so a disabled tile gets no updates.
    /// </summary>
    private void OnEnable()
    {
        GlobalValues.globalValuesChanged += OnGlobalValuesUpdateHandler;
    }

    private void OnDisable()
    {
        GlobalValues.globalValuesChanged -= OnGlobalValuesUpdateHandler;
    }

    private void OnGlobalValuesUpdateHandler()
    {
        SetScore();
    }

    private void SetScore()
    {

		LevelsChallenge levelsChallenge = LevelsChallengeDictionary.GetChallengeByEnum(_challenge);

        if (_mountainScore != null)
        {
			// Needs a registry entry for _challenge, and needs Start to have set _langManager
			// first.
			int score = GlobalValues.GetScore(levelsChallenge.Level);
            // Shown as "label: score", with the label localized.
            _mountainScore.text = string.Format("{0}: {1}", _langManager.GetTextValue(scoreKey), score);
        }
    }
}
