// Stand-in for 2D Toolkit's tk2dUICamera: marks a camera that receives UI touches (the game only turns it off).
using UnityEngine;

public class tk2dUICamera : MonoBehaviour
{
}
