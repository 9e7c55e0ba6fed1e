/*
 * Drives the runner. FixedUpdate raises the speed geometrically within [_minSpeed, _maxSpeed] and
 * moves the physics body forward, while Update counts down the gum and wrap timers that bonuses
 * extend. Fragments collected through AddGalraliaFragment step through the ordered
 * _playerConditions list, and each step tweens the body scale and grants wrap time.
 * PlayerPhysicBody reads the wrap status to decide whether gum attraction runs. Death hides the
 * renderers, stops movement and spawns an explosion at the body.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Assets.Scripts.Com.Game
{
    public class PlayerController : MonoBehaviour
    {
        private const string EndTerrainTransformName = "endTerrainWP";

        [SerializeField]
        private float _speed = 1.0f;

        [SerializeField]
        private float _speedIncrementKoef = 1.001f;

        [SerializeField]
        private float _minSpeed = 0.5f;

        [SerializeField]
        private float _maxSpeed = 1.5f;

        [SerializeField]
        private float _rotationSpeed = 1.0f;

        [SerializeField]
        private float _rotationMaxAngle = 45.0f;

        [SerializeField]
        private float _jumpForce = 3.0f;

        [SerializeField]
        private PlayerPhysicBody _playerBodyPhysic = null;

        [SerializeField]
        private Material _playerBodyMaterial = null;

        [SerializeField]
        private Transform _playerRotator = null;

        [SerializeField]
        private Animator _playerAnimator = null;

        private bool _isGumPicked = false;
        private float _gumTimer = 0;

        private bool _isWrapPicked = false;
        private float _wrapTimer = 0;

        [SerializeField]
        private GameObject _exposionPrefab = null;

        [SerializeField]
        private List<PlayerScaleCondition> _playerConditions = new List<PlayerScaleCondition>();

        /// <summary>
        /// Refers to an element of _playerConditions; NewScaleCondition finds its index by
        /// reference comparison.
        /// </summary>
        private PlayerScaleCondition _currentCondition = null;

        [SerializeField]
        private float _incGalraliaCounterKoef = 0.5f;
        /// <summary>
        /// Fragments collected since the last size step; it is reset to 0 on each step up.
        /// </summary>
        private float _galraliaCounter = 0;

        private void Awake()
        {
            // Enables movement, which also makes the rigidbody non-kinematic, before the first
            // FixedUpdate.
            _playerBodyPhysic.SetActivePlayerMove(true);
            SetCondition();
        }

        private void FixedUpdate()
        {
            // Example: a speed of 1.0 times 1.001 gives 1.001 on the next step, and after about
            // 406 steps it reaches the 1.5 cap and stays there.
            _speed = Mathf.Clamp(_speed * _speedIncrementKoef, _minSpeed, _maxSpeed);
            // Displacement per step is speed times Time.deltaTime, which inside FixedUpdate is the
            // fixed timestep.
            _playerBodyPhysic.MovePlayerRigitbody(Vector3.forward * _speed * Time.deltaTime);
            // Animation playback rate follows the movement speed.
            _playerAnimator.speed = _speed;
        }

        private void Update()
        {
            if (_isGumPicked == true)
            {
                _gumTimer -= Time.deltaTime;
                // When the countdown reaches zero, the timer resets and gum attraction is switched
                // off on the body.
                if (_gumTimer <= 0)
                {
                    _isGumPicked = false;
                    _gumTimer = 0;
                    _playerBodyPhysic.SetGumRegime(false);
                }
            }

            if (_isWrapPicked == true)
            {
                _wrapTimer -= Time.deltaTime;
                if (_wrapTimer <= 0)
                {
                    _isWrapPicked = false;
                    _wrapTimer = 0;
                }
            }
        }

        public void GumPicked()
        {
            _isGumPicked = true;
            // Time accumulates: picking gum with 4 seconds left and a GumRegimeTime of 10 leaves
            // 14 seconds.
            _gumTimer += GameSceneComParams.GumRegimeTime;
            _playerBodyPhysic.SetGumRegime(true);
        }

        public void WrapPicked()
        {
            _isWrapPicked = true;
            // Accumulates in the same way as gum time; nothing else is toggled here.
            _wrapTimer += GameSceneComParams.WrapRegimeTime;
        }

        public void AddGalraliaFragment()
        {
            _galraliaCounter++;
            // With an EvolutionBorder of 3, the third fragment since the last step triggers the
            // next condition.
            if (_galraliaCounter >= _currentCondition.EvolutionBorder)
            {
                GoToNextCondition();
            }
        }

        public bool GetWrapStatus()
        {
            return (_isWrapPicked);
        }

        private PlayerScaleCondition NewScaleCondition(int incrimenta)
        {
            // Steps relative to the current condition's index. An index outside the list throws
            // ArgumentOutOfRangeException, which is why GoToNextCondition checks for the last
            // element first.
            return _playerConditions[_playerConditions.FindIndex(a => a == _currentCondition) + incrimenta];
        }

        private void SetCondition()
        {
            _currentCondition = _playerConditions[0];
            // Sets the starting size instantly, without a tween, and leaves the fragment counter
            // unchanged.
            _playerBodyPhysic.transform.localScale = Vector3.one * _currentCondition.ScaleKoef;
        }

        private void GoToNextCondition()
        {
            // The last condition is the biggest size: more fragments keep it.
            if (_currentCondition == _playerConditions[_playerConditions.Count - 1])
            {
                // At the last condition the counter is not reset, so each further fragment calls
                // this method again and returns here.
                return;
            }
            _currentCondition = NewScaleCondition(1);
            _galraliaCounter = 0;

            // Tweens the body toward ScaleKoef over 0.5 seconds with linear easing, unlike the
            // instant scale in SetCondition.
            iTween.ScaleTo(_playerBodyPhysic.gameObject, iTween.Hash("scale", _currentCondition.ScaleKoef, "time", 0.5f,
                                                                     "easetype", iTween.EaseType.linear));
            // Each size step grants wrap time, which also pauses gum attraction in
            // PlayerPhysicBody while it lasts.
            WrapPicked();
        }

        private void GoToPrevCondition()
        {
            // Steps back one condition without resetting _galraliaCounter, using a faster
            // 0.2-second tween. Calling it at the first condition throws.
            _currentCondition = NewScaleCondition(-1);
            iTween.ScaleTo(_playerBodyPhysic.gameObject, iTween.Hash("scale", _currentCondition.ScaleKoef, "time", 0.2f,
                                                                     "easetype", iTween.EaseType.linear));
        }

        public void Death()
        {
            // Hides the renderers of active children; the GameObject itself stays alive.
            foreach (var renderer in GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = false;
            }
            // Stopping movement also makes the rigidbody kinematic, so it no longer reacts to
            // forces.
            _playerBodyPhysic.SetActivePlayerMove(false);

            GameObject exposion = Instantiate(_exposionPrefab);
            // Places the explosion at the physics body, which moves separately from this
            // controller's transform.
            exposion.transform.position = _playerBodyPhysic.transform.position;
            SoundController.SoundEvent(SoundController.Sounds.death);
        }
    }
}
