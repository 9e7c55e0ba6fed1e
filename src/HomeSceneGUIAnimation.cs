/*
 * When the home GUI animation ends, raises startLoading, starts an endless fade loop on the
 * loading text, and schedules the switch to the MenuChoose level. The loop alternates
 * TapToStartShow and TapToStartHide, each tweening alpha between 0 and 1 over _loadingPulseTime.
 */
using UnityEngine;
using System;

public class HomeSceneGUIAnimation : AbstractGUIAnimator
{
    [SerializeField]
    private tk2dTextMesh _loadingTextMesh;
    private int _loadingPushCounter;
    [SerializeField]
    private float _loadingPulseTime = 1.5f;
    [SerializeField]
    private float _loadingPulseCount = 3.0f;

    private Color _showColor = new Color(1.0f,1.0f,1.0f,1.0f);
    private Color _hideColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// Static event, so subscribers stay attached across scene instances until they remove
    /// themselves.
    /// </summary>
    public static event System.Action startLoading;

    protected override void GUIAnimEnd()
    {
        StartLoading();
        TapToStartShow();
        // The delay spans the full pulses, each a show plus a hide: 1.5 s × 2 × 3 = 9 s with the
        // defaults.
        base.Invoke("LoadMenuChoose", _loadingPulseTime * 2 * _loadingPulseCount);
    }
    void TapToStartShow()
    {
        LeanTween.value(this.gameObject, UpdateTapToStartColor, _hideColor, _showColor, _loadingPulseTime).setOnComplete(TapToStartHide);
    }
    void TapToStartHide()
    {
        LeanTween.value(this.gameObject, UpdateTapToStartColor, _showColor, _hideColor, _loadingPulseTime).setOnComplete(TapToStartShow);
    }
    void UpdateTapToStartColor(Color color)
    {
        _loadingTextMesh.color = color;
    }
    void StartLoading()
    {
        if (startLoading != null)
        {
            startLoading();
        }
    }
    void LoadMenuChoose()
    {
        LevelChanger.LoadLevel(new LevelChangerLoadConfig(LevelsDictionary.Level.MenuChoose));
    }
}
