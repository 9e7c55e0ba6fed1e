/*
 * Static access to persistent player data stored through PrefsSerializator: coins, mini-chups,
 * control type, first-start and tutorial flags, level scores, challenge states and the last daily
 * bonus time. The bonus time is cached in a static field when the class is first used. Counters,
 * flags and scores are read from storage on each access. Most setters save immediately and raise
 * globalValuesChanged; the control type raises OnControlsChanged instead.
 */
using System;
using UnityEngine;

public class GlobalValues
{
	public static LevelChangerLoadConfig SceneToReturnFromOptions;

	public static event Action globalValuesChanged;
	public static event Action OnControlsChanged;

	const string CoinCounterPrefsName = "COINS";
	const string FirstStartPrefsName = "FIRST_START";
	const string ControlsPrefsName = "ControlType";
	const string MiniChupsPrefsName = "MINICHUPS";
	const string BombTutorialName = "BOMBTUTOR";
	const string GentlemanTutorialName = "GENTLEMANTUTOR";
	const string UFOTutorialName = "UFOTUTOR";
	const string GUMTutorialName = "GUMTUTOR";
	const string ChocolateTutorialName = "CHOCOTUTOR";
	const string LastBonusTimeName = "BONUSTIME";
	const string REPLAYKIT_STATE = "REPLAYKIT_STATE";
	const string REPLAYKIT_OFFER = "REPLAYKIT_OFFER";

	/// <summary>
	/// Parsed once from the saved string. The default "0" gives DateTime.FromBinary(0), the minimum
	/// date, so the first check sees many days passed and grants a bonus.
	/// </summary>
	static DateTime _cachedTime = DateTime.FromBinary (long.Parse (PrefsSerializator.LoadString (LastBonusTimeName, "0")));

	/// <summary>
	/// Each read goes through storage and each write raises globalValuesChanged, so a += costs one
	/// load, one save and one event.
	/// </summary>
	public static int CoinCounter {
		get { return PrefsSerializator.Load (CoinCounterPrefsName, 0); }

		set { 
			PrefsSerializator.Save (CoinCounterPrefsName, value);
			OnGlobalValuesChanged ();
		}
	}

	/// <summary>
	/// A stored 0 means first start. Setting false saves 1, while setting true saves nothing, so
	/// this setter cannot reset the flag.
	/// </summary>
	public static bool IsFirstStart {
		get { 
			int val = PrefsSerializator.Load (FirstStartPrefsName, 0);
			if (val == 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (!value) {
				PrefsSerializator.Save (FirstStartPrefsName, 1);
			}
		}
	}

	public static int GameControls {
		get{ return PrefsSerializator.Load (ControlsPrefsName, 0); }

		set { 
			PrefsSerializator.Save (ControlsPrefsName, value);
			if (OnControlsChanged != null) {
				OnControlsChanged ();
			}
		}
	}

	public static int MiniChups{ 
		get { return PrefsSerializator.Load (MiniChupsPrefsName, 0);}
		set { 
			PrefsSerializator.Save (MiniChupsPrefsName, value);
			OnGlobalValuesChanged ();
		}
	}

	/// <summary>
	/// Through these setters a tutorial flag only moves from unset to set: true saves 1 and false
	/// saves nothing, yet either value raises globalValuesChanged.
	/// </summary>
	public static bool BombTutorialShowed{ 
		get { 

			int val = PrefsSerializator.Load (BombTutorialName, 0);
			if (val != 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value)
				PrefsSerializator.Save (BombTutorialName, 1);

			OnGlobalValuesChanged ();
		}
	}

	public static bool GentlemanTutorialShowed { 
		get { 

			int val = PrefsSerializator.Load (GentlemanTutorialName, 0);
			if (val != 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value)
				PrefsSerializator.Save (GentlemanTutorialName, 1);

			OnGlobalValuesChanged ();
		}
	}

	public static bool UFOTutorialShowed { 
		get { 

			int val = PrefsSerializator.Load (UFOTutorialName, 0);
			if (val != 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value)
				PrefsSerializator.Save (UFOTutorialName, 1);

			OnGlobalValuesChanged ();
		}
	}

	public static bool GUMTutorialShowed { 
		get { 

			int val = PrefsSerializator.Load (GUMTutorialName, 0);
			if (val != 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value)
				PrefsSerializator.Save (GUMTutorialName, 1);

			OnGlobalValuesChanged ();
		}
	}

	public static bool ChocolateTutorialShowed { 
		get { 

			int val = PrefsSerializator.Load (ChocolateTutorialName, 0);
			if (val != 0) {
				return true;
			} else {
				return false;
			}
		}

		set {
			if (value)
				PrefsSerializator.Save (ChocolateTutorialName, 1);

			OnGlobalValuesChanged ();
		}
	}

	public static DateTime LastBonusTime {
		get { return _cachedTime; }

		// The cache is updated first, and the date is saved as the decimal string of ToBinary, the
		// form the static initializer parses back with long.Parse and FromBinary.
		set {
			_cachedTime = value;
			PrefsSerializator.SaveString (LastBonusTimeName, _cachedTime.ToBinary ().ToString ());
		}
	}

	public static bool IsReplayKitActive {
		get {
			return false;
		}

		set { PrefsSerializator.Save (REPLAYKIT_STATE, value ? 1 : 0);}
	}

	public static bool IsReplayKitOfferActive {
		get {
			return false;
		}

		set { PrefsSerializator.Save(REPLAYKIT_OFFER, value ? 1 : 0);}
	}

	public static int GetScore (LevelsDictionary.Level lvl)
	{
		// Scores use the level enum's name as the storage key, so the string overload reads the
		// same entry when given that name.
		return PrefsSerializator.Load (lvl.ToString (), 0);
	}

	public static int GetScore (string levelName)
	{
		return PrefsSerializator.Load (levelName, 0);
	}

	public static void SetScore (LevelsDictionary.Level lvl, int score)
	{
		int cachedScore = PrefsSerializator.Load (lvl.ToString (), 0);
		// Only a higher score is saved and sent to SocialController. An equal or lower one, such
		// as 80 against a stored 100, changes nothing and raises no event.
		if (cachedScore < score) {
			if (SocialController.Instance != null) {
				SocialController.Instance.UpdatePlayerScore (lvl, score);
			}

			PrefsSerializator.Save (lvl.ToString (), score);
		}
	}

	public static bool IsChallengeComplete (LevelsChallengeDictionary.LevelChallenge challenge)
	{
		return IsChallengeComplete (challenge.ToString ());
	}

	public static bool IsChallengeComplete (string challengeName)
	{
		int val = PrefsSerializator.Load (challengeName, 0);
		// Only a stored 1 counts as complete, and a missing key reads as 0.
		return val == 1;
	}

	public static void SetChallengeState (LevelsChallengeDictionary.LevelChallenge challenge, bool isComplete)
	{
		SetChallengeState (challenge.ToString (), isComplete);
	}

	/// <summary>
	/// Unlike scores, challenge states are overwritten unconditionally, so passing false clears a
	/// completed challenge.
	/// </summary>
	public static void SetChallengeState (string challengeName, bool isComplete)
	{
		int val = (isComplete ? 1 : 0);
		PrefsSerializator.Save (challengeName, val);
		OnGlobalValuesChanged ();
	}

	public static void OnGlobalValuesChanged ()
	{
		if (globalValuesChanged != null) {
			globalValuesChanged ();
		}
	}
}
