/*
 * Adapts a tk2dTextMesh to the current language in Start. If the serialized list has overrides for
 * the current language code, they set scale, position and line spacing. Otherwise the mesh scale
 * is multiplied by the global FontModifier. In both cases the localized font is applied and the
 * mesh is committed. Nothing happens when there is no text mesh or no localized font was loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizedTextMeshFontChanger : MonoBehaviour
{
    #region Non-Public members
    [SerializeField]
    private List<LocalizedMeshParams> _meshParams = null;
    private tk2dTextMesh _cachedTextMesh;
    #endregion

    #region lifecycle
    void Start()
    {
        _cachedTextMesh = GetComponent<tk2dTextMesh>();
        // Depends on LocalizationLanguageChanger having loaded the font in Awake, which runs
        // before any Start.
        if (GetComponent<tk2dTextMesh>() != null && LocalizationLanguageChanger.LocalizationFont != null)
        {
            if (_meshParams.Count > 0)
            {
                // The first entry whose LanguageID equals the current code wins.
                LocalizedMeshParams currentParams = _meshParams.Find(a => a.LanguageID == LocalizationLanguageChanger.instance.GetCurrentLanguageCode());
                if (currentParams != null)
                {
                    SetLocalizationParams(currentParams);
                }
                else
                {
                    // For example, a scale of (1,1,1) with a modifier of 1.2 becomes
                    // (1.2,1.2,1.2).
                    _cachedTextMesh.scale *= LocalizationLanguageChanger.FontModifier;
                }
            }
            else
            {
                _cachedTextMesh.scale *= LocalizationLanguageChanger.FontModifier;
            }
            _cachedTextMesh.font = LocalizationLanguageChanger.LocalizationFont;
            _cachedTextMesh.Commit();
        }
    }

    #endregion

    /// <summary>
    /// When a matching entry is found, FontModifier is not applied, so a false UseScale leaves the
    /// scale unchanged.
    /// </summary>
    public void SetLocalizationParams(LocalizedMeshParams currentParams)
    {
        if (currentParams.UseScale)
        {
            _cachedTextMesh.scale = currentParams.Scale;
        }
        if (currentParams.UseNewPosition)
        {
            transform.localPosition = currentParams.NewPosition;
        }
        if (currentParams.UseLineSpacing)
        {
            _cachedTextMesh.LineSpacing = currentParams.LineSpaceValue;
        }
    }
}
