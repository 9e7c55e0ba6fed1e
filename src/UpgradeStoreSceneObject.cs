/*
 * Scene widget for one upgrade. It resolves its product by name, lights one indicator per bought
 * level and updates the price button. A click buys the next level when coins suffice; otherwise it
 * opens the shop popup and retries when that closes, if coins then suffice. It also refreshes
 * whenever GlobalValues reports a change.
 */
using System.Collections.Generic;
using UnityEngine;


public class UpgradeStoreSceneObject : MonoBehaviour
{

    [SerializeField]
    UpgradeStoreProductName _productName;
    UpgradeStoreProduct _product;

    [SerializeField]
    UpgradeStoreButton _button;

    [SerializeField]
    List<MeshRenderer> _indicators;
    [SerializeField]
    AudioClip _successBuyClip;

    int _currentUpgradeLevel;

    tk2dUIItem _buttonUIItem;

    void Start()
    {
        // A name missing from UpgradeStoreProductsList leaves _product null.
        _product = UpgradeStoreProductsList.GetProduct(_productName);

        RefreshStatus();

        _buttonUIItem = _button.GetComponent<tk2dUIItem>();
        _buttonUIItem.OnClick += UpgradeButtonClicked;
        GlobalValues.globalValuesChanged += GlobalValuesUpdateCallback;
    }

    void OnEnable()
    {
        // The first enable comes before Start, which subscribes; a later one subscribes again what
        // OnDisable removed.
        if (_buttonUIItem == null) return;
        _buttonUIItem.OnClick += UpgradeButtonClicked;
        GlobalValues.globalValuesChanged += GlobalValuesUpdateCallback;
    }


    void OnDisable()
    {
        _buttonUIItem.OnClick -= UpgradeButtonClicked;
        GlobalValues.globalValuesChanged -= GlobalValuesUpdateCallback;
    }

    void UpgradeButtonClicked()
    {
        if (CanBuyProduct())
        {
            tk2dUIAudioManager.Instance.Play(_successBuyClip);
            // Coins are charged before the level rises because the price depends on the current
            // level. At level 2 this charges 500; after the increment it would read 1000.
            GlobalValues.CoinCounter -= _product.GetUpgradeLevelPrice();
            _product.UpgradeLevel++;
            Debug.Log("upgrade Used " + _productName + " w\\param " + _product.UpgradeLevel);
            RefreshStatus();
        }
        else
        {
            PopupManager.ShowPopup(PopupType.Shop, OnStorePopupCloseHandler);
        }
    }

    void GlobalValuesUpdateCallback()
    {
        RefreshStatus();
    }

    void OnStorePopupCloseHandler()
    {
        if (CanBuyProduct())
        {
            UpgradeButtonClicked();
        }
    }

    bool CanBuyProduct()
    {
        return ((GlobalValues.CoinCounter - _product.GetUpgradeLevelPrice()) >= 0);
    }

    void RefreshStatus()
    {
        int upgradeLevel = _product.UpgradeLevel;


        for (int i = 0; i < upgradeLevel; i++)
        {
            // This only enables indicators: level 3 lights indicators 0, 1 and 2. The list needs
            // at least as many entries as the level, up to 5.
            _indicators[i].GetComponent<Renderer>().enabled = true;

        }

        _button.Refresh(_product.GetUpgradeLevelPrice());

    }


}
