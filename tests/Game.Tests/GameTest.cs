using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        ResetGameStatics();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        WWW.RedirectTo = WebStandIn.Start();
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

    private static List<KeyValuePair<FieldInfo, object>> _statics;

    /// <summary>The game's statics as a new process has them: each test starts as a fresh start.</summary>
    private static void ResetGameStatics()
    {
        if (_statics == null)
        {
            _statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (var type in typeof(GlobalValues).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        _statics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
                    }
                }
            }
        }
        foreach (var pair in _statics)
        {
            pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    /// <summary>A collection gets a copy of its first contents; anything else is kept as it is.</summary>
    private static object Copy(object value)
    {
        if (!(value is ICollection) || value is Array || !value.GetType().IsGenericType)
        {
            return value;
        }
        var copy = Activator.CreateInstance(value.GetType());
        if (value is IDictionary dictionary)
        {
            foreach (DictionaryEntry entry in dictionary)
            {
                ((IDictionary)copy).Add(entry.Key, entry.Value);
            }
            return copy;
        }
        var items = new List<object>();
        foreach (var item in (IEnumerable)value)
        {
            items.Add(item);
        }
        var type = value.GetType();
        var add = type.GetMethod("Add") ?? type.GetMethod("Enqueue") ?? type.GetMethod("Push");
        if (add.Name == "Push")
        {
            items.Reverse();
        }
        foreach (var item in items)
        {
            add.Invoke(copy, new[] { item });
        }
        return copy;
    }

    /// <summary>A player who has seen the first-time tutorials: the track's dangers stop no time.</summary>
    protected static void TutorialsSeen()
    {
        foreach (string key in new[] { "BOMBTUTOR", "GENTLEMANTUTOR", "UFOTUTOR", "GUMTUTOR", "CHOCOTUTOR" })
        {
            PlayerPrefs.SetInt(key, 1);
        }
    }
}
