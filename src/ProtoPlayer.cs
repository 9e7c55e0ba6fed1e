/*
 * Drives the player ball's game state. It reads tuning from the game params, sends every
 * controller hit and trigger through a tag-keyed dictionary of handlers, and turns those contacts
 * into growth, shrinking, pickups, flight and death. Size changes go through UpdateState, which
 * tweens both the mesh scale and the CharacterController radius. UpdateState also starts timed
 * invulnerability coroutines that share the _canTakeDamage and _ignoreCollisions flags. Death goes
 * through EscapeDeath, which offers a limited number of continues before Dead ends the run. Other
 * systems learn of these changes through the public events, and the static instance points at the
 * latest awakened player.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Core.Game.ObjectSystem;
using UnityEngine;


public class ProtoPlayer : MonoBehaviour, ILoadable
{
    /// <summary>
    /// Collider tags; each one keys a handler in _collisionMap, and _groundTag is also the tag the
    /// downward ray in FixedUpdate looks for.
    /// </summary>
    private const string _pickableTag = "Pickable";
    private const string _indicatedTag = "Indicated";
    private const string _modTag = "Mod";
    private const string _deadZoneTag = "DeadZone";
    private const string _ufoTag = "UFO";
    private const string _groundTag = "Ground";
    private const string _mountainTag = "Mountain";
    private const string _endOfTerrainTag = "Finish";
    private const string _catapultTag = "Catapult";
    private const string _flyZoneTag = "FlyZone";
    private const string _terrainFragmentTag = "NewTerrainFragment";
    private const string _pestTag = "Pest";
	private const string _respawnTag = "Respawn";

    [SerializeField] private GameObject _deadEffect;
    /// <summary>
    /// Mesh scale gained or lost per stage; the controller radius moves by half of it. LoadParams
    /// overwrites this and most of the serialized values below.
    /// </summary>
    [SerializeField] private float _deltaScale = 0.2f;

    /// <summary>
    /// Shards needed for the next stage; at _maxStage further shards are counted but cause no
    /// growth.
    /// </summary>
    [SerializeField] private int _countToUpdateState = 5;
    [SerializeField] private int _maxStage = 3;
    [SerializeField] private float _bubleGumActiveEffect = 5;
    /// <summary>
    /// Invulnerability after growing a stage; LoadParams adds the wrap upgrade bonus to it.
    /// </summary>
    [SerializeField] private float _waitInvulnerabilityTime = 10;
    [SerializeField] private float _chokolateStateTime = 10;
    [SerializeField] private Color _startColor;
    [SerializeField] private Color _chokolateColor;
    [SerializeField] private MeshRenderer _galraliaRenderer;
    [SerializeField] private ShadowFollower _myShadow;
    [SerializeField] private GameObject _fracturedPrefab;
    [SerializeField] private GameObject _chokoladeGalraliaPrefab;
    [SerializeField] private GameObject _galraliaWrap;
    [SerializeField] private MeshRenderer _alphaGalralia;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened player.
    /// </summary>
    public static ProtoPlayer instance;

    /// <summary>
    /// Seconds of damage immunity after a continue and after losing a stage to a pest.
    /// </summary>
    private const float _afterDeathInvulnerabilityTime = 7f;
    private const float _afterCollisionInvulnerabilityTime = 2f;
    /// <summary>
    /// Window in which an offered continue can be taken before WaitDeath calls Dead.
    /// </summary>
    private const float _waitDeathTime = 0.5f;
    /// <summary>
    /// Continues allowed per run: with 3, the first three deaths reach OnEscapeDeath and the fourth
    /// calls Dead at once.
    /// </summary>
    private const int _maxDeathCount = 3;

    private const string _rideEffectPath = "Effects/RideEffect";
    private const string _beatEffectPath = "Effects/BeatEffect";
    private const string _wrapEffectPath = "Effects/WrapEffect";

    private const float _groundVectorMod = 0.2f;
    private const string _materialColorID = "_Color";
    private const string _alphaMaskID = "_AlphaMask";

    /// <summary>
    /// Stage 1 is the smallest; dropping below 1 costs a life through EscapeDeath.
    /// </summary>
    private int _currentStage = 1;

    private Color _wrapColor = new Color(0, 0, 0, 1);

    /// <summary>
    /// Shards picked since the last stage change; UpdateState with 1 or -1 resets it.
    /// </summary>
    private int _currentStageUpdateCount;

    /// <summary>
    /// Reach of the gum effect's pull on pickables.
    /// </summary>
    private float _overlapRadius = 7f;

    private GameObject _createdChokoladeGalralia;

    public event Action OnEndOfTerrain;
    /// <summary>
    /// Carries the continue window in seconds and the death count so far.
    /// </summary>
    public event Action<float, int> OnEscapeDeath;
    public event Action OnResumeGame;
    public event Action OnDead;
    public event Action<int> OnCoinAdded;
    public event Action<int> OnScoreAdded;
    /// <summary>
    /// OnPicked carries ProtoPickableBase pickups; OnPickedObject carries the type of
    /// AbstractGalraliaObject pickups.
    /// </summary>
    public event Action<AbstractCreatableObject> OnPicked;
    public event Action<GalraliaObjectType> OnPickedObject;
    public event Action<AbstractCreatableObject> OnBeat;
    public event Action<int> OnUpdateState;
    public event Action<bool> OnChokolateTime;
    public event Action<bool> OnCompleteRun;
    public event Action<ProtoCatapult> OnCatapult;
    public event Action OnFlyZoneTriggered;
    public event Action OnEndOfFly;
    public event Action<UfoRay> OnUfoCatch;

    private Transform _cachedTransform;
    private CharacterController _cachedCharacterController;

    public int PlayerStage
    {
        get
        {
            return _currentStage;
        }
    }

    public bool PlayerFly
    {
        get;
        private set;
    }

    public bool IsGrounded
    {
        get;
        private set;
    }

    public bool CanJump
    {
        get;
        private set;
    }

    public bool IsInGame
    {
        get;
        private set;
    }

    /// <summary>
    /// _ignoreCollisions makes pest and static hits do nothing at all; _canTakeDamage only stops
    /// them from costing a stage. The end of any Invulnerability run clears both.
    /// </summary>
    private bool _ignoreCollisions;
    private bool _canTakeDamage = true;
    private float _degradationTime = 0.5f;
    /// <summary>
    /// Chocolate pickups needed to start the chocolate state; counted in _currentCountToChokolate
    /// only while not already chocolate.
    /// </summary>
    private int _countToChokolate = 10;
    private int _currentCountToChokolate;

    public bool CanDamaged
    {
        get
        {
            return _canTakeDamage;
        }
    }

    public bool IsChokolate
    {
        get;
        private set;
    }


    /// <summary>
    /// _mustDie lets ResumeGame cancel a pending WaitDeath even if the coroutine is still waiting;
    /// _deathCount is never reset in this class.
    /// </summary>
    private bool _mustDie;
    private int _deathCount;

    /// <summary>
    /// Seconds of flight after the fly zone, as long as the fly camera's shot.
    /// </summary>
    private float _flyTime = 2f;

    /// <summary>
    /// Maps a collider tag to its handler; both collision callbacks ignore a tag without an entry.
    /// </summary>
    private Dictionary<string, Action<Collider>> _collisionMap;
    /// <summary>
    /// Maps an AbstractGalraliaObject's type to the player's reaction; used only for that kind of
    /// pickable.
    /// </summary>
    private Dictionary<GalraliaObjectType, Action> _pickObjectMap;

    public int PickedGalraliaParts
    {
        get
        {
            return _currentStageUpdateCount;
        }
    }

    public float PlayerPosZ
    {
        get
        {
            return _cachedTransform.position.z;
        }
    }

    /// <summary>
    /// Fragment counts at which SpawnBonus and SpawnMiniTorvoto turn true.
    /// </summary>
    private int _bonusTravelCount = 3;
    private int _miniTorvotoTravelcount = 5;

    public int BonusTraveledCount
    {
        get;
        private set;
    }

    public int MiniTorvotoTraveledCount
    {
        get;
        private set;
    }

    public Vector3 PlayerVelocity
    {
        get
        {
            return _cachedCharacterController.velocity;
        }
    }

    /// <summary>
    /// True only while the counter equals the target. With a target of 3 the counter runs 1, 2, 3,
    /// then the fourth fragment takes it to 4, which resets it to 0, so this is true for one
    /// fragment in every four.
    /// </summary>
    public bool SpawnBonus
    {
        get
        {
            bool spawn = false;
            if (BonusTraveledCount == _bonusTravelCount)
            {
                spawn = true;
            }
            return spawn;
        }
    }

    public bool SpawnMiniTorvoto
    {
        get
        {
            bool spawn = false;
            if (MiniTorvotoTraveledCount == _miniTorvotoTravelcount)
            {
                spawn = true;
            }
            return spawn;
        }
    }

    /// <summary>
    /// Straight down; FixedUpdate casts along it for the grounded test.
    /// </summary>
    private Vector3 _rayDir = new Vector3(0, -1, 0);

    /// <summary>
    /// Local offset of the ride particles, below the ball's centre.
    /// </summary>
    private Vector3 _rideEffectPos = new Vector3(0, -0.63f, 0);

    private Vector3 _wrapEffectLocalPos = new Vector3(-0.15f, 0.8f, -0.9f);

    private GameObject _rideEffectGame;
    private GameObject _beatEffectGame;
    private GameObject _wrapEffectGame;



    /// <summary>
    /// The maps must exist before any collision arrives. LoadParams must run before
    /// SetGalraliaColor, because it overwrites _startColor from game params.
    /// </summary>
    private void Awake()
    {
        InitCollisionMap();
        InitPickObjectMap();
        instance = this;
        _cachedTransform = transform;
        _cachedCharacterController = _cachedTransform.GetComponent<CharacterController>();
        LoadParams();
        SetGalraliaColor(_startColor, true);
        // The ride effect starts active and FixedUpdate toggles it; the wrap effect starts hidden
        // until Invulnerability shows it.
        LoadAndCreate(ref _rideEffectGame, _rideEffectPath, true, _rideEffectPos, true, _cachedTransform);
        LoadAndCreate(ref _wrapEffectGame, _wrapEffectPath, false, _wrapEffectLocalPos, true, _cachedTransform);
    }

    private void Start()
    {
        IsInGame = true;
    }

    private void InitCollisionMap()
    {
        _collisionMap = new Dictionary<string, Action<Collider>>();

        _collisionMap.Add(_deadZoneTag, OnCollideWithDeadZone);
        _collisionMap.Add(_endOfTerrainTag, OnCollideWithEnd);
        _collisionMap.Add(_groundTag, OnCollideWithGround);
        _collisionMap.Add(_indicatedTag, OnCollideWithStatic);
        _collisionMap.Add(_pickableTag, OnCollideWithPickable);
        _collisionMap.Add(_ufoTag, OnCollideWithUFO);
        _collisionMap.Add(_flyZoneTag, OnCollideWithFlyZone);
        _collisionMap.Add(_terrainFragmentTag, OnCollideWithNewTerrain);
        _collisionMap.Add(_pestTag, OnCollideWithPest);
        _collisionMap.Add(_modTag, OnCollideWithMod);
        _collisionMap.Add(_catapultTag, OnCollideWithCatapult);
		_collisionMap.Add(_respawnTag, OnCollideWithRespawn);
    }

    private void InitPickObjectMap()
    {
        _pickObjectMap = new Dictionary<GalraliaObjectType, Action>();

        _pickObjectMap.Add(GalraliaObjectType.Chocolate, PickedChokolate);
        _pickObjectMap.Add(GalraliaObjectType.Coin, PickedCoin);
        _pickObjectMap.Add(GalraliaObjectType.Gum, PickedGum);
        _pickObjectMap.Add(GalraliaObjectType.MiniChups, PickedMiniTorvoto);
        _pickObjectMap.Add(GalraliaObjectType.Shard, PickedShard);
    }

    private void FixedUpdate()
    {
        // IsGrounded requires a Ground-tagged collider within the controller radius plus 0.2 below
        // the centre; with a radius of 0.5 the ray is 0.7 long. It is separate from the
        // controller's own isGrounded, which only drives the ride particles.
        Ray r = new Ray(_cachedCharacterController.transform.position, _rayDir);
        RaycastHit hit;

        if (Physics.Raycast(r, out hit, _cachedCharacterController.radius + _groundVectorMod))
        {
            if (hit.collider.CompareTag(_groundTag))
            {
                IsGrounded = true;
            }
            else
            {
                IsGrounded = false;
            }
        }
        else
        {
            IsGrounded = false;
        }

        // Play and Stop are called only on a change, so the particle system is not restarted every
        // physics step.
        if (_cachedCharacterController.isGrounded)
        {
            if (_rideEffectGame.GetComponent<ParticleSystem>().isStopped)
            {
                _rideEffectGame.GetComponent<ParticleSystem>().Play();
            }
        }
        else
        {
            if (_rideEffectGame.GetComponent<ParticleSystem>().isPlaying)
            {
                _rideEffectGame.GetComponent<ParticleSystem>().Stop();
            }
        }
    }

    /// <summary>
    /// Takes -1 to lose a stage or 1 to gain one; other values change nothing but still fire
    /// OnUpdateState. Both paths tween the mesh scale by _deltaScale and the radius by half of it,
    /// so the collider's diameter follows the mesh. With _deltaScale 0.2, a loss turns scale 1.0
    /// and radius 0.5 into 0.8 and 0.4.
    /// </summary>
    private void UpdateState(int updateRate)
    {
        float startSphereRadius = _cachedCharacterController.radius;
        if (updateRate == -1)
        {
            _currentStageUpdateCount = 0;
            _currentStage--;
            // Losing the last stage hands over to EscapeDeath instead of shrinking; OnUpdateState
            // then still reports stage 0.
            if (_currentStage <= 0)
            {
                EscapeDeath();
            }
            else
            {
                // The fractured copy bursts at the current scale before the shrink starts, and a
                // short damage-only invulnerability follows.
                CreateFracturedGalralia();
                float endRadius = startSphereRadius - _deltaScale / 2;

                float _endGalraliaScale = _galraliaRenderer.transform.localScale.x - _deltaScale;

                LeanTween.scale(_galraliaRenderer.gameObject, new Vector3(_endGalraliaScale, _endGalraliaScale, _endGalraliaScale), _degradationTime).setEase(LeanTweenType.linear);
                LeanTween.value(gameObject, (float temp) =>
                     {
                         _cachedCharacterController.radius = temp;
                     }, startSphereRadius, endRadius, _degradationTime).setEase(LeanTweenType.linear);
                StartCoroutine(Invulnerability(_afterCollisionInvulnerabilityTime, true, false));
                _myShadow.UpdateScale(CurrentStage, _degradationTime);

            }
        }

        if (updateRate == 1)
        {
            // At _maxStage growth is skipped, but the shard count still resets.
            if (_currentStage < _maxStage)
            {
                _currentStage++;
                float endRadius = startSphereRadius + _deltaScale / 2;

                float _endGalraliaScale = _galraliaRenderer.transform.localScale.x + _deltaScale;

                LeanTween.scale(_galraliaRenderer.gameObject, new Vector3(_endGalraliaScale, _endGalraliaScale, _endGalraliaScale), 1.0f).setEase(LeanTweenType.easeOutBack);
                LeanTween.value(gameObject, (float temp) =>
                     {
                         _cachedCharacterController.radius = temp;
                     }, startSphereRadius, endRadius, 1.0f).setEase(LeanTweenType.easeOutBack);
                _myShadow.UpdateScale(CurrentStage, 1f);

                StartCoroutine(Invulnerability(_waitInvulnerabilityTime, true, false));
            }

            _currentStageUpdateCount = 0;
        }

        if (OnUpdateState != null)
            OnUpdateState(_currentStage);
    }

    /// <summary>
    /// Runs for _bubleGumActiveEffect seconds of summed frame time and checks once per frame; each
    /// gum pickup starts its own parallel run.
    /// </summary>
    private IEnumerator BubleGumEffect()
    {
        float elapsedTime = 0;

        while (elapsedTime < _bubleGumActiveEffect)
        {
            // Every pickable in range is pulled to the player unless it is already moving; the two
            // branches cover the two pickable component types.
            Collider[] objectsAround = Physics.OverlapSphere(_cachedTransform.position, _overlapRadius);

            foreach (Collider c in objectsAround)
            {
                if (c.CompareTag(_pickableTag))
                {
                    if (c.GetComponent<PickableGalraliaObject>() != null)
                    {
                        PickableGalraliaObject comp = c.GetComponent<PickableGalraliaObject>();

                        if (!comp.IsFollow)
                        {
                            comp.MoveToPlayer();
                        }
                    }
                    else
                    {
                        ProtoPickableBase comp = c.GetComponent<ProtoPickableBase>();

                        if (!comp.IsMoving)
                        {

                            comp.MoveToPlayer();
                        }
                    }
                }
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Called on a fall into a dead zone or on losing the last stage. It stops the run and hides
    /// the ball at once. Then it either offers a continue, which ResumeGame accepts within
    /// _waitDeathTime, or ends the game through Dead once the count passes _maxDeathCount.
    /// </summary>
    public void EscapeDeath()
    {
        IsInGame = false;
        _myShadow.gameObject.SetActive(false);
        _ignoreCollisions = true;
        _deathCount++;
        if (_deathCount <= _maxDeathCount)
        {
            if (OnEscapeDeath != null)
                OnEscapeDeath(_waitDeathTime, _deathCount);
            // Started by name so that ResumeGame can stop it with StopCoroutine by name.
            StartCoroutine("WaitDeath");
        }
        else
        {
            Dead();
        }

        // Runs on both paths, so the ball shatters even after Dead has deactivated the player.
        _galraliaRenderer.gameObject.SetActive(false);
        CreateFracturedGalralia();
    }

    /// <summary>
    /// Dead is called only if ResumeGame has not cleared _mustDie during the wait.
    /// </summary>
    private IEnumerator WaitDeath()
    {
        _mustDie = true;
        yield return new WaitForSeconds(_waitDeathTime);

        if (_mustDie)
        {
            Dead();
        }
    }

    /// <summary>
    /// Brings the ball back at stage 1 and scale one, clears the pending death and grants
    /// _afterDeathInvulnerabilityTime seconds without damage. The position is not changed here.
    /// </summary>
    public void ResumeGame()
    {
        IsInGame = true;
        _galraliaRenderer.gameObject.SetActive(true);
        _galraliaRenderer.transform.localScale = Vector3.one;
        _ignoreCollisions = false;
        _mustDie = false;
        _currentStage = 1;
        _myShadow.gameObject.SetActive(true);
        _myShadow.SetDefault();
        StopCoroutine("WaitDeath");
        StartCoroutine(Invulnerability(_afterDeathInvulnerabilityTime, true, false));
        if (OnResumeGame != null)
            OnResumeGame();
    }

    /// <summary>
    /// OnCompleteRun fires with false through EndOfRun. Deactivating the player object also stops
    /// its coroutines, such as running invulnerability or gum effects.
    /// </summary>
    public void Dead()
    {
        if (OnDead != null)
            OnDead();

        EndOfRun(false);
        Instantiate(_deadEffect, _cachedTransform.position, Quaternion.identity);
        _myShadow.gameObject.SetActive(false);
        _rideEffectGame.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The burst origin lies two units behind the ball along its velocity, with half its speed as
    /// force: at velocity (0, 0, 10) it starts at z - 2 with strength 5.
    /// </summary>
    private void CreateFracturedGalralia()
    {
        GameObject fracturedObject = Instantiate(_fracturedPrefab);
        FracturedGalralia frac = fracturedObject.GetComponent<FracturedGalralia>();
        fracturedObject.transform.position = _cachedTransform.position;
        fracturedObject.transform.localScale = _galraliaRenderer.transform.localScale;
        frac.SetColor(_startColor);
        frac.Bang(_cachedTransform.position - PlayerVelocity.normalized * 2, PlayerVelocity.magnitude / 2);
    }

    /// <summary>
    /// The chocolate shell is parented to the mesh at zero offset and unit local scale, so it
    /// follows the ball's current size.
    /// </summary>
    private void CreateChokoGalralia()
    {
        _createdChokoladeGalralia = Instantiate(_chokoladeGalraliaPrefab);
        _createdChokoladeGalralia.transform.parent = _galraliaRenderer.transform;
        _createdChokoladeGalralia.transform.localPosition = Vector3.zero;
        _createdChokoladeGalralia.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Bursts the shell with the full speed as force, unlike the half speed used for a lost stage.
    /// </summary>
    private void DestroyChokoGalralia()
    {
        _createdChokoladeGalralia.GetComponent<FracturedGalralia>().Bang(_cachedTransform.position - PlayerVelocity.normalized * 2, PlayerVelocity.magnitude);
    }

    /// <summary>
    /// For its duration, a call sets _ignoreCollisions when justIgnoreCollisions is true and
    /// _canTakeDamage otherwise; every caller in this class passes false. Both flags are restored
    /// at the end regardless, so when runs overlap the first to finish ends the protection.
    /// </summary>
    private IEnumerator Invulnerability(float invulnerabilityTime, bool needPaint, bool justIgnoreCollisions)
    {

        if (justIgnoreCollisions)
        {
            _ignoreCollisions = true;
        }
        else
        {
            _canTakeDamage = false;
        }

        // needPaint shows the wrap particles and shell while the protection lasts.
        if (needPaint)
        {
            _wrapEffectGame.SetActive(true);
            _wrapEffectGame.GetComponent<ParticleSystem>().Play();
            _galraliaWrap.SetActive(true);
        }

        yield return new WaitForSeconds(invulnerabilityTime);

        if (needPaint)
        {
            _wrapEffectGame.GetComponent<ParticleSystem>().Play();
            _galraliaWrap.SetActive(false);
        }
        _canTakeDamage = true;
        _ignoreCollisions = false;
    }

    /// <summary>
    /// While chocolate, the colour is only stored.
    /// </summary>
    public void ChangeColor(Color c)
    {
        _startColor = c;

        if (!IsChokolate)
        {
            SetGalraliaColor(_startColor, false);
        }
    }

    /// <summary>
    /// With fast the colour is set at once. Otherwise the old colour goes to the overlay mesh and
    /// its _AlphaMask value tweens from 1 to -1 over 0.75 seconds, while the main mesh takes the
    /// new colour immediately.
    /// </summary>
    private void SetGalraliaColor(Color c, bool fast)
    {
        if (!fast)
        {
            Color startGalraliaColor = _galraliaRenderer.material.GetColor(_materialColorID);
            _alphaGalralia.material.SetColor(_materialColorID, startGalraliaColor);
            _alphaGalralia.material.SetFloat(_alphaMaskID, 1);
            LeanTween.value(gameObject, (float maskPropery) =>
            {
                _alphaGalralia.material.SetFloat(_alphaMaskID, maskPropery);
            }, 1f, -1, 0.75f).setEase(LeanTweenType.linear);
        }
        _galraliaRenderer.material.SetColor(_materialColorID, c);
    }

    public void AddScore(int value)
    {
        if (OnScoreAdded != null)
            OnScoreAdded(value);
    }

    public void AddCoin(int value)
    {
        if (OnCoinAdded != null)
            OnCoinAdded(value);
    }

    private void EndOfRun(bool isSuccesed)
    {
        if (OnCompleteRun != null)
            OnCompleteRun(isSuccesed);
    }

    /// <summary>
    /// Lasts _chokolateStateTime seconds, during which further chocolate is not counted and colour
    /// changes are only stored. OnChokolateTime fires here with true.
    /// </summary>
    private IEnumerator ChokoTime()
    {
        CreateChokoGalralia();
        IsChokolate = true;
        if (OnChokolateTime != null)
            OnChokolateTime(IsChokolate);

        yield return new WaitForSeconds(_chokolateStateTime);

        IsChokolate = false;
        DestroyChokoGalralia();
    }

    /// <summary>
    /// Scheduled by name through Invoke from the fly zone handler.
    /// </summary>
    private void DisableFly()
    {
        if (OnEndOfFly != null)
        {
            OnEndOfFly();
        }

        PlayerFly = false;
    }

    /// <summary>
    /// CanJump stays false until the next Ground contact sets it again.
    /// </summary>
    public void SetJumped()
    {
        this.CanJump = false;
    }

    private void CreateBeatEffect(Vector3 pos, Transform parent)
    {
        // The effect is parented to the hit object, two units above it locally, and appears once
        // the asynchronous load finishes.
        AsyncLoadAndCreate(_beatEffectGame, _beatEffectPath, true, Vector3.up * 2, true, parent);
    }

    private void PlaySound(SoundAction act)
    {
        if (GameSoundController.instance != null)
        {
            GameSoundController.instance.PlaySound(act);
        }
    }

    /// <summary>
    /// Both this and OnTriggerEnter route through _collisionMap, so a tag gets the same handler
    /// whether its collider is solid or a trigger. Controller hits repeat while the controller
    /// keeps moving into a collider.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit c)
    {
        Action<Collider> action;
        if (_collisionMap.TryGetValue(c.collider.tag, out action))
        {
            if (action != null)
            {
                action(c.collider);
            }
        }
    }

    private void OnCollisionExit(Collision c)
    {

    }

    public void OnTriggerEnter(Collider c)
    {
        Action<Collider> action;
        if (_collisionMap.TryGetValue(c.tag, out action))
        {
            if (action != null)
            {
                action(c);
            }
        }
    }

    private void OnCollideWithDeadZone(Collider c)
    {
        EscapeDeath();
    }

    private void OnCollideWithUFO(Collider c)
    {
        if (OnUfoCatch != null)
        {
            OnUfoCatch(c.GetComponent<UfoRay>());
        }
        PlaySound(SoundAction.PlayerCollideUFO);
    }

    /// <summary>
    /// Reacts only after a catapult has set PlayerFly and while someone listens; DisableFly follows
    /// _flyTime seconds later. Each trigger while flying schedules another DisableFly.
    /// </summary>
    private void OnCollideWithFlyZone(Collider c)
    {
        if (OnFlyZoneTriggered != null && PlayerFly)
        {
            OnFlyZoneTriggered();
            Invoke("DisableFly", _flyTime);
        }
    }

    /// <summary>
    /// Announces the new terrain first, then advances both spawn counters.
    /// </summary>
    private void OnCollideWithNewTerrain(Collider c)
    {

        if (OnEndOfTerrain != null)
            OnEndOfTerrain();
        BonusTraveledCount++;
        MiniTorvotoTraveledCount++;
        if (BonusTraveledCount > _bonusTravelCount)
        {
            BonusTraveledCount = 0;
        }

        if (MiniTorvotoTraveledCount > _miniTorvotoTravelcount)
        {
            MiniTorvotoTraveledCount = 0;
        }
    }

    /// <summary>
    /// Ends the run with success; Dead ends it with failure.
    /// </summary>
    private void OnCollideWithEnd(Collider c)
    {
        EndOfRun(true);
    }

    /// <summary>
    /// Pickables carry either an AbstractGalraliaObject, dispatched through _pickObjectMap, or a
    /// ProtoPickableBase, handled by the switch below. Only the second path plays sounds.
    /// </summary>
    private void OnCollideWithPickable(Collider c)
    {
        if (c.GetComponent<AbstractGalraliaObject>())
        {
            AbstractGalraliaObject pickableComp = c.GetComponent<AbstractGalraliaObject>();
            pickableComp.Execute(PlayerVelocity);

            Action action;

            // Types without an entry still fire OnPickedObject.
            if (_pickObjectMap.TryGetValue(pickableComp.ObjectType, out action))
            {
                if (action != null)
                {
                    action();
                }
            }

            if (OnPickedObject != null)
                OnPickedObject(pickableComp.ObjectType);
        }
        else
        {
            ProtoPickableBase pickableComp = c.GetComponent<ProtoPickableBase>();
            pickableComp.Execute();

            switch (pickableComp.Pickable)
            {
                case PickType.Coin:
                    PlaySound(SoundAction.CollectSound1);
                    AddCoin(1);
                    break;

                case PickType.Gum:
                    PlaySound(SoundAction.CollectSound2);
                    StartCoroutine(BubleGumEffect());
                    break;
                case PickType.CHFragment:
                    PlaySound(SoundAction.CollectSound2);
                    _currentStageUpdateCount++;
                    // At _countToUpdateState shards the ball grows, unless it is already at
                    // _maxStage, where the count keeps rising.
                    if (_currentStageUpdateCount >= _countToUpdateState && _currentStage != _maxStage)
                    {
                        UpdateState(1);
                    }
                    break;
                case PickType.MiniTorvoto:
                    PlaySound(SoundAction.CollectSound3);
                    break;
                case PickType.Chocolate:
                    PlaySound(SoundAction.CollectSound2);
                    // With a threshold of 10, the tenth chocolate starts ChokoTime and the count
                    // returns to 0.
                    if (!IsChokolate)
                    {
                        _currentCountToChokolate++;

                        if (_currentCountToChokolate >= _countToChokolate)
                        {
                            StartCoroutine(ChokoTime());
                            _currentCountToChokolate = 0;
                        }
                    }
                    break;
            }

            if (OnPicked != null)
                OnPicked(pickableComp);
        }
    }

    /// <summary>
    /// While invulnerable, an AbstractGalraliaObject pest is still executed without damage. A
    /// ProtoEnveromentBase pest instead only gets a push.
    /// </summary>
    private void OnCollideWithPest(Collider c)
    {
        // While _ignoreCollisions is set, the hit is skipped entirely, with no effect.
        if (!_ignoreCollisions)
        {
            CreateBeatEffect(c.transform.position, c.transform);
            if (c.GetComponent<AbstractGalraliaObject>() != null)
            {
                AbstractGalraliaObject pickableComp = c.GetComponent<AbstractGalraliaObject>();

                if (_canTakeDamage)
                {
                    UpdateState(-1);
                }

                pickableComp.Execute(PlayerVelocity);
            }
            else
            {
                ProtoEnveromentBase comp = c.GetComponent<ProtoEnveromentBase>();




                if (_canTakeDamage)
                {
                    comp.SpecialBehavior();
                    // Disabling the pest's collider keeps the same pest from costing another stage
                    // on the next contact.
                    c.GetComponent<Collider>().enabled = false;
                    UpdateState(-1);
                }
                else
                {
                    comp.CollisionWithPlayer(PlayerVelocity);
                }
            }
        }
    }

    /// <summary>
    /// Static obstacles never cost a stage. They only react to the player's velocity, and
    /// ProtoEnveromentBase ones also show a beat effect and fire OnBeat.
    /// </summary>
    private void OnCollideWithStatic(Collider c)
    {
        if (!_ignoreCollisions)
        {
            if (c.GetComponent<AbstractGalraliaObject>())
            {
                AbstractGalraliaObject pickableComp = c.GetComponent<AbstractGalraliaObject>();

                pickableComp.Execute(PlayerVelocity);
            }

            else
            {
                CreateBeatEffect(c.transform.position, c.transform);
                ProtoEnveromentBase comp = c.GetComponent<ProtoEnveromentBase>();

                comp.CollisionWithPlayer(PlayerVelocity);

                if (OnBeat != null)
                    OnBeat(comp);
            }
        }
    }

    private void OnCollideWithGround(Collider c)
    {
        CanJump = true;
    }

    /// <summary>
    /// The Mod collider must carry ProtoWater; its colour becomes the new start colour.
    /// </summary>
    private void OnCollideWithMod(Collider c)
    {
        PlaySound(SoundAction.PlayerInWater);
        ProtoWater comp = c.GetComponent<ProtoWater>();
        ChangeColor(comp.WaterColor);
    }

    /// <summary>
    /// Sets PlayerFly, which the fly zone handler needs before it reacts.
    /// </summary>
    private void OnCollideWithCatapult(Collider c)
    {
        if (OnCatapult != null)
        {
            OnCatapult(c.GetComponent<ProtoCatapult>());
        }

        PlayerFly = true;
    }

	private void OnCollideWithRespawn(Collider c)
	{
		// Moves the ball to the reset point of the terrain block that BaseTerrainGen currently
		// reports.
		_cachedCharacterController.transform.position = BaseTerrainGen.instance.CurrentTerrainBlock.GalraliaResetPos;
	}

    private void PickedCoin()
    {
        AddCoin(1);
    }

    private void PickedGum()
    {
        StartCoroutine(BubleGumEffect());
    }

    private void PickedChokolate()
    {
        if (!IsChokolate)
        {
            _currentCountToChokolate++;

            if (_currentCountToChokolate >= _countToChokolate)
            {
                StartCoroutine(ChokoTime());
                _currentCountToChokolate = 0;
            }
        }
    }

    /// <summary>
    /// Same growth rule as the CHFragment case, for the other pickable type.
    /// </summary>
    private void PickedShard()
    {
        _currentStageUpdateCount++;
        if (_currentStageUpdateCount >= _countToUpdateState && _currentStage != _maxStage)
        {
            UpdateState(1);
        }
    }

    private void PickedMiniTorvoto()
    {

    }

    public int CurrentStage
    {
        get
        {
            return _currentStage;
        }
    }

    /// <summary>
    /// Awake calls this after caching the controller, because it sets the radius;
    /// ProtoGameParamsLoader.instance must already be loaded. The upgrade bonus is added on top of
    /// the current _waitInvulnerabilityTime, so each call adds it again.
    /// </summary>
    public void LoadParams()
    {
        ProtoGameParams gameParams = ProtoGameParamsLoader.instance.game;
        int upgradeLevel = UpgradeStoreProductsList.GetProduct(UpgradeStoreProductName.WrapUpgrade).UpgradeLevel;
        float _upgradeParam = ProtoGameParamsLoader.instance.upgradeMods.GetUpgradeParam(UpgradeStoreProductName.WrapUpgrade, upgradeLevel);

        _deltaScale = gameParams.DeltaScale;
        _countToUpdateState = gameParams.CountToUpdateState;
        _maxStage = gameParams.MaxStage;
        _bubleGumActiveEffect = gameParams.BubleGumActiveEffect;
        _overlapRadius = gameParams.OverlapRadius;
        _degradationTime = gameParams.DegradationTime;
        _countToChokolate = gameParams.ChokolateMutateCount;
        _chokolateStateTime = gameParams.ChokolateActiveTime;
        _wrapColor = gameParams.WrapColor;
        _chokolateColor = gameParams.ChokolateColor;
        _bonusTravelCount = gameParams.BonusTerrainCount;
        _miniTorvotoTravelcount = gameParams.MiniChupsTerrainCount;
        _cachedCharacterController.radius = gameParams.CharacterControllerRadius;
        _startColor = gameParams.StartGalraliaColor;
        _waitInvulnerabilityTime += _upgradeParam;
    }

    private void AsyncLoadAndCreate(GameObject inGame, string resourcePath)
    {
        StartCoroutine(AsyncLoadAndCreateCoroutine(inGame, resourcePath, false, Vector3.zero, false, null));
    }

    private void AsyncLoadAndCreate(GameObject inGame, string resourcePath, bool isActive, Vector3 position, bool isLocal, Transform parentObj)
    {
        StartCoroutine(AsyncLoadAndCreateCoroutine(inGame, resourcePath, isActive, position, isLocal, parentObj));
    }

    /// <summary>
    /// Waits for Resources.LoadAsync to finish before instantiating, so the object exists only
    /// after the load completes.
    /// </summary>
    private IEnumerator AsyncLoadAndCreateCoroutine(GameObject inGame, string resourcePath, bool isActive, Vector3 position, bool isLocal, Transform parentObj)
    {
        ResourceRequest resourceRequest = Resources.LoadAsync(resourcePath);
        yield return resourceRequest;
        inGame = GameObject.Instantiate(resourceRequest.asset) as GameObject;
        inGame.SetActive(isActive);
        // The parent is set before the position, so a local position is measured from the new
        // parent.
        inGame.transform.parent = parentObj;

        if (isLocal)
        {
            inGame.transform.localPosition = position;
        }
        else
        {
            inGame.transform.position = position;
        }
    }

    private void LoadAndCreate(ref GameObject inGame, string resourcePath)
    {
        LoadAndCreate(ref inGame, resourcePath, false, Vector3.zero, false, null);
    }

    /// <summary>
    /// Synchronous: the ref parameter stores the instance in the caller's field at once, so Awake
    /// has _rideEffectGame in place before FixedUpdate reads it.
    /// </summary>
    private void LoadAndCreate(ref GameObject inGame, string resourcePath, bool isActive, Vector3 position, bool isLocal, Transform parentObj)
    {
        inGame = GameObject.Instantiate(Resources.Load(resourcePath)) as GameObject;
        inGame.SetActive(isActive);
        inGame.transform.parent = parentObj;

        if (isLocal)
        {
            inGame.transform.localPosition = position;
        }
        else
        {
            inGame.transform.position = position;
        }
    }
}
