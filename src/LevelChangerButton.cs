/*
 * Button base that, when pressed and LevelLoadCondition allows it, runs the OnButtonAction hook
 * and then requests the configured level load.
 */
using UnityEngine;

public class LevelChangerButton : AbstractButton
{
    [SerializeField]
    protected LevelChangerLoadConfig _loadConfig;

    protected override void ButtonAction()
    {
        if(LevelLoadCondition())
    {
        OnButtonAction();
        LevelChanger.LoadLevel(_loadConfig);
    }
}

    protected virtual bool LevelLoadCondition()
{
    return true;
}

    protected virtual void OnButtonAction()
{
}
}
