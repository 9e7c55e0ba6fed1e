/*
 * On Start, shows the default options object and hides the Replaykit variant.
 */
using UnityEngine;

public class OptionsSwaper : MonoBehaviour {

    [SerializeField]
    GameObject _default;

    [SerializeField]
    GameObject _withReplaykit;

    void Start()
    {
        _withReplaykit.SetActive(false);
        _default.SetActive(true);
    }
}
