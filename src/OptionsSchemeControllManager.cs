/*
 * Drives the control-scheme list. On enable it publishes the inspector colors as statics, hooks
 * each entry's release event and refreshes every entry. A release stores the matching entry's
 * scheme in GlobalValues.GameControls, then refreshes all entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OptionsSchemeControllManager : MonoBehaviour
{
    [SerializeField]
    List<OptionsControlScheme> _controlSchemes;

    [SerializeField]
    Color _schemeActiveColor;
    [SerializeField]
    Color _schemeDeactiveColor;

    public static Color SchemeActiveColor;
    public static Color SchemeDeactiveColor;

    void OnEnable()
    {
        // Assigned before RefreshWindow because OptionsControlScheme reads these static colors
        // while refreshing.
        SchemeActiveColor = _schemeActiveColor;
        SchemeDeactiveColor = _schemeDeactiveColor;

        _controlSchemes.ForEach(a => { a.UIItem.OnReleaseUIItem += OnClick; });
        RefreshWindow();
    }

    void OnDisable()
    {
        _controlSchemes.ForEach(a => { a.UIItem.OnReleaseUIItem -= OnClick; });
    }

    void OnClick(tk2dUIItem UIItem)
    { 
        var selected = _controlSchemes.FirstOrDefault(a=> a.UIItem == UIItem);
        // A release from an item not in the list leaves the setting unchanged but still refreshes.
        if (selected != null)
        {
            GlobalValues.GameControls = (int) selected.Scheme;
        }

        RefreshWindow();
    }

    void RefreshWindow()
    {
        _controlSchemes.ForEach(a => 
            { 
                a.Refresh();
            });
    }
}
