/*
 * Maps each PopupType to a resource path string and the start position the popup is placed at.
 * PopupManager looks a type up through GetPopupData before it builds a popup, and uses PopupsZPos
 * to place its own blocking layer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each member needs an entry in _popups; without one, ShowPopup logs an error and shows nothing.
/// </summary>
public enum PopupType
{
    UpgradeStore,
    GameVictory,
    GameLose,
    Options,
    Leaderboard,
    Shop,
    GameOptions,
    InfinityOptions,
    DangerBombPopup,
    DangerGentlemanPopup,
    DangerUFOPopup,
    TutorialGum,
    TutorialChoko,
    NewRecord,
    ChallengeCompletePopup,
    GameLoseInfinity,
    NewCarRed,
    NewCarGrey
}

public class PopupDictionary
{
    /// <summary>
    /// Shared popup depth; PopupManager puts its blocking collider one unit further along z, at
    /// -94.
    /// </summary>
    public static readonly float PopupsZPos = -95;

    /// <summary>
    /// Every popup starts at x 0 and z -95; UpgradeStore starts at y -30.48, all others at y 30.48.
    /// </summary>
    static private Dictionary<PopupType, PopupData> _popups = new Dictionary<PopupType, PopupData>()
    {
        { PopupType.UpgradeStore, new PopupData("Popups/UpgradeStore", new Vector3(0.0f, -30.48f, PopupsZPos)) },
        { PopupType.GameVictory, new PopupData("Popups/GameVictory", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.GameLose, new PopupData("Popups/GameLose", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.Options, new PopupData("Popups/Options", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.Leaderboard, new PopupData("Popups/Leaderboard", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.Shop, new PopupData("Popups/Shop", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.GameOptions, new PopupData("Popups/GameOptions", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.InfinityOptions, new PopupData("Popups/InfinityOptions", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.DangerBombPopup, new PopupData("Popups/DangerBombPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.DangerGentlemanPopup, new PopupData("Popups/DangerGentlemanPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.DangerUFOPopup, new PopupData("Popups/DangerUFOPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.TutorialGum, new PopupData("Popups/TutorialGumPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.TutorialChoko, new PopupData("Popups/TutorialChokoPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.NewRecord, new PopupData("Popups/NewRecordPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.ChallengeCompletePopup, new PopupData("Popups/ChallengeCompletePopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.GameLoseInfinity, new PopupData("Popups/GameLoseInfinity", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.NewCarRed, new PopupData("Popups/NewRedCarPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) },
        { PopupType.NewCarGrey, new PopupData("Popups/NewGreyCarPopup", new Vector3(0.0f, 30.48f, PopupsZPos)) }
    };

    /// <summary>
    /// A type with no entry gives null instead of throwing.
    /// </summary>
    public static PopupData GetPopupData(PopupType popupType)
    {
        PopupData result;
        if (_popups.TryGetValue(popupType, out result))
        {
            return result;
        }
        return null;
    }
}
