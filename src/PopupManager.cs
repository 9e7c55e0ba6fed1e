/*
 * Shows popups as a stack over a dimming blackout and a large collider that blocks input beneath
 * them. ShowPopup creates the manager on first use, wraps the popup data in a PopupActiveUnit and
 * pushes it. The previous top moves +2 in z and is darkened, and the first popup fades the
 * blackout in. ClosePopup pops the top and hides it; when the unit reports closing, OnPopupClosed
 * runs its callbacks, raises OnPopupHide, then restores the new top or lifts the block. The
 * manager survives scene loads and resets its state in OnLevelWasLoaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    const float _blackoutShowTime = 0.5f;
    const float _blackoutHideTime = 0.5f;
    const float _blackoutAlphaShow = 0.7f;
    const float _blackoutAlphaHide = 0.0f;

    static PopupManager _instance;
    BoxCollider _collider;
    static System.Action CloseDelegate;
    static SpriteRenderer _cachedBlackout;
    /// <summary>
    /// The top of the stack is the popup currently in front.
    /// </summary>
    static Stack<PopupActiveUnit> _activePopups = new Stack<PopupActiveUnit>();
    static Color stdColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    public static bool IsWindowShowed
    {
        get
        {
            if (_activePopups.Count > 0)
                return true;
            return false;
        }
    }

    public static event System.Action OnPopupHide;


    void Awake ()
    {
        // Keeps a single manager: a second one destroys its own object.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
    public static void ShowPopup(PopupType type)
    {
        ShowPopup(type, null);
    }
    public static void ShowPopup(PopupType type, System.Action closeCallbackDelegate)
    {
        if (_instance == null)
        {
            // Creating the GameObject with the PopupManager type runs Awake at once, so _instance
            // is set before InitManager uses it below.
            InitManager();
        }
        PopupData data = PopupDictionary.GetPopupData(type);
        if (data == null)
        {
            Debug.LogError("Can't find popup data for type:" + type.ToString());
            return;
        }
        PopupActiveUnit unit = new PopupActiveUnit(data, closeCallbackDelegate);
        unit.PopupGameObject.transform.position = data.StartPos;
        unit.OnPopupClosed += OnPopupClosed;
        unit.PopupComponent.Show();
        // Count is read before the push: 0 means this is the first popup, so the blackout fades
        // in.
        if (_activePopups.Count == 0)
        {
            ShowBlackout();
        }
        if (_activePopups.Count > 0)
        {
            PopupActiveUnit lastShowedPopup = _activePopups.Peek();
            // Vector3.back is (0,0,-1), so subtracting it raises z by 2; OnPopupClosed adds it
            // back.
            lastShowedPopup.PopupGameObject.transform.position -= Vector3.back * 2.0f;
            lastShowedPopup.PopupComponent.TurnInBlack(true);
        }
        _activePopups.Push(unit);
        SetPopupBlock(true);
    }
    public static void ClosePopup()
    {
        if (_activePopups.Count > 0)
        {
            // The blackout starts fading out when the last popup is popped; the input block is
            // lifted only later, in OnPopupClosed.
            if (_activePopups.Count - 1 <= 0)
            {
                HideBlackout();
            }
            // Popped here, so by the time OnPopupClosed runs, the top of the stack is the popup
            // beneath.
            PopupActiveUnit popup = _activePopups.Pop();
            popup.PopupComponent.Hide();
        }
    }

    static void InitManager()
	{
		GameObject managerObject = new GameObject("PopupManager", typeof(PopupManager));
		managerObject.transform.position = new Vector3(0, 0, PopupDictionary.PopupsZPos + 1);
		managerObject.layer = (int)LayerDictionary.Layer.GUI;
		_instance._collider = managerObject.AddComponent<BoxCollider>();
		// Collider starts disabled and is switched on only while popups are open.
		_instance._collider.size = new Vector3(50, 50, 1);
		_instance._collider.enabled = false;

		InitBlackout();
	}
    static void InitBlackout()
    {
        GameObject blackout= new GameObject("blackout");
        blackout.transform.localScale = Vector3.one * 1000;
        blackout.transform.SetParent(_instance.transform);
        blackout.layer = (int)LayerDictionary.Layer.GUI;
        // A one-pixel sprite scaled by 1000 covers the view; it starts fully transparent.
        Sprite magicSprite = Resources.Load<Sprite>("MagicPixel");
        _cachedBlackout = blackout.AddComponent<SpriteRenderer>();
        _cachedBlackout.sprite = magicSprite;
        _cachedBlackout.color = stdColor;
        _cachedBlackout.sortingLayerName = SortingLayersDictionary.Layer.GUI.ToString();
        _cachedBlackout.sortingOrder = 20;
    }
  
    static void OnPopupClosed(PopupActiveUnit unit)
    {
        // Detached first so each unit runs this handler once.
        unit.OnPopupClosed -= OnPopupClosed;
        // Callbacks run after the pop, so one that checks IsWindowShowed, as RecordPopupClosed
        // does, sees the stack without this popup.
        foreach(System.Action action in unit.Callbacks)
        {
            if(action != null)
            {
                action.Invoke();
            }
        }
        if (OnPopupHide != null)
        {
            OnPopupHide();
        }
        if (_activePopups.Count > 0)
        {
            PopupActiveUnit lastShowedPopup = _activePopups.Peek();
            lastShowedPopup.PopupGameObject.transform.position += Vector3.back * 2.0f;
            lastShowedPopup.PopupComponent.TurnInBlack(false);
        }
        else
        {
            SetPopupBlock(false);
        }
    }
    static void ShowBlackout()
    {
        // setUseEstimatedTime drives the fade by real time, so it still plays while timeScale is
        // 0.
        LeanTween.value(_cachedBlackout.gameObject, _blackoutAlphaHide, _blackoutAlphaShow, _blackoutShowTime).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnUpdate(ColorTween);
    }
    static void HideBlackout()
    {
        LeanTween.value(_cachedBlackout.gameObject, _blackoutAlphaShow, _blackoutAlphaHide, _blackoutHideTime).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnUpdate(ColorTween);
    }
    static void ColorTween(float alphaValue)
    {
        // Only alpha changes; rgb stays black from stdColor.
        _cachedBlackout.color = new Color(stdColor.r, stdColor.g, stdColor.b, alphaValue);
    }
    static void SetPopupBlock(bool state)
    {
        _instance._collider.enabled = state;
        // Also disables camera swiping while a popup is up and re-enables it when the block lifts.
        MenuChooseCameraSwype.IsSwypeActive = !state;
    }
    /// <summary>
    /// After a scene load the blackout and block are reset. Every stack entry is removed, and its
    /// close callbacks are detached, so they never run.
    /// </summary>
    void OnLevelWasLoaded(int levelId )
    {
        _collider.enabled = false;
        // Cancels any running fade so it cannot overwrite the reset colour.
        LeanTween.cancel(_cachedBlackout.gameObject);
        _cachedBlackout.color = stdColor;
        while (_activePopups.Count > 0)
        {
            PopupActiveUnit popup = _activePopups.Pop();
            popup.OnPopupClosed -= OnPopupClosed;
        }
    }
}
