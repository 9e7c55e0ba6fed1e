/*
 * Copies inspector-set tuning values into static fields in Awake so other scripts can read them
 * without a reference. The statics hold the values of whichever instance ran Awake last, and they
 * read 0 before any Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class GameSceneComParams : MonoBehaviour
    {
        [SerializeField]
        private float _gumRegimeRadis = 3.0f;
        public static float GumRegimeRadis;

        [SerializeField]
        private float _gumRegimeTime = 10.0f;
        public static float GumRegimeTime;

        [SerializeField]
        private float _bonusToPlayerSpeed = 0.5f;
        public static float BonusToPlayerSpeed;

        [SerializeField]
        private float _wrapRegimeTime = 10.0f;
        public static float WrapRegimeTime;

        private void Awake()
        {
            GumRegimeRadis = _gumRegimeRadis;
            GumRegimeTime = _gumRegimeTime;
            BonusToPlayerSpeed = _bonusToPlayerSpeed;
            WrapRegimeTime = _wrapRegimeTime;
        }
    }
}
