/*
 * Object the player knocks away. Execute plays the sound, shows and adds the score, moves the
 * object to layer 11, stops its animator and pushes it with random torque and a force along the
 * player's direction. A coroutine then shrinks it and frees it to the pool after three seconds.
 * ResetToDefaultState undoes these changes for reuse, and Free stops the coroutine first so the
 * pending hide does not free it again later.
 */
using UnityEngine;
using System.Collections;

namespace Core.Game.ObjectSystem
{
    public class StaticGalraliaObject : BaseGalraliaObject
    {
        private int _collisionLayer = 11;

        [SerializeField]
        private int _score;
        [SerializeField]
        private Animator _objectAnimator;

        private int _defaultLayer;
        private float _cachedAnimatorSpeed;

        private Rigidbody _cachedRigidbody;
        private const float _torqueForce = 15;

        protected override void Awake()
        {
            base.Awake();

            // The prefab's own layer is saved so that ResetToDefaultState can restore it after a
            // hit changes it.
            _defaultLayer = _cachedGameObject.layer;

            _cachedRigidbody = GetComponent<Rigidbody>();

            if (_objectAnimator != null)
            {
                // Base animator speed, used as the anchor of the random range in SetAnimatorState.
                _cachedAnimatorSpeed = _objectAnimator.speed;
            }
        }

        public override void Init()
        {
            base.Init();
            // base.Init resets, aligns and scales the object before the animator restarts.
            SetAnimatorState(true);
        }

        public override void Execute(Vector3 playerDirection)
        {
            base.Execute(playerDirection);

            GetOnGUIPos();
            SetGameObjectLayer(_collisionLayer);
            SetAnimatorState(false);
            PushObject(playerDirection);

            // StartCoroutine cannot run on an inactive object, so the hide is skipped in that
            // case.
            if (_cachedGameObject.activeSelf)
            {
                StartCoroutine(HideObject());
            }
        }

        protected void GetOnGUIPos()
        {
            if (TooltipHelper.instance != null)
            {
                TooltipHelper.instance.ShowScore(_score * GetScoreModifier(), transform.position);
            }
        }

        protected void SetGameObjectLayer(int newLayer)
        {
            _cachedGameObject.layer = newLayer;
        }

        protected void SetAnimatorState(bool isEnable)
        {
            if (_objectAnimator != null)
            {
                if (isEnable == true)
                {
                    _objectAnimator.enabled = isEnable;
                    // Example: with a cached speed of 1.0, the new speed is random in [0.5, 1.1],
                    // so instances do not animate in step.
                    _objectAnimator.speed = UnityEngine.Random.Range(_cachedAnimatorSpeed - 0.5f, _cachedAnimatorSpeed + 0.1f);
                }
                else
                {
                    _objectAnimator.enabled = isEnable;
                }
            }
        }

        protected void PushObject(Vector3 dir)
        {
            if (_cachedRigidbody == null)
            {
                // An object without a rigidbody gets one on its first hit and keeps it through
                // reuse.
                _cachedRigidbody = gameObject.AddComponent<Rigidbody>();
            }

            _cachedRigidbody.isKinematic = false;
            _cachedRigidbody.constraints = RigidbodyConstraints.None;
            // Adds a random spin impulse of magnitude 15.
            _cachedRigidbody.AddTorque(UnityEngine.Random.onUnitSphere * _torqueForce, ForceMode.Impulse);

            // The push is twice the direction vector, so its strength scales with the length of
            // playerDirection.
            GetComponent<Rigidbody>().AddForce(dir * 2f, ForceMode.Impulse);

            ProtoPlayer.instance.AddScore(_score * GetScoreModifier());
            GetComponent<Collider>().enabled = true;
            // The collider becomes solid so the pushed object collides physically instead of
            // acting as a trigger.
            GetComponent<Collider>().isTrigger = false;
        }

        protected IEnumerator HideObject()
        {
            // Timeline: 2 seconds in flight, then a shrink to _initScale over AnimationTime, then
            // Free 1 second later whether or not the shrink has finished.
            yield return new WaitForSeconds(2f);

            LeanTween.scale(_cachedGameObject, _initScale, _scaleParams.AnimationTime);

            yield return new WaitForSeconds(1f);
            Free();
        }

        public override void ResetToDefaultState()
        {
            // Returns a pushed body to kinematic so it stays in place when reused.
            if (_cachedRigidbody != null && !_cachedRigidbody.isKinematic)
            {
                _cachedRigidbody.velocity = Vector3.zero;
                _cachedRigidbody.isKinematic = true;
            }

            if (_cachedRigidbody != null)
                _cachedRigidbody.Sleep();
            // Restores the trigger collider that PushObject made solid.
            GetComponent<Collider>().enabled = true;
            GetComponent<Collider>().isTrigger = true;

            SetGameObjectLayer(_defaultLayer);

            base.ResetToDefaultState();
        }

        public override void Free()
        {
            // Stops a pending HideObject so it cannot free this instance after reuse.
            StopAllCoroutines();
            base.Free();
        }

        private int GetScoreModifier()
        {
            // Constant 1, so the shown and added score both equal _score.
            return 1;
        }
    }
}
