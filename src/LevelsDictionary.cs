/*
 * Maps Level values to scene names and back by a linear scan of a fixed list. GetLevelName returns
 * the name paired with a level, and GetLevelByString returns the first listed level whose enum
 * name contains the given text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public struct LevelData
{
    public LevelsDictionary.Level Level;
    public string LevelName;

    public LevelData(LevelsDictionary.Level level, string levelName)
    {
        Level = level;
        LevelName = levelName;
    }
}

public class LevelsDictionary
{
    /// <summary>
    /// Order matters for GetLevelByString because the first match wins. OptionsScreen pairs with
    /// the scene name MainScreen.
    /// </summary>
    private static List<LevelData> _levels = new List<LevelData>()
	    {
		    new LevelData(Level.HomeScene, "HomeScene"),
            new LevelData(Level.MenuChoose, "MenuChoose"),
            new LevelData(Level.OptionsScreen, "MainScreen"),
            new LevelData(Level.GameLevel1, "GameLevel1"),
            new LevelData(Level.GameLevel2, "GameLevel2"),
            new LevelData(Level.GameLevel3, "GameLevel3"),
            new LevelData(Level.GameLevelInfinity, "Infinity"),
        };


    public static string GetLevelName(Level level)
    {
        // For a level not in the list, such as GameLevel4, FirstOrDefault yields a default
        // LevelData, so the name is null.
        return _levels.FirstOrDefault(a => a.Level == level).LevelName;
    }

    /// <summary>
    /// Самый нищебродоский способо перебрать левелы
    /// </summary>
    public static Level GetLevelByString(string levelMask)
    {
        // Example: "Level" matches GameLevel1 first. Text that matches nothing returns
        // default(LevelData).Level, which is HomeScene (0), and an empty string matches HomeScene
        // directly.
        return _levels.FirstOrDefault(a => a.Level.ToString().Contains(levelMask)).Level;
    }

    public enum Level
    {
        HomeScene,
        MenuChoose,
        OptionsScreen,
        GameLevel1,
        GameLevel2,
        GameLevel3,
        GameLevel4,
        GameLevel5,
        GameLevel6,
        GameLevel7,
        /// <summary>
        /// The explicit 10 follows GameLevel7 (9), so Self is 11. GameLevel4..7 only name leaderboards.
        /// </summary>
        GameLevelInfinity = 10,
        Self,
    };
}
