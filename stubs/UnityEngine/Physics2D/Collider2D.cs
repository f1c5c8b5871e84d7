// Stand-in for UnityEngine's Collider2D (Unity engine, not available here): the base of the 2D colliders. Keeps the
// registry of enabled colliders that Physics2D's queries look through, and tests a point against its shape.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        private static readonly List<Collider2D> enabledColliders = new List<Collider2D>();

        // The colliders that queries consider: enabled, on an active object, not destroyed.
        internal static List<Collider2D> GetLiveColliders()
        {
            enabledColliders.RemoveAll(c => c == null);
            var result = new List<Collider2D>();
            foreach (var collider in enabledColliders)
            {
                if (collider.isLive)
                    result.Add(collider);
            }
            return result;
        }

        internal bool isLive => this != null && enabled && gameObject.activeInHierarchy;

        // The collider's shape in world space, from its transform as it is now.
        internal abstract Shape2D GetWorldShape();

        internal Vector2 WorldPoint(Vector2 localPoint)
        {
            return transform.TransformPoint(new Vector3(localPoint.x, localPoint.y, 0f));
        }

        public bool OverlapPoint(Vector2 point)
        {
            return isLive && GetWorldShape().ContainsPoint(Shape2D.V.From(point));
        }

        private void OnEnable()
        {
            if (!enabledColliders.Contains(this))
                enabledColliders.Add(this);
        }

        private void OnDisable()
        {
            enabledColliders.Remove(this);
        }
    }
}
