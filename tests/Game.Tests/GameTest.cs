using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Resets the stand-in before each test (objects, in-memory PlayerPrefs, time, seed, services)
/// and drives the game the way the start does.
/// </summary>
public abstract class GameTest
{
    private readonly Commands _commands = new Commands();

    protected GameTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.RegisterAll();
    }

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Step(1f / 60f);
    }

    protected static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    /// <summary>A typed command of the start: tap, touch, tilt, key, back, answer...</summary>
    protected void Do(string command)
    {
        _commands.Run(command);
    }

    protected static string Screen()
    {
        return string.Join("\n", Commands.ScreenLines());
    }

    /// <summary>Sets a static of the game, as a new process would have it.</summary>
    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            .SetValue(null, value);
    }
}
