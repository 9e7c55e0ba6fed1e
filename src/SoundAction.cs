/// <summary>
/// A game event that plays a sound; each one used needs a SoundContainer in GameSoundController.
/// Saved by name in prefab and scene data.
/// </summary>
public enum SoundAction
{
    PlayerJump,
    PlayerInWater,
    PlayerOnCatapult,
    PlayerOnFinish,
    PlayerCollideUFO,
    CollectSound1,
    CollectSound2,
    CollectSound3,
    SoundLose
}
