/*
 * Play button for one level on the choice screen, which also handles unlocking. Awake looks up the
 * challenge for the configured level and shows its unlock cost, and Start localizes the labels and
 * shows either the opened or the locked look. Pressing the button loads the level when the
 * challenge is open. Otherwise it spends coins to unlock the challenge, opening the shop popup
 * when coins are short, with a callback that retries the unlock. LevelLoadCondition first saves
 * the scroll position, then allows loading only when the choice screen is not mid-swipe.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class MenuChoosePlayLevelButton : LevelChangerButton
{
    #region Fields

    [SerializeField]
    private float _loadingPulseTime = 1.5f;
    /// <summary>
    /// Endpoints of the label pulse: opaque white and fully transparent white.
    /// </summary>
    private Color _showColor = new Color(1, 1, 1, 1);
    private Color _hideColor = new Color(1, 1, 1, 0);

    [SerializeField]
    private tk2dTextMesh _buttonLabel;

    [SerializeField]
    private GameObject _lockedGO;
    [SerializeField]
    private GameObject _openedGO;
    [SerializeField]
    private tk2dTextMesh _costLabel;

    /// <summary>
    /// English fallbacks, replaced in Start by the localized text.
    /// </summary>
    private string _loadText = "Loading";

    private string _loadTextKey = "MainScreen.loading";

    private string _challengeText = "Challenge";

    private string _challengeTextKey = "MainScreen.challenges";

    private LevelsChallenge _challengeData;

    [SerializeField]
    private List<LocalizedMeshParams> _loadTextParams;

    [SerializeField]
    private LocalizedTextMeshFontChanger _localizedText;

    private LanguageManager _manager;

    #endregion

    #region Public methods

    protected override bool LevelLoadCondition()
    {
        // Saves the scroll position even when loading is then refused, so returning to this menu
        // restores the current screen.
        MenuChooseCameraSwype.SavePos();
        Debug.Log(string.Format("LevelLoadCondition MenuChooseCameraSwype.IsLoadToLevelAvalibal: {0}", 
            MenuChooseCameraSwype.IsLoadToLevelAvalibal)
        );
        return MenuChooseCameraSwype.IsLoadToLevelAvalibal;
    }

    #endregion



    #region LifeCycle

    protected override void Awake()
    {
        base.Awake();

        // Requires a registry entry for the configured level, because later calls use
        // _challengeData without null checks.
        _challengeData = LevelsChallengeDictionary.GetChallengeByLevel(_loadConfig.Level);

        if (_costLabel != null)
        {
            _costLabel.text = _challengeData.OpenCost.ToString();
        }
    }

    void Start()
    {
        _manager = LanguageManager.Instance;
        _challengeText = _manager.GetTextValue(_challengeTextKey);
        _loadText = _manager.GetTextValue(_loadTextKey);

        SetButtonLabelText(_challengeText);

        SetViewState();
    }

    #endregion

	#region Button events

	/// <summary>
	/// Open challenges go through the base level-loading action; locked ones try to unlock instead.
	/// </summary>
	protected override void ButtonAction() {
        if (_challengeData.IsOpened())
        {
			base.ButtonAction();
        }
        else
        {
            if (!OpenLevel())
            {
                // The callback passed to the shop popup retries the unlock, and if coins are still
                // short it does nothing more.
                PopupManager.ShowPopup(PopupType.Shop, () => {
                    OpenLevel();
                });
            }
        }
	}
	
	private bool OpenLevel() {
		// Having exactly the cost is enough. For example, with 1500 coins and a cost of 1000,
		// coins drop to 500, the open state is stored and the view switches to opened.
		if (GlobalValues.CoinCounter >= _challengeData.OpenCost)
		{
			GlobalValues.CoinCounter -= _challengeData.OpenCost;
			_challengeData.SetOpenState(true);
			SetViewState();

            return true;
		}
        return false;
	}

	protected override void OnButtonAction()
	{
		if (_buttonLabel != null)
		{
			SetButtonLabelText(_loadText);
			// Picks the font settings for the current language; if none match, the label keeps its
			// current settings.
			LocalizedMeshParams localizedParams = _loadTextParams.Find(a => a.LanguageID == LocalizationLanguageChanger.instance.GetCurrentLanguageCode());
			
			if (localizedParams != null)
			{
				_localizedText.SetLocalizationParams(localizedParams);
			}
		}
		
		// The base handling runs after the label shows the loading text.
		base.OnButtonAction();
	}
	 
	#endregion

    #region Private methods

    void SetButtonLabelText(string newText)
    {
        _buttonLabel.text = newText;
    }

    void SetViewState()
    {
        if (_challengeData.IsOpened())
        {
            _openedGO.SetActive(true);
            _lockedGO.SetActive(false);
        }
        else
        {
            _openedGO.SetActive(false);
            _lockedGO.SetActive(true);
        }
    }

    #endregion



  #region Label view

    /// <summary>
    /// TapToStartShow and TapToStartHide chain into each other, fading the label in and out
    /// endlessly, with each half lasting _loadingPulseTime.
    /// </summary>
    void TapToStartShow()
    {
        LeanTween.value(gameObject, UpdateTapToStartColor, _hideColor, _showColor, _loadingPulseTime).setOnComplete(
            TapToStartHide);
    }

    void TapToStartHide()
    {
        LeanTween.value(gameObject, UpdateTapToStartColor, _showColor, _hideColor, _loadingPulseTime).setOnComplete(
            TapToStartShow);
    }

    void UpdateTapToStartColor(Color color)
    {
        _buttonLabel.color = color;
    }

    #endregion
}
