/*
 * Button whose action stores the serialized load config in GlobalValues.SceneToReturnFromOptions.
 */
using UnityEngine;

public class OpenOptionsButton : LevelChangerButton
{
    [SerializeField]
    LevelChangerLoadConfig SceneToReturnFromOptions;

    protected override void OnButtonAction()
    {
        GlobalValues.SceneToReturnFromOptions = SceneToReturnFromOptions;
    }
}
