/*
 * Physical collision with the Player ends the game through GameSceneController.Lose.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class ObstacleKiller : AbstractObstacle
    {
        protected override void CollisionWithPlayer(Collider collider)
        {
            GameSceneController.Lose();
        }
    }
}
