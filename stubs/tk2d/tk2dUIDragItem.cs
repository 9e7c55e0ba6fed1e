// Stand-in for 2D Toolkit's tk2dUIDragItem: marks an item that can be dragged (the game only turns it on and off).
using UnityEngine;

public class tk2dUIDragItem : MonoBehaviour
{
}
