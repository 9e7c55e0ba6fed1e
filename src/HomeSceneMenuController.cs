/*
 * Places the home camera at start. The first start in the process runs ApplicationInit.Init and
 * tweens the camera from position 0 to position 1, while later starts jump straight to position 1.
 * Either way CameraOnDown waits _onDownAnimDelay before firing the GUI animator trigger.
 */
using UnityEngine;

public class HomeSceneMenuController : AbstractMenuController
{
    private const string GIUAnimatorTriggerName = "Anim";

    [SerializeField]
    private Animator _GIUAnimator;
    [SerializeField]
    private float _toDownAnimDelay = 2.0f;
    [SerializeField]
    private float _toDownAnimTime = 1.5f;
    [SerializeField]
    private float _onDownAnimDelay = 0.5f;

    /// <summary>
    /// Static, so it outlives scene reloads and is true only for the first home scene in the
    /// process.
    /// </summary>
    private static bool _isFirstStart = true;

    protected override void SetStartCameraPos()
    {
        if (_isFirstStart)
        {
            Debug.Log("_isFirstStart = " + _isFirstStart);
            _isFirstStart = false;
            ApplicationInit.Init();
            // _cameraPositions must hold at least two entries.
            SetCameraPos(_cameraPositions[0].SceneCameraPos);
            // Defaults: a 2 s wait, a 1.5 s ease-out move, then 0.5 s before the trigger, so the
            // GUI animates about 4 s after load.
            LeanTween.move(_mainCameraTransform.gameObject, _cameraPositions[1].SceneCameraPos, _toDownAnimTime).setDelay(_toDownAnimDelay).setOnComplete(CameraOnDown).setEase(LeanTweenType.easeOutQuad);
        }
        else
        {
            Debug.Log("_isFirstStart = " + _isFirstStart);
            SetCameraPos(_cameraPositions[1].SceneCameraPos);
            CameraOnDown();
        }
    }
    void CameraOnDown()
    {
        Invoke("ShowGUIAnim", _onDownAnimDelay);
    }
    void ShowGUIAnim()
    {
        _GIUAnimator.SetTrigger(GIUAnimatorTriggerName);
    }
}
