/*
 * Bonus that, once GoToPlayer is called, stores the target transform and moves toward it every
 * frame until destroyed.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class ObstacleBonus : AbstractObstacle
    {
        protected bool _isPickUped = false;

        private Transform _player = null;

        public void GoToPlayer(Transform playerPos)
        {
            BonusGoToPlayer(playerPos);
        }

        protected void BonusGoToPlayer(Transform playerPos)
        {
            // Only the first call sets the target; later calls are ignored.
            if (!_isPickUped)
            {
                _player = playerPos;
                _isPickUped = true;
            }
        }

        protected override void Update()
        {
            if (_isPickUped)
            {
                // Moves a fixed BonusToPlayerSpeed step per frame, not scaled by Time.deltaTime.
                _selfTransform.Translate((_player.position - _selfTransform.position).normalized * GameSceneComParams.BonusToPlayerSpeed);
            }
        }
    }
}
