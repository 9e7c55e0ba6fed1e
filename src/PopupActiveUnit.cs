/*
 * Wraps one live popup. Construction loads the prefab at PopupData.ResourcesPath, instantiates it
 * and listens for its BasePopup closing. On close it unsubscribes and reports itself through
 * OnPopupClosed. Callbacks are only stored here, never invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Объект активной инстанцированной всплывающей подсказки
/// </summary>
public class PopupActiveUnit {

    public event Action<PopupActiveUnit> OnPopupClosed;

    public PopupData Data { get; private set; }
    public GameObject PopupGameObject { get; private set; }
    public BasePopup PopupComponent { get; private set; }

    public List<Action> Callbacks { get; private set; }
    
    /// <summary>
    /// Конструктор всплывающей подсказки
    /// </summary>
    /// <param name="data">Данные всплывающей подсказки</param>
	public PopupActiveUnit(PopupData data) {
        // With null data every property stays null and no popup is created. The callback
        // constructors still run their own bodies afterwards.
        if (data == null) {
            Debug.LogError("Can't create popup from null data!");
            return;
        }
        Data = data;

        PopupGameObject = Resources.Load(data.ResourcesPath) as GameObject;
        // The variable first holds the prefab asset, then is replaced by its scene clone.
        PopupGameObject = UnityEngine.Object.Instantiate(PopupGameObject);
        PopupComponent = PopupGameObject.GetComponent<BasePopup>();
        
        PopupComponent.popupClosed += OnPopupClosedHandler;
	}

    /// <summary>
    /// Copies the caller's list. The data-only constructor leaves Callbacks null.
    /// </summary>
    public PopupActiveUnit(PopupData data, List<Action> callbacks) : this(data) {
        Callbacks = new List<Action>(callbacks);
    }

    public PopupActiveUnit(PopupData data, Action callback) : this(data) {
        Callbacks = new List<Action>();
        Callbacks.Add(callback);
    }

    private void OnPopupClosedHandler() {
        PopupComponent.popupClosed -= OnPopupClosedHandler;
        if(OnPopupClosed != null) {//Какой-то PopupManager поймает и удалит отсюда этот popup
            OnPopupClosed(this);
        }
    }
}
