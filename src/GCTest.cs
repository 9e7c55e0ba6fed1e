/*
 * Forces a full garbage collection on every frame whose frame count is a multiple of 30.
 */
using UnityEngine;

public class GCTest : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update () 
    {
	    if (Time.frameCount % 30 == 0)
        {
            System.GC.Collect();
        }
	}
}
