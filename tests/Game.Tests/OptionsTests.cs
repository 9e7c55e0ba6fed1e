/*
 * Covers the MainScreen options scene reached from level select: the options and back buttons, and
 * the music and sound switches with their effect on the menu melody and pooled effects. It also
 * covers the control scheme radio buttons and debug panel, and the recording toggle. The restart
 * test quits, resets the host on the same data folder and reloads PlayerPrefs, so only what was
 * written to disk carries over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The options screen (scene MainScreen): the way there and back, music and sound, control schemes, recording.</summary>
public class OptionsTests : GameTest
{
    [Fact]
    public void OptionsButtonOpensOptionsAndBackReturnsToLevelSelect()
    {
        Load("MenuChoose");
        Do("tap OptionsButton");
        Wait(0.1f);
        Assert.Equal("MainScreen", Application.loadedLevelName);
        // The return target is already recorded as MenuChoose before Back uses it.
        Assert.Equal(LevelsDictionary.Level.MenuChoose, GlobalValues.SceneToReturnFromOptions.Level);
        Do("tap Back");
        Wait(0.1f);
        Assert.Equal("MenuChoose", Application.loadedLevelName);
    }

    [Fact]
    public void MusicAndSoundSwitchesReachTheMelodyAndEffectsAndSurviveARestart()
    {
        Load("MainScreen");
        var melody = GameObject.Find("MenuMelody").GetComponent<AudioSource>();
        Assert.True(melody.isPlaying);
        Do("tap Music");
        Do("tap Sound");
        // With music off the melody's volume is 0, and with sound off a played effect spawns no
        // PooledSound.
        Assert.Equal(0f, melody.volume);
        Assert.Contains("Default/Music: sprite music_off", Screen());
        GameSoundController.instance.PlaySound(SoundAction.PlayerJump);
        Assert.Empty(Object.FindObjectsOfType<PooledSound>());

        string data = Application.persistentDataPath;
        // Quit, a host reset and PlayerPrefs.Load on the same folder act as a restart, so the
        // melody does not start and both switches show off.
        Do("quit");
        Host.Reset();
        Application.persistentDataPath = data;
        PlayerPrefs.Load();
        Load("MainScreen");
        melody = GameObject.Find("MenuMelody").GetComponent<AudioSource>();
        Assert.False(melody.isPlaying);
        Assert.Contains("Default/Sound: sprite sound_off", Screen());
        Do("tap Music");
        Do("tap Sound");
        Assert.True(melody.isPlaying);
        Assert.Equal(1f, melody.volume);
        GameSoundController.instance.PlaySound(SoundAction.PlayerJump);
        Assert.True(Object.FindObjectsOfType<PooledSound>().Single().GetComponent<AudioSource>().isPlaying);
        // After both switches are turned back on, the two stored prefs add up to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_PREFS") + PlayerPrefs.GetInt("SOUND_PREFS"));
    }

    [Fact]
    public void SoundSwitchesAnswerAgainAfterTheOptionsAreHiddenAndShown()
    {
        Load("MainScreen");
        var options = GameObject.Find("Options");
        // Deactivating and reactivating the options object must leave the Sound button responsive.
        options.SetActive(false);
        options.SetActive(true);
        Do("tap Sound");
        Assert.False(SoundManager.IsSoundActive);
        Assert.Contains("Default/Sound: sprite sound_off", Screen());
    }

    [Fact]
    public void TappedSchemeIsStoredAndShownAndTheDebugPanelSetsItAsWritten()
    {
        // The counter on OnControlsChanged checks that one tap raises exactly one change; it is
        // removed right after, so later steps are not counted.
        int changes = 0;
        System.Action counter = () => changes++;
        GlobalValues.OnControlsChanged += counter;
        Load("MainScreen");
        Do("tap Tap");
        GlobalValues.OnControlsChanged -= counter;
        Assert.Equal(1, GlobalValues.GameControls);
        Assert.Equal(1, changes);
        Assert.Contains("Default/Tap/Status: sprite radio_on", Screen());
        Assert.Contains("Default/Tilt/Status: sprite radio_off", Screen());

        // The debug ControlsSwipe button sets scheme 2 and its label but leaves the radio status
        // unchanged until the next load, where the joystick entry shows on.
        Do("tap ControlsSwipe");
        Assert.Equal(2, GlobalValues.GameControls);
        Assert.Contains("Controls/Current: text \"Current: swipe\"", Screen());
        Assert.Contains("Default/Tap/Status: sprite radio_on", Screen());
        Load("MainScreen");
        Assert.Contains("Default/Joystick/Status: sprite radio_on", Screen());
    }

    [Fact]
    public void RecordingToggleWritesItsStateAndTheDefaultLayoutShows()
    {
        Load("MainScreen");
        Assert.Contains("Options/Default/Title", Screen());
        Assert.DoesNotContain("WithReplaykit", Screen());
        // One tap on Record stores 1 and shows the off sprite with no On child.
        Do("tap Record");
        Assert.Equal(1, PlayerPrefs.GetInt("REPLAYKIT_STATE"));
        Assert.Contains("Default/Record/Off: sprite record_off", Screen());
        Assert.DoesNotContain("Record/On", Screen());
    }
}
