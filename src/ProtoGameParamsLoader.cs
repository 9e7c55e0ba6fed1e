/*
 * Sets up a scene-persistent singleton that holds the game's tunable parameters, spawn tables,
 * grid collections and upgrade modifiers. Awake keeps only the first instance and fills its data
 * in order: spawn tables, then grid collections, then the "saved" parameters XML, then the upgrade
 * XML. It then picks the spawn table for the current scene. OnLevelWasLoaded repeats that pick on
 * the surviving instance after each scene change, so GetSpawnTable always returns the table chosen
 * for the scene that is loaded now.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a spawn table with the name that CacheSpawnTable matches against scene-derived names.
/// </summary>
[Serializable]
public sealed class LoadedSpawnTable
{
	public string tableName;
	public SpawnTable table;

	public LoadedSpawnTable(string name, SpawnTable t)
	{
		tableName = name;
		table = t;
	}
}
		
/// <summary>
/// Plain data object; the XML loader fills it, so any field missing from the file keeps the default
/// given here.
/// </summary>
public class ProtoGameParams
{
	public float DeltaScale = 0.2f; //used to scale collider size
	public int CountToUpdateState = 5; //count 5p to change galralia's state
	public int MaxStage = 3; //max value of stage
	public float BubleGumActiveEffect = 5.0f; //hight of growup effect
	public float OverlapRadius = 7.0f; //physics overlapsphere radius
	public float DegradationTime = 0.5f; //little integer for loss counts

	public int ChokolateMutateCount = 10; //chokolate galralia upgrade cost

	public float ChokolateActiveTime = 10.0f; //choko active effect time

	public float CharacterControllerRadius = 0.7f;

	public float PlayermaxVelocity = 7.0f;
	public float MaxVelocity = 30.0f; //max galralia velocity for speed effect
	public float PlayerAddForce = 4.0f; //force on player side buttons
	public float PlayerAccelAddForce = 2.0f;

	public float JumpForce = 10.0f; //jump force on input
	public float DeltaVelocity = 0.3f; //temp value

	public float UpdateVelocityWaitTime = 2.0f; //wait time after reset
	public float ClampVelocity = 0.1f; //temp value

	public Color[] WaterColors = new Color[5];

	public Color WrapColor;
	public Color ChokolateColor;
	public Color StartGalraliaColor;

	public float MaxSideAcceleration = 7.0f;

	public float MinSideAcceleration;

	public float TerrainAngle = 5.0f;

	public int BonusTerrainCount = 3;

	public int MiniChupsTerrainCount = 5;

	public int DifficultyUpdateRate = 5;
}

[Serializable]
public class ProtoGameParamsLoader : MonoBehaviour
{
	const string _upgradeModXmlName = "UpgradeValues";
	const string _spawnInfinityTag = "Infinity";
	const string _gameLevelTag = "GameLevel";


	private TableNames _tablesToLoad;

	/// <summary>
	/// Static access point used by terrain code; only the first loader to run Awake is stored here.
	/// </summary>
	public static ProtoGameParamsLoader instance;

	public ProtoGameParams game = new ProtoGameParams ();

	public List<TerrainGridCollection> _gridCollections = new List<TerrainGridCollection>();

	public SpawnTable spawnTable = new SpawnTable();

	public UpgradeMods upgradeMods = new UpgradeMods ();

	/// <summary>
	/// Filled from the SpawnTablesContainer resource; every scene's table is chosen from this list
	/// by name.
	/// </summary>
	private List<LoadedSpawnTable> _allSpawnTables = new List<LoadedSpawnTable> ();
	private string _spawnTableXmlName = "spawn";

	void Awake()
	{
		// A loader from a later scene finds the persisted instance and destroys its own
		// GameObject, so one loader survives.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;

		// Keeps the loaded data across scene changes, so the resource and XML loads happen only
		// once.
		DontDestroyOnLoad (this);

		LoadSpawnTables ();

		LoadGridCollections ();

		XMLWorker.LoadFromResources ("saved", ref game, false, null);
		// On a failed load the callback builds default upgrade data instead of leaving the object
		// empty.
		XMLWorker.LoadFromResources (_upgradeModXmlName, ref upgradeMods, false, UpgradeModLoadCallback);
		Debug.Log ("loaded all params");
		// Runs last because it reads _allSpawnTables, which LoadSpawnTables filled above.
		CacheSpawnTable ();
	}

	#region api

	public SpawnTable GetSpawnTable()
	{
		return spawnTable;
	}

	#endregion


	private void LoadSpawnTables()
	{
		SpawnTableContainer stc = Resources.Load<SpawnTableContainer>("SpawnTablesContainer");
		// Copies the container's array into a new list.
		_allSpawnTables = new List<LoadedSpawnTable> (stc.mSpawnTables);
	}

	private void LoadGridCollections()
	{
		TerrainGridCollectionsContainer tgc = Resources.Load<TerrainGridCollectionsContainer> ("GridTablesContainer");
		_gridCollections = new List<TerrainGridCollection> (tgc.mGridCollections);
	}

	private void SpawnLoadCallback(bool isSuccess)
	{
		if (!isSuccess) {
			spawnTable._EditorCreateTables ();
		} 
	}

	private void UpgradeModLoadCallback(bool isSuccess)
	{
		if (!isSuccess) {
			upgradeMods._EditorCreate ();
		} else {
			Debug.Log ("success loaded upgrade xml");
		}
	}

	/// <summary>
	/// Guarded so that only the persisted singleton re-picks its table, not a duplicate that is
	/// about to be destroyed.
	/// </summary>
	void OnLevelWasLoaded(int lvl)
	{
		if (instance == this) {
			CacheSpawnTable ();
		}
	}

	/// <summary>
	/// Also calls LeanTween.init on every scene load, before picking the table.
	/// </summary>
	void CacheSpawnTable()
	{
		LeanTween.init (10000);
		Debug.Log ("caching...");
		// Infinity scenes use a random table: Range(0, 5) returns an int from 0 to 4, and that
		// value is cast to TableNames and turned into its enum name for lookup.
		if (Application.loadedLevelName.Contains (_spawnInfinityTag)) {
			string tempName = ((TableNames)UnityEngine.Random.Range (0, 5)).ToString ();
			spawnTable = _allSpawnTables.Find (a => a.tableName == tempName).table;
		} else if (Application.loadedLevelName.Contains (_gameLevelTag)) {
			string tempName = _spawnTableXmlName + Application.loadedLevelName; 
			spawnTable = _allSpawnTables.Find (a => a.tableName == tempName).table;
		}
	}

}
