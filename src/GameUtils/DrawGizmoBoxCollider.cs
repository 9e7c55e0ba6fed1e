using UnityEngine;

namespace GameUtils
{
    public class DrawGizmoBoxCollider : DrawGizmo
    {
        /// <summary>
        /// Refreshes _size from the collider on each gizmo pass, and then the base draws at the
        /// centre from GetCenter.
        /// </summary>
        protected override void OnDrawGizmos()
        {
            // Called separately here and in GetCenter, so a missing collider falls back on both
            // size and position.
            BoxCollider col = GetComponent<BoxCollider>();
            if (col != null)
            {
                // Overwrites the serialized size, so the last collider size stays in _size after
                // the collider is removed.
                _size = col.bounds.size;
            }
            base.OnDrawGizmos();
        }
        
        protected override Vector3 GetCenter()
        {
            BoxCollider col = GetComponent<BoxCollider>();

            if (col != null)
            {
                return col.bounds.center;
            }
            return base.GetCenter();
        }
    }
}
