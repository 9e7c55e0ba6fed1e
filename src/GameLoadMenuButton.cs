using UnityEngine;

public class GameLoadMenuButton : LevelChangerButton
{
    protected override void OnButtonAction()
    {
        // Self means reload the current scene, found from the loaded scene name.
        if (_loadConfig.Level == LevelsDictionary.Level.Self)
        {
            _loadConfig.Level = LevelsDictionary.GetLevelByString(Application.loadedLevelName);
        }
        // Unpauses (timeScale and TimeService's pause flag) so the next scene does not start paused.
        if (Time.timeScale != 1.0f)
        {
            TimeService.Unpause();
        }
    }
}
