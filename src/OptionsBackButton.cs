/*
 * Leaves the options screen by loading the scene stored as the return target.
 */
using UnityEngine;

public class OptionsBackButton : AbstractButton
{
    protected override void ButtonAction()
    {
        Debug.Log (GlobalValues.SceneToReturnFromOptions.Level.ToString ());
        LevelChanger.LoadLevel(GlobalValues.SceneToReturnFromOptions);
    }
}
