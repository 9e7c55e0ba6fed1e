/*
 * Chooses the active language when the scene starts and loads the matching tk2d font and font-size
 * modifier, which it exposes statically for LocalizedTextMeshFontChanger. When _forceLoad is set,
 * _localeID wins; otherwise the supported system language is used. If neither applies, the font
 * stays unset and FontModifier stays 1. The language is applied again on each scene load, but the
 * font and modifier are not reloaded then.
 */
using System;
using SmartLocalization;
using UnityEngine;

public class LocalizationLanguageChanger : MonoBehaviour
{
    #region const
    /// <summary>
    /// Localization key whose value is the Resources path of the font asset.
    /// </summary>
    private const string _fontLanguageKey = "FontData";
    #endregion
    #region public
    public static LocalizationLanguageChanger instance;
    [HideInInspector]
    public LanguageManager _manager;
    public static tk2dFontData LocalizationFont
    {
        get { return _font; }
    }
    public static float FontModifier
    {
        get;
        set;
    }
    #endregion

    #region Non-Public members
    [SerializeField]
    private bool _forceLoad = false;
    [SerializeField]
    private string _localeID;
    private static tk2dFontData _font;
    #endregion

    #region lifecycle
    void Awake()
    {
        // Each Awake overwrites the static instance, and there is no duplicate check.
        instance = this;
        _manager = LanguageManager.Instance;
        FontModifier = 1.0f;
        SmartCultureInfo langInfo = _manager.GetSupportedSystemLanguage();
        // With no supported system language and _forceLoad false, the whole block is skipped, so
        // LocalizationFont stays null and text meshes keep their own fonts.
        if (langInfo != null || _forceLoad)
        {
            if (_forceLoad)
            {
                _manager.ChangeLanguage(_localeID);
            }
            else
            {
                _manager.ChangeLanguage(langInfo);
            }

            string path = _manager.GetTextValue(_fontLanguageKey);
            _font = Resources.Load<tk2dFontData>(path);
            // The invariant culture makes "1.2" parse the same way on devices whose locale uses a
            // comma as the decimal separator. float.Parse throws if the stored text is not a
            // number.
            FontModifier = float.Parse(_manager.GetTextValue("FontSizeModifier"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    void OnLevelWasLoaded(int lvl)
    {
        _manager = LanguageManager.Instance;
        SmartCultureInfo langInfo = _manager.GetSupportedSystemLanguage();
        if (langInfo != null || _forceLoad)
        {
            if (_forceLoad)
            {
                _manager.ChangeLanguage(_localeID);
            }
            else
            {
                _manager.ChangeLanguage(langInfo);
            }
        }
    }

    #endregion

    /// <summary>
    /// The code is compared with LocalizedMeshParams.LanguageID when a text mesh chooses its layout
    /// overrides.
    /// </summary>
    public string GetCurrentLanguageCode()
    {
        if (_forceLoad)
        {
            return _localeID;
        }
        return _manager.GetSupportedSystemLanguageCode();
    }
}
/// <summary>
/// Per-language layout overrides for a text mesh. Each Use flag decides whether
/// SetLocalizationParams applies the value beside it.
/// </summary>
[Serializable]
public class LocalizedMeshParams
{
    public string LanguageID;
    public Vector3 Scale;
    public bool UseScale;
    public Vector3 NewPosition;
    public bool UseNewPosition;
    public float LineSpaceValue;
    public bool UseLineSpacing;
}
