/*
 * Fragment bonus: a Player trigger adds a fragment, which may grow the player, then destroys
 * itself.
 */
using UnityEngine;

namespace Assets.Scripts.Com.Game
{
    public class ObstacleGalraliaFragment : ObstacleBonus
    {
        protected override void TriggeredWithPlayer(Collider collider)
        {
            GameSceneController.AddGalraliaFragment();
            ObstacleDestroy();
        }

     
    }
}
