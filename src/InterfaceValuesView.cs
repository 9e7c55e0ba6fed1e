/*
 * Shows one global value, coins or mini-chups, on a text label between a configurable prefix and
 * postfix. The label is filled once in Start. After that it is refreshed each time GlobalValues
 * raises its change event, and it listens only while enabled.
 */
using UnityEngine;

public class InterfaceValuesView : MonoBehaviour
{
    enum View
    {
        Coin,
        Score,
        MiniTorvoto
    }

    [SerializeField] private View _displayView;
    [SerializeField] private tk2dTextMesh _label;

    [SerializeField] private string _perfix = string.Empty;
    [SerializeField] private string _postfix = string.Empty;

    #region lifecycle

    void OnEnable()
    {
        GlobalValues.globalValuesChanged += GlobalValuesChanged;
    }

    void OnDisable()
    {
        GlobalValues.globalValuesChanged -= GlobalValuesChanged;
    }

    void Start()
    {
        GlobalValuesChanged();
    }

    #endregion

    private void GlobalValuesChanged()
    {
        string str = string.Empty;
        switch (_displayView)
        {
            case View.Coin:
                str = GlobalValues.CoinCounter.ToString();
                break;
            // Score sets no text, so the label shows only the prefix and postfix.
            case View.Score:
                break;
            case View.MiniTorvoto:
                str = GlobalValues.MiniChups.ToString();
                break;
        }

        // For example, a prefix of "x" with 120 coins shows "x120".
        _label.text = _perfix + str + _postfix;
    }
}
