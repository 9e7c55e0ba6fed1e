/*
 * Turns on depth texture rendering at Start, but only when the camera has no depth texture mode
 * set, so a mode that is already set is kept.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public class EnableCameraDepthInForward : MonoBehaviour 
{
	
	void Start () 
    {
        Set();
	}

    private void Set()
    {
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }

}
