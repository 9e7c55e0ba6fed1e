/*
 * Builds an endless run of terrain from pooled prefab instances, keeping a short queue of blocks
 * laid end to end, each at the previous block's waypoint. Start loads the angle and track length,
 * fills the pool and lays the start piece plus the first blocks. Each end-of-terrain event from
 * the player then shifts the queue and appends a fresh random block. When the track length is
 * reached, generation stops and the end piece is placed. Other player events move and toggle the
 * fly-zone collider and clear builds on resume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseTerrainGen : MonoBehaviour, ILoadable
{
    #region Constants
    private const float _flyZoneHeight = 20f;
    #endregion

    #region Singleton
    public static BaseTerrainGen instance;
    #endregion

    #region Exposed Inspector Fields
    [SerializeField]
    private List<GameObject> _terrainPrefabs;
    [SerializeField] 
    private Transform _initPos;
    [SerializeField]
    private int _terrainLength;
    #endregion

    #region Terrain Prefab Fields
    [SerializeField] 
    private int  _terrainCount = 2;
    [SerializeField] 
    private GameObject _startTerrainPrefab;
    [SerializeField] 
    private GameObject _endTerrainPrefab;
    [SerializeField] 
    private Collider _flyZone;
    [SerializeField] 
    private float _terrainRotation = 15f;

    private GameObject _createdStartTerrain;
    private GameObject _createdEndTerrain;
    [SerializeField]
    private List<TerrainBlock> _terrainPool = new List<TerrainBlock>();
    private TerrainBlock[] _terrainStack;
    #endregion

    #region Run Time Vars
    private int _currentLength;
    private int _cachedTerrain = 4;
    /// <summary>
    /// Blocks built up front; GenNew also uses this value as the slot index that triggers a
    /// rebuild.
    /// </summary>
    private int _preloadedObjects = 3;
    private bool _canCreate = true;
    #endregion

    #region Events
    public event Action<TerrainBlock> OnTerrainChanged;
    #endregion

    #region Properties

    public TerrainBlock CurrentTerrainBlock { get { return _terrainStack[0]; } }
    /// <summary>
    /// Draws random pool entries until one is inactive, so a block already in use is never handed
    /// out again; it returns only once the pool holds an inactive block.
    /// </summary>
    private TerrainBlock _randromCreatedTerrain
    {
        get
        {
            TerrainBlock res = _terrainPool[UnityEngine.Random.Range(0, _terrainPool.Count)];
            while (res.gameObject.activeSelf)
                res = _terrainPool[UnityEngine.Random.Range(0, _terrainPool.Count)];
            return res;
        }
    }
    #endregion

    #region Unity Inspector Callbacks
    private void OnEnable()
    {
        ProtoPlayer.instance.OnEndOfTerrain += GenNew;
        ProtoPlayer.instance.OnFlyZoneTriggered += OnFlyZoneCallback;
        ProtoPlayer.instance.OnEndOfFly += OnEndOfFlyCallback;
        ProtoPlayer.instance.OnResumeGame += OnResumeHandler;
        ProtoPlayer.instance.OnCatapult += OnCatapultCallback;

    }
    private void OnDisable()
    {
        ProtoPlayer.instance.OnEndOfTerrain -= GenNew;
        ProtoPlayer.instance.OnFlyZoneTriggered -= OnFlyZoneCallback;
        ProtoPlayer.instance.OnEndOfFly -= OnEndOfFlyCallback;
        ProtoPlayer.instance.OnCatapult -= OnCatapultCallback;
        ProtoPlayer.instance.OnResumeGame -= OnResumeHandler;
    }
    /// <summary>
    /// The pool must exist before InitPlace draws from it, and LoadParams sets the rotation that
    /// InitPlace applies.
    /// </summary>
    private void Start()
    {
        //Singl
        instance = this;
        //Params
        LoadParams();
        //Pool
        CreatePool();
        //Place
        InitPlace();
    }
    #endregion
    
    #region Commands
    private void CreatePool()
    {
        foreach (GameObject go in _terrainPrefabs)
        {
            for (int i = 0; i < _terrainCount; i++)
            {
                GameObject res = GameObject.Instantiate(go);
                _terrainPool.Add(res.GetComponent<TerrainBlock>());
                res.SetActive(false);
            }
        }

        _createdStartTerrain = GameObject.Instantiate(_startTerrainPrefab);
        _createdStartTerrain.SetActive(false);
        _createdEndTerrain = GameObject.Instantiate(_endTerrainPrefab);
        _createdEndTerrain.SetActive(false);
        _terrainStack = new TerrainBlock[_cachedTerrain];
        
    }
    private void InitPlace()
    {
        _createdStartTerrain.transform.position = _initPos.position;
        _createdStartTerrain.SetActive(true);
        // _initPos now refers to the start piece's waypoint, so the first pooled block begins
        // where the start piece ends.
        _initPos = _createdStartTerrain.GetComponent<TerrainBlock>().Waypoint;

        int counter = 0;
        for (int i = 0; i < _cachedTerrain; i++)
        {
            TerrainBlock newTerrain = _randromCreatedTerrain;
            if (i == 0)
            {
                newTerrain.transform.position = _initPos.position;
                // Only this first block has its collider disabled; GenNew turns it back on when
                // the block leaves slot 0.
                newTerrain.GetComponent<Collider>().enabled = false;
            }
            else
            {
                newTerrain.transform.position = _terrainStack[i - 1].Waypoint.position;
            }
            newTerrain.transform.localRotation = Quaternion.Euler(_terrainRotation, 0, 0);
            newTerrain.gameObject.SetActive(true);
            // With 4 slots and 3 preloaded, blocks 0 to 2 are rebuilt now; the fourth waits for
            // GenNew.
            if(counter<_preloadedObjects)
                newTerrain.RebuildTerrain();
            counter++;

            _terrainStack[i] = newTerrain;
        }
    }
    /// <summary>
    /// Shifts the queue one slot forward in a single pass. With 4 slots, slot 0 is cleaned and
    /// slots 0 to 2 take the blocks from 1 to 3. At i = 3 the rebuild runs on the former last
    /// block, which now sits in slot 2. Slot 3 then receives a new random block placed at slot 2's
    /// waypoint.
    /// </summary>
    private void GenNew()
    {
        if (_canCreate)
        {
            for (int i = 0; i < _cachedTerrain; i++)
            {
                if (i == 0)
                {
                    _terrainStack[i].CleanTerrain();
                    _terrainStack[i].GetComponent<Collider>().enabled = true;
                }
                if (i < _cachedTerrain - 1)
                {
                    _terrainStack[i] = _terrainStack[i + 1];
                }
                if (i == _preloadedObjects)
                {
                    _terrainStack[i].RebuildTerrain();
                }
                if (i == _cachedTerrain - 1)
                {
                    TerrainBlock newTerrain = _randromCreatedTerrain;
                    newTerrain.transform.position = _terrainStack[i - 1].Waypoint.position;
                    newTerrain.transform.localRotation = Quaternion.Euler(_terrainRotation, 0, 0);
                    newTerrain.gameObject.SetActive(true);
                    _terrainStack[i] = newTerrain;
                }
            }
            

            // Subscribers receive the new front block before the length counter advances.
            if (OnTerrainChanged != null)
                OnTerrainChanged(CurrentTerrainBlock);
            _currentLength++;
            CheckTerrainLength();
        }
    }
    private void CheckTerrainLength()
    {
        // A length of 0 means no limit; with TrackLength 10, the tenth GenNew call stops creation
        // and caps the track.
        if (_terrainLength != 0 && _currentLength >= _terrainLength)
        {
            _canCreate = false;
            // The newest block was never rebuilt by GenNew, so it is rebuilt here before the end
            // piece is put at its waypoint.
            _terrainStack[_terrainStack.Length - 1].RebuildTerrain();
            _createdEndTerrain.transform.position = _terrainStack[_terrainStack.Length - 1].Waypoint.position;
            _createdEndTerrain.SetActive(true);
        }
    }
    #endregion

    #region Callbacks
    private void OnFlyZoneCallback()
    {
        // During flight the fly zone becomes solid; OnEndOfFlyCallback turns it back into a
        // trigger.
        _flyZone.GetComponent<Collider>().isTrigger = false;
    }
    private void OnEndOfFlyCallback()
    {
        _flyZone.GetComponent<Collider>().isTrigger = true;
    }
    private void OnCatapultCallback(ProtoCatapult cata)
    {
        _flyZone.transform.position = new Vector3(cata.transform.position.x, cata.transform.position.y+_flyZoneHeight, cata.transform.position.z); 
    }

    private void OnResumeHandler()
    {
        // Only the first two queue slots are cleared of Pest and DeadZone builds.
        for (int i = 0,len = 2; i < len; i++)
        {
            _terrainStack[i].CleanCurrentBuild("Pest");
            _terrainStack[i].CleanCurrentBuild("DeadZone");
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }
    #endregion

    public void LoadParams()
    {
        // Both the parameter loader and goal singletons must be set before Start runs.
        ProtoGameParams _params = ProtoGameParamsLoader.instance.game;
        _terrainRotation = _params.TerrainAngle;
        _terrainLength = AbstractGoal.instance.TrackLength;
    }
}
