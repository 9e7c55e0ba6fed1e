/*
 * Pickup that frees itself to the pool when hit. After MoveToPlayer it moves toward the player
 * each frame at up to 50 units per second.
 */
using UnityEngine;

namespace Core.Game.ObjectSystem
{
    public class PickableGalraliaObject : BaseGalraliaObject
    {
        public bool IsFollow { get; private set; }
        private float _speedDamping = 50;

        public override void Execute(Vector3 playerDirection)
        {
            base.Execute(playerDirection);
            Free();
        }


        public override void ResetToDefaultState()
        {
            base.ResetToDefaultState();
            // Re-enables the collider and stops following so a reused instance starts fresh.
            GetComponent<Collider>().enabled = true;
            IsFollow = false;
        }

        public void MoveToPlayer()
        {
            IsFollow = true;
        }

        private void Update()
        {
            if (IsFollow)
            {
                _cachedTransform.position = Vector3.MoveTowards(_cachedTransform.position,
                    ProtoPlayer.instance.transform.position, Time.deltaTime * _speedDamping);
            }
        }


    }
}
