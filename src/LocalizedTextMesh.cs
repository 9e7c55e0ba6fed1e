/*
 * Fills the text of the tk2dTextMesh on the same GameObject once, in Start, from a localization
 * key. The text is used as is or placed into _formatedString at {0}. Nothing changes when the key
 * is missing or there is no text mesh.
 */
using UnityEngine;
using SmartLocalization;

/// <summary>
/// This attribute makes sure every localized text mesh also gets the font and layout adjustments.
/// </summary>
[RequireComponent(typeof(LocalizedTextMeshFontChanger))]
public class LocalizedTextMesh : MonoBehaviour
{
    [SerializeField]
    private string _localizationKey;
    [SerializeField]
    private bool _useFormat;

    [SerializeField]
    [Tooltip("it uses for addition special simbols like !,: and others. write {0} and special symbol or text")]
    private string _formatedString;

    private LanguageManager _manager;

    #region lifecycle
    void Start()
    {
        _manager = LanguageManager.Instance;
        if(_manager.HasKey(_localizationKey) && GetComponent<tk2dTextMesh>() != null)
        {
            tk2dTextMesh textField = GetComponent<tk2dTextMesh>();
            string val = _manager.GetTextValue(_localizationKey);
            if(!_useFormat)
            {
                textField.text = val;
            }
            else
            {
                // For example, the format "{0}:" with the value "Score" gives "Score:".
                textField.text = string.Format(_formatedString, val);
            }
        }
    }
    #endregion

}
