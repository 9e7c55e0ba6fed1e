/*
 * Scene controller with static entry points. Awake copies the inspector references into statics
 * and clears the dead flag, and Start builds the first terrain fragment. Obstacles call Lose and
 * AddGalraliaFragment, which forward to the stored PlayerController.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class GameSceneController : MonoBehaviour
    {
        private const string SceneName = "TestScene";

        [SerializeField]
        private PlayerController playerController = null;

        /// <summary>
        /// Statics let obstacles call Lose and AddGalraliaFragment without a reference. They hold
        /// the values from the last Awake.
        /// </summary>
        private static PlayerController _playerController = null;
        private static bool _isDead = false;

        [SerializeField]
        private GameObject loseScreen = null;
        private static GameObject _loseScreen = null;


        private void Awake()
        {
            _playerController = playerController;
            _loseScreen = loseScreen;
            _isDead = false;
        }

        private void Start()
        {
            TerrainGenerator.GenerateFirstTerrainFragment();
        }

        /// <summary>
        /// Needs Awake to have run so that _playerController and _loseScreen are set. Each call
        /// spawns another lose-screen instance and sets the dead flag.
        /// </summary>
        public static void Lose()
        {
            _playerController.Death();
            Instantiate(_loseScreen);
            _isDead = true;
        }

        private void Update()
        {
        }

        private static void RestartGame()
        {
            // Reloads the scene named by SceneName, which resets every static through the next
            // Awake.
            Application.LoadLevel(SceneName);
        }

        public static void AddCoin()
        {

        }

        public static void AddGalraliaFragment()
        {
            _playerController.AddGalraliaFragment();
        }
    }
}
