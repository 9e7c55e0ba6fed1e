/*
 * Fills and clears one terrain block using one of two content modes chosen by _useNewGen. In the
 * legacy mode, RebuildTerrain drives each assigned generator with a shared random kit and the
 * current difficulty. In the new mode, it picks a TerrainPointBuild and feeds it the spawn-table
 * collection for that difficulty. CleanTerrain undoes whichever mode is active and deactivates the
 * block. GalraliaResetPos gives the place to move Galralia to when it gets stuck here.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class TerrainBlock : MonoBehaviour
{
	//waypoints
	public Transform Waypoint;

	//blocks
	public SpikeGenerator _spikeGen;
	public CoinGenerator _coinGen;
	public DefaultGenerator _staticEnvGen;
	public DefaultGenerator _arrayGen;
	public DefaultGenerator _bonusGen;
	public AnimalGenerator _animalGen;
	public AbstractTerrainElement _treeGen;

	//vars
	[SerializeField]
	private int _maxKitCount;

	[SerializeField]
	private int _cameraPos;

	[SerializeField] Transform _stuckPoint;

	[SerializeField] List<TerrainPointBuild> _pointBuilds;
	[SerializeField] bool _useNewGen;

	private int _randomKit;

	private bool _bonusesSpawned = false;

	private TerrainPointBuild _currentBuild;

	private int _lastBuildCount = 3;
	//api
	public int CameraPosition {
		get { return _cameraPos; }
	}

	/// <summary>
	/// Without a _stuckPoint, the position is 15 units up and 30 forward of the block origin; for
	/// example, a block at (0,0,100) gives (0,15,130).
	/// </summary>
	public Vector3 GalraliaResetPos 
	{ 
		get
		{ 
			Vector3 newPos = Vector3.zero; 
			if (_stuckPoint == null)
			{
				newPos = new Vector3(transform.position.x, transform.position.y + 15.0f, transform.position.z + 30.0f);
			}
			else
			{
				newPos = _stuckPoint.position;
			}
			return newPos;
		} 
	}
	public void RebuildTerrain()
	{
		if (!_useNewGen) {
			// Int Range excludes its max, so the kit is from 0 to _maxKitCount-1; all generators
			// share it, so their content belongs to the same kit.
			_randomKit = UnityEngine.Random.Range (0, _maxKitCount);
			int diff = DifficultyObserver.instance.Difficulty;
			if (_spikeGen != null) {		
				_spikeGen.CreateContent (_randomKit, diff);
			}
			if (_coinGen != null) {		
				_coinGen.CreateContent (_randomKit, diff);
			
			}
			if (_staticEnvGen != null) {
				_staticEnvGen.CreateContent (_randomKit, diff);
			}
			if (_arrayGen != null) {
				_arrayGen.CreateContent (_randomKit, diff);
			}
			if (_bonusGen != null) {		
				_bonusGen.CreateContent (_randomKit, diff);
			}
			if (_animalGen != null) {
				_animalGen.RandomizeContent ();
			}
			if (_treeGen != null) {
				_treeGen.RandomizeContent ();
			}
		} else {
			int diff = DifficultyObserver.instance.Difficulty;
			// The Find result is tested through Unity's object-to-bool conversion, so this checks
			// that some build has exactly this difficulty.
			if (_pointBuilds.Find (a => a.BuildDifficulty == diff)) {
				_currentBuild = _pointBuilds.Find (a => a.BuildDifficulty == diff);
			} else {
				// With fewer builds than that, any of them is picked.
				_currentBuild = _pointBuilds [UnityEngine.Random.Range (System.Math.Max (0, _pointBuilds.Count - _lastBuildCount), _pointBuilds.Count)];
			}
			if (_currentBuild != null) {
				// Requires ProtoGameParamsLoader.instance to have cached the spawn table for the
				// current scene.
				TableObjectCollection col = ProtoGameParamsLoader.instance.GetSpawnTable ().GetObjectCollection (diff);
				_currentBuild.RandomizeContent (ref col);
			}
		}

	}

	public void CleanCurrentBuild(string objTag = "Pest")
	{
		if (_currentBuild != null) {
			_currentBuild.CleanObjects (objTag);
		}
	}

	/// <summary>
	/// Runs the same kit and difficulty content as the legacy path, but with explicit values and
	/// without the animal and tree generators.
	/// </summary>
	public void EditorLoad(int kit, int difficulty)
	{
		if (_spikeGen != null) {		
			_spikeGen.CreateContent (kit, difficulty);
		}
		if (_coinGen != null) {		
			_coinGen.CreateContent (kit, difficulty);

		}
		if (_staticEnvGen != null) {
			_staticEnvGen.CreateContent (kit, difficulty);
		}
		if (_arrayGen != null) {
			_arrayGen.CreateContent (kit, difficulty);
		}
		if (_bonusGen != null) {		
			_bonusGen.CreateContent (kit, difficulty);
		}
	}

	public void CleanTerrain()
	{
		if (!_useNewGen) {
			if (_coinGen != null) {		
				_coinGen.DisposeEContent ();
			}
			if (_spikeGen != null) {		
				_spikeGen.DisposeEContent ();
			}
			if (_staticEnvGen != null) {
				_staticEnvGen.DisposeEContent ();
			}
			if (_arrayGen != null) {
				_arrayGen.DisposeEContent ();
			}
			if (_bonusGen != null) {		
				_bonusGen.DisposeEContent ();
			}
			if (_animalGen != null) {
				_animalGen.DisposeEContent ();
			}
			if (_treeGen != null) {
				_treeGen.DisposeEContent ();
			}
		} else if(_currentBuild != null)
		{
			_currentBuild.DisposeEContent ();
		}

		// Deactivation comes after disposal in both modes, so the block leaves empty and inactive.
		gameObject.SetActive(false);
	}
}
