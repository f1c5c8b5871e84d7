// Stand-in for UnityEngine's Physics2D (Unity engine, not available here): geometric queries in world space on the
// enabled 2D colliders of active objects, filtered by the collider's layer (1 << gameObject.layer) against a mask
// or a ContactFilter2D. Shapes are read from the transforms at query time; there is no rigid-body simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Every layer but "Ignore Raycast" (layer 2), as Unity's default.
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Kept for the callers; nothing is simulated either way.
        public static bool autoSimulation { get; set; } = true;

        // Queries read the transforms as they are, so there is nothing to push.
        public static void SyncTransforms()
        {
        }

        // The first collider that a circle swept from origin along direction touches, within distance.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, radius, direction, distance, c => InMask(c, layerMask));
            return hits.Count > 0 ? hits[0] : default;
        }

        // Every collider that the swept circle touches along the way, nearest first; returns how many were stored.
        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter,
            RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            var hits = Cast(origin, radius, direction, distance, contactFilter.Accepts);
            var count = System.Math.Min(hits.Count, results.Length);
            for (var i = 0; i < count; i++)
                results[i] = hits[i];
            return count;
        }

        // A collider that overlaps the circle, or null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var collider in Collider2D.GetLiveColliders())
            {
                if (InMask(collider, layerMask) && collider.GetWorldShape().OverlapsCircle(Shape2D.V.From(point), radius))
                    return collider;
            }
            return null;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results,
            int layerMask = DefaultRaycastLayers)
        {
            var count = 0;
            foreach (var collider in Collider2D.GetLiveColliders())
            {
                if (count >= results.Length)
                    break;
                if (InMask(collider, layerMask) && collider.GetWorldShape().OverlapsCircle(Shape2D.V.From(point), radius))
                    results[count++] = collider;
            }
            return count;
        }

        // Every collider whose shape contains the point.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var result = new List<Collider2D>();
            foreach (var collider in Collider2D.GetLiveColliders())
            {
                if (InMask(collider, layerMask) && collider.GetWorldShape().ContainsPoint(Shape2D.V.From(point)))
                    result.Add(collider);
            }
            return result.ToArray();
        }

        // The other colliders that overlap the given one; returns how many were stored.
        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (collider == null || !collider.isLive)
                return 0;
            var shape = collider.GetWorldShape();
            var count = 0;
            foreach (var other in Collider2D.GetLiveColliders())
            {
                if (count >= results.Length)
                    break;
                if (other != collider && contactFilter.Accepts(other) && shape.Overlaps(other.GetWorldShape()))
                    results[count++] = other;
            }
            return count;
        }

        private static bool InMask(Collider2D collider, int layerMask)
        {
            return (layerMask & (1 << collider.gameObject.layer)) != 0;
        }

        private static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance,
            System.Func<Collider2D, bool> accepts)
        {
            var hits = new List<(double distance, RaycastHit2D hit)>();
            var o = Shape2D.V.From(origin);
            var d = Shape2D.V.From(direction);
            var length = d.Length;
            d = length > 0 ? d * (1 / length) : d;

            foreach (var collider in Collider2D.GetLiveColliders())
            {
                if (!accepts(collider))
                    continue;
                if (!collider.GetWorldShape().CircleCast(o, radius, d, distance, out var h))
                    continue;
                hits.Add((h.distance, new RaycastHit2D(collider, h.centroid.ToVector2(), h.point.ToVector2(),
                    h.normal.ToVector2(), (float)h.distance)));
            }

            // Stable sort: equal distances keep the registry's order.
            var sorted = new List<RaycastHit2D>();
            foreach (var entry in hits.OrderBy(e => e.distance))
                sorted.Add(entry.hit);
            return sorted;
        }
    }
}
