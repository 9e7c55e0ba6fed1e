/*
 * On Start, tweens Euler angles from _startValue to _endValue over _rotationTime with the chosen
 * ease and loop type, applying each step as the local rotation.
 */
using UnityEngine;

namespace Tweeners
{
    public class Rotator : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _startValue;
        [SerializeField]
        private Vector3 _endValue;

        [SerializeField]
        private float _rotationTime;

        [SerializeField]
        private LeanTweenType _easeType;
        [SerializeField]
        private LeanTweenType _loopType;

        void Start()
        {
            // Tweens the three angles as a Vector3 rather than a quaternion, so 0 to 360 on Y
            // spins a full turn instead of standing still.
            LeanTween.value(gameObject, _startValue, _endValue, _rotationTime).setOnUpdate((Vector3 val) =>
            {
                gameObject.transform.localRotation = Quaternion.Euler(val);
            }).setEase(_easeType).setLoopType(_loopType);
        }

    }
}
