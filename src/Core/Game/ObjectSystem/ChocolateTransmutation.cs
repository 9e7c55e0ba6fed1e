/*
 * Turns its object into a coin whenever the player's chocolate mode is on. OnEnable checks the
 * current state and subscribes to changes, and OnDisable unsubscribes. GetCoin places a pooled
 * coin three units above and frees the object.
 */
using UnityEngine;
using Core.Game.PoolSystem;

namespace Core.Game.ObjectSystem
{
    public class ChocolateTransmutation : MonoBehaviour
    {
        [SerializeField]
        private AbstractGalraliaObject _selfObject;

        private const string coinKey = "Coins/Coin0";

        private ProtoPlayer _player { get { return ProtoPlayer.instance; } }

        private void Start()
        {

        }

        private void OnEnable()
        {
            // Checked on enable so an object taken from the pool during chocolate mode converts at
            // once.
            HandleOnChokolateTime(_player.IsChokolate);
            _player.OnChokolateTime += HandleOnChokolateTime;
        }

        private void HandleOnChokolateTime(bool isChoko)
        {
            if (isChoko)
            {
                GetCoin();
            }
        }

        private void OnDisable()
        {
            _player.OnChokolateTime -= HandleOnChokolateTime;
        }

        private void GetCoin()
        {
            var drop = GlobalPool.instance.GetObject(coinKey);
            drop.SetPosition(transform.position + Vector3.up * 3).SetScale(Vector3.one).Init();
            _selfObject.Free();
        }
    }
}
