/// <summary>
/// Which switch an OptionsSound button toggles.
/// </summary>
public enum SoundType
{
    music,
    sound
}
