/*
 * Static registry that maps each LevelChallenge value to its LevelsChallenge data. It offers
 * lookups by enum value and by loaded level, and a reverse lookup from a challenge back to its
 * enum. Every method reads the same four shared entries, and the lists it builds follow the
 * dictionary's enumeration order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class LevelsChallengeDictionary
{
	#region Fields

	/// <summary>
	/// The values are explicit: the three challenges are 0, 1 and 2, and Infinity is 7, so int
	/// casts do not follow declaration order.
	/// </summary>
	public enum LevelChallenge
	{
		Infinity = 7,
		Challenge1 = 0,
		Challenge2 = 1,
		Challenge3 = 2,
	}

	/// <summary>
	/// Freeride and the first challenge are open by default and cost nothing; the second and third
	/// cost 1000 and 2000 to unlock.
	/// </summary>
	private static Dictionary<LevelChallenge, LevelsChallenge> _dictionary = new Dictionary<LevelChallenge, LevelsChallenge>()
	{
		{LevelChallenge.Infinity, new LevelsChallenge("Freeride", "freeride", 2f, string.Empty, string.Empty, LevelsDictionary.Level.GameLevelInfinity, "MainScreen.infiniteRun", 0, true)},
		{LevelChallenge.Challenge1, new LevelsChallenge("Challange_01", "trivor", 2f, "2000", "01", LevelsDictionary.Level.GameLevel1, "Mountains.trivor", 0, true)},
		{LevelChallenge.Challenge2, new LevelsChallenge("Challange_02", "rakaposhi", 1.8f, "5000", "02", LevelsDictionary.Level.GameLevel2, "Mountains.rakaposhi", 1000, false)},
		{LevelChallenge.Challenge3, new LevelsChallenge("Challange_03", "everest", 2f, "8000", "03", LevelsDictionary.Level.GameLevel3, "Mountains.everest", 2000, false)}
	};

	#endregion

	#region Public methods

	public static LevelsChallenge GetChallengeByEnum(LevelChallenge challengeEnum)
	{
		LevelsChallenge challenge;
		if (_dictionary.TryGetValue(challengeEnum, out challenge))
		{
			return challenge;
		}

		// Returns null for any value without an entry, such as an enum cast from an undefined int.
		return null;
	}
	
	public static List<string> ChallangeNamesList()
	{
		List<string> challengeIds = new List<string>();

		foreach (var item in _dictionary)
		{
			challengeIds.Add(item.Value.ChallangeId);
		}

		return challengeIds;
	}

	public static List<LevelsChallenge> GetChallengeList()
	{
		List<LevelsChallenge> challengeList = new List<LevelsChallenge>();

		foreach (var item in _dictionary)
		{
			challengeList.Add(item.Value);
		}

		return challengeList;
	}

	public static LevelsChallenge GetChallengeByLevel(LevelsDictionary.Level level)
	{
		List<LevelsChallenge> challengeList = GetChallengeList();
		// Returns the first challenge whose Level matches, or null when none does.
		return challengeList.FirstOrDefault(a => a.Level == level);
	}

	/// <summary>
	/// The challenge must not be null. Entries are matched by ChallangeId, not by reference.
	/// </summary>
	public static LevelChallenge GetEnumByClass(LevelsChallenge challenge)
	{
		foreach (var item in _dictionary)
		{
			if (item.Value.ChallangeId == challenge.ChallangeId)
			{
				return item.Key;
			}
		}

		// An unknown id falls back to Infinity, so callers cannot tell "not found" apart from the
		// free-ride entry.
		return LevelChallenge.Infinity;
	}

	#endregion

}
