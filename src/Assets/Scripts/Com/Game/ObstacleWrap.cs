/*
 * Wrap bonus: a Player trigger disables its collider, adds wrap regime time and destroys the
 * object.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class ObstacleWrap : ObstacleBonus
    {
        protected override void TriggeredWithPlayer(Collider collider)
        {
            SwitchOffCollider();
            _playerController.WrapPicked();
            ObstacleDestroy();
        }
    }
}
