/*
 * A hit spawns the boom effect at the bomb, runs the static hit handling, then frees the bomb at
 * once, which stops the hide coroutine that the base started.
 */
using UnityEngine;

namespace Core.Game.ObjectSystem
{
    public class BombGalraliaObject : StaticGalraliaObject
    {
        [SerializeField]
        private GameObject _boomEffect;

        public override void Execute(Vector3 playerDirection)
        {
            Instantiate(_boomEffect, transform.position, Quaternion.identity);

            base.Execute(playerDirection);
            Free();
        }
    }
}
