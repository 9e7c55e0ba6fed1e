/*
 * Empty MonoBehaviour that adds no behaviour to its GameObject.
 */
using UnityEngine;

namespace Services.ReplayKitService
{
public class ReplayKitInGame : MonoBehaviour {
}
}
