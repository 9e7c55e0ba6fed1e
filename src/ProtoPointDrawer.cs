/*
 * Draws a one-unit cube gizmo in the chosen colour at this object's position in the Scene view.
 */
using UnityEngine;

public class ProtoPointDrawer : MonoBehaviour {

    [SerializeField]
    private Color _gizmoColor;

    void OnDrawGizmos()
    {
        Gizmos.color = _gizmoColor;
        Gizmos.DrawCube(transform.position, Vector3.one * 1f);
    }
}
