/*
 * Applies per-layer cull distances from the 32-entry array, and the choice of spherical culling,
 * to the attached camera on Awake.
 */
using UnityEngine;

public class CamCull : MonoBehaviour
{
    [SerializeField] private float cullDist;
    [SerializeField] private int cullLayer;
    [SerializeField] private bool useSphere;
    
    [SerializeField] private float[] cullArray = new float[32];
    
    
    void Awake()
    {
        Camera cam = GetComponent<Camera>();

        // Unity reads one distance per layer, and a 0 entry means that layer uses the camera's far
        // plane.
        cam.layerCullDistances = cullArray;
        
        cam.layerCullSpherical = useSphere;
    }

    private void Update()
    {

    }
}
