/*
 * Editor gizmo that draws a solid cube of _size in _gizmoColor; subclasses can move the centre or
 * change _size before the base draw.
 */
using UnityEngine;

namespace GameUtils
{
    public class DrawGizmo : MonoBehaviour
    {
        [SerializeField] protected Color32 _gizmoColor;
        [SerializeField]
        protected Vector3 _size;
        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = _gizmoColor;
            Gizmos.DrawCube(GetCenter(), _size);
        }

        protected virtual Vector3 GetCenter()
        {
            return transform.position;
        }
    }
}
