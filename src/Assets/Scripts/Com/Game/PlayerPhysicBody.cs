/*
 * Physics side of the player. Movement offsets from PlayerController become Rigidbody.MovePosition
 * calls, jumps are allowed only after a Ground collision, and entering a NewTerrainFragment
 * trigger asks TerrainGenerator for more terrain. While gum regime is on and the controller
 * reports no wrap, Update pulls nearby Bonus-tagged objects toward the body.
 */
using UnityEngine;
using Assets.Scripts.Com.Game;

namespace Assets.Scripts.Com.Game
{
    public class PlayerPhysicBody : MonoBehaviour
    {
        [SerializeField]
        private PlayerController _playerController = null;

        private Transform _selfTransform = null;

        private void Awake()
        {
            _selfTransform = transform;
            // Gum attraction is on from the start, before any gum pickup; PlayerController
            // switches it off only when a gum timer expires.
            SetGumRegime(true);
        }

        private bool _isGum = false;

        public void SetGumRegime(bool state)
        {
            _isGum = state;
        }


        /* MOVE CONTROLL */

        bool _isJumpAvalibale = false;
        bool _isMoveAvalibale = false;

        public void SetActivePlayerMove(bool state)
        {
            _isMoveAvalibale = state;
            // Kinematic while movement is off, so forces and gravity stop acting on the body.
            GetComponent<Rigidbody>().isKinematic = !state;
        }

        public void MovePlayerRigitbody(Vector3 offsetVector)
        {
            if (_isMoveAvalibale)
            {
                // Moves from the rigidbody's current position; the caller already scales the
                // offset by time.
                GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + offsetVector);
            }
        }

        public void Jump(float force)
        {
            if (_isJumpAvalibale)
            {
                SoundController.SoundEvent(SoundController.Sounds.jump);
                // The flag is cleared before the impulse, so a second call before landing does
                // nothing.
                _isJumpAvalibale = false;
                GetComponent<Rigidbody>().AddForce(Vector3.up * force, ForceMode.Impulse);
            }
        }


        private const string TerrainFragmentTag = "NewTerrainFragment";
        private const string GroundTag = "Ground";

        private void OnCollisionEnter(Collision collision)
        {
            // Only the first Ground contact while the flag is false re-arms jumping, so the
            // landing sound plays once per landing. Because the flag starts false, the first
            // ground contact also plays it.
            if(collision.collider.CompareTag(GroundTag) && !_isJumpAvalibale)
            {
                SoundController.SoundEvent(SoundController.Sounds.jumpEnd);
                _isJumpAvalibale = true;
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag(TerrainFragmentTag))
            {
                // Each entry into a NewTerrainFragment trigger generates one more fragment.
                TerrainGenerator.GenerateNewTerrainFragment();
            }
        }

        private void Update()
        {
            // Attraction pauses while wrap time runs.
            if (_isGum && !_playerController.GetWrapStatus())
            {
                // Collects every collider within GumRegimeRadis each frame; bonuses already
                // heading to the player ignore repeat GoToPlayer calls.
                var _bonuses = Physics.OverlapSphere(_selfTransform.position, GameSceneComParams.GumRegimeRadis);
                foreach (var curBonus in _bonuses)
                {
                    if (curBonus.CompareTag("Bonus"))
                    {
                        // Every Bonus-tagged collider in range must carry an ObstacleBonus
                        // component.
                        curBonus.GetComponent<ObstacleBonus>().GoToPlayer(_selfTransform);
                    }
                }
            }
        }
    }
}
