/*
 * Holds one inspector-filled bundle of HUD references, the score, coin, part, mini chups and meter
 * labels plus the restart, back, pause and continue controls, handed out through GetGUIParams.
 */
using UnityEngine;
using System;

public class GameInterfaceGUI : MonoBehaviour {

    [SerializeField]
    private GameInterfaceRelation _params;

    public GameInterfaceRelation GetGUIParams()
    {
        return _params;
    }
}

/// <summary>
/// Serializable so Unity shows and saves these fields inside GameInterfaceGUI.
/// </summary>
[Serializable]
public sealed class GameInterfaceRelation
{
    public tk2dTextMesh Score;
    public tk2dTextMesh Coins;
    public tk2dTextMesh GalraliaParts;
    public tk2dTextMesh MiniChups;
    public tk2dTextMesh Meters;

    public tk2dUIItem RestartScreen;
    public tk2dUIItem BackButton;
    public tk2dUIItem PauseButton;
    public GameContinueView ContinueView;
}
