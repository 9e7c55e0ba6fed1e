/*
 * Base for obstacle components: Unity's collision and trigger callbacks keep only colliders tagged
 * Player and pass them to the virtual CollisionWithPlayer or TriggeredWithPlayer hooks, which
 * subclasses override. Awake caches the transform and Start looks up the scene's PlayerController.
 * Hooks that use _playerController therefore depend on Start having run first.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public abstract class AbstractObstacle : MonoBehaviour
    {
        private const string PlayerTag = "Player";

        protected Transform _selfTransform = null;
        protected PlayerController _playerController = null;

        protected virtual void Awake()
        {
            _selfTransform = transform;
        }

        protected void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag(PlayerTag))
                CollisionWithPlayer(collision.collider);
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag(PlayerTag))
                TriggeredWithPlayer(collider);
        }

        protected virtual void CollisionWithPlayer(Collider collider) { }
        protected virtual void TriggeredWithPlayer(Collider collider) { }

        /// <summary>
        /// GetComponent returns the first Collider on the object, and only that one is disabled, so
        /// no further contact reaches the hooks through it.
        /// </summary>
        protected void SwitchOffCollider()
        {
            GetComponent<Collider>().enabled = false;
        }

        protected virtual void ObstacleDestroy()
        {
            Destroy(gameObject);
        }

        protected virtual void Update()
        {

        }
    }
}
