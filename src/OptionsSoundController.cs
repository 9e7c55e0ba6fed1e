/*
 * Hosts the sound toggles. Each toggle is initialised once in Awake, release events are hooked on
 * every enable, and a release goes to the entry owning that UI item. Items not in the list are
 * ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OptionsSoundController : MonoBehaviour
{
    [SerializeField]
    List<OptionsSound> _optionsSound;

    void Awake()
    {
        _optionsSound.ForEach(a => { a.Init(); });
    }

    void OnEnable()
    {
        _optionsSound.ForEach(a => { a.UIItem.OnReleaseUIItem += OnClick; });
    }

    void OnDisable()
    {
        _optionsSound.ForEach(a => { a.UIItem.OnReleaseUIItem -= OnClick; });
    }

    void OnClick(tk2dUIItem UIItem)
    {
        var selected = _optionsSound.FirstOrDefault(a => a.UIItem == UIItem);
        if (selected != null)
        {
            selected.Click();
        }
    }
}
