// Stand-in for UnityEngine's RaycastHit2D (Unity engine, not available here): what a 2D cast touched; converts to
// true when it touched a collider.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RaycastHit2D, this stub has no fraction, rigidbody or transform members.
    /// </summary>
    public struct RaycastHit2D
    {
        private Collider2D m_Collider;
        private Vector2 m_Centroid;
        private Vector2 m_Point;
        private Vector2 m_Normal;
        private float m_Distance;

        internal RaycastHit2D(Collider2D collider, Vector2 centroid, Vector2 point, Vector2 normal, float distance)
        {
            m_Collider = collider;
            m_Centroid = centroid;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        // The collider that was touched (null for an empty hit).
        public Collider2D collider => m_Collider;

        // For a circle cast: where the circle's centre is at the contact.
        public Vector2 centroid => m_Centroid;

        // The contact point on the collider's surface.
        public Vector2 point => m_Point;

        // The surface normal at the contact, pointing away from the surface.
        public Vector2 normal => m_Normal;

        // How far the cast went before the contact.
        public float distance => m_Distance;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
