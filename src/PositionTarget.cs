/*
 * Draws a scene-view marker: a wire circle of gizmoRadius and a pointer showing the object's local
 * up direction.
 */
using UnityEngine;

namespace BeastBreaker
{
    public class PositionTarget : MonoBehaviour
    {
        public Color gizmoColor = Color.red;
        public float gizmoRadius = 100f;

        private void OnDrawGizmos()
        {
            Gizmos.color = gizmoColor;
            Gizmos.DrawWireSphere(transform.position, gizmoRadius);

            // The tip sits two radii up from the center; lines from the circle's left and right
            // edges meet there.
            Vector3 basePos = transform.position + transform.up * gizmoRadius * 2f;
            Vector3 left = transform.position - transform.right * gizmoRadius;
            Vector3 right = transform.position + transform.right * gizmoRadius;

            Gizmos.DrawLine(left, basePos);
            Gizmos.DrawLine(right, basePos);
        }
    }
}
