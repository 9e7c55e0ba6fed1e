using System;
using UnityEngine;

/// <summary>
/// One camera position a menu scene can start from or move to.
/// </summary>
[Serializable]
public class MenuCameraStartPos
{
    public Vector3 SceneCameraPos;
}
