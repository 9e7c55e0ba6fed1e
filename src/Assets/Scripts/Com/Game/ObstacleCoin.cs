/*
 * Coin bonus: on a Player trigger it plays the coin sound, reports the coin and destroys itself.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class ObstacleCoin : ObstacleBonus
    {
        protected override void TriggeredWithPlayer(Collider collider)
        {
            SoundController.SoundEvent(SoundController.Sounds.coin);
            GameSceneController.AddCoin();
            ObstacleDestroy();
        }
    }
}
