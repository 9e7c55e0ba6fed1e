/*
 * Switches the continue offer between two sub views by MainProto's GalraliaDeadCount each time the
 * object is enabled. Its buttons only raise OnUseMiniChups or OnUseAd for a subscriber to handle,
 * and the cost labels and progress bar are filled in from outside.
 */
using UnityEngine;
using System;

public class GameContinueView : MonoBehaviour
{
    public event Action OnUseMiniChups;
    public event Action OnUseAd;

    [Tooltip("internal sub views with buttons ad and mini chups")]
    [SerializeField]
    private GameObject _baseView;
    [Tooltip("internal sub view with button")]
    [SerializeField]
    private GameObject _additionalView;
    [SerializeField]
    private tk2dUIProgressBar _progressBar;
    [SerializeField]
    private tk2dTextMesh[] _miniChupsCostLabels;

    public tk2dUIProgressBar ProgressBar
    {
        get
        {
            return _progressBar;
        }
    }

    void OnEnable()
    {
        SwapSubViews(MainProto.instance.GalraliaDeadCount);
    }

    void SwapSubViews(int deathCount)
    {
        // Up to two deaths show the base view; from the third on (3 > 2) the additional view
        // replaces it. Both views are set every time, so exactly one is active.
        if (deathCount > 2)
        {
            _baseView.SetActive(false);
            _additionalView.SetActive(true);
        }
        else
        {
            _baseView.SetActive(true);
            _additionalView.SetActive(false);
        }
    }

    public void SetMiniChupsCostText(string text)
    {
        // Writes the same text to every cost label so they stay in step; an empty array changes
        // nothing.
        foreach (tk2dTextMesh mesh in _miniChupsCostLabels)
        {
            mesh.text = text;
        }
    }

    public void Btn_UseMiniChups()
    {
        // Raises the event only when it has a subscriber; with none, the press does nothing.
        if (OnUseMiniChups != null)
        {
            OnUseMiniChups();
        }
    }

    public void Btn_UseAd()
    {
        if (OnUseAd != null)
        {
            OnUseAd();
        }
    }
}
