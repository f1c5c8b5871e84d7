// Part of the stand-in for Unity's 2D physics (Box2D inside the Unity engine, not available here): a collider's
// shape in world space (a circle, closed polygon paths with an even-odd inside, or an open edge chain) and the
// geometric tests that Physics2D's queries are made of: point inside, circle overlap, shape overlap, swept circle.
// Computed in double precision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        internal struct V
        {
            public double x;
            public double y;

            public V(double x, double y)
            {
                this.x = x;
                this.y = y;
            }

            public static V From(Vector2 v) => new V(v.x, v.y);
            public Vector2 ToVector2() => new Vector2((float)x, (float)y);
            public double Length => Math.Sqrt(x * x + y * y);
            public double SqrLength => x * x + y * y;

            public static V operator +(V a, V b) => new V(a.x + b.x, a.y + b.y);
            public static V operator -(V a, V b) => new V(a.x - b.x, a.y - b.y);
            public static V operator -(V a) => new V(-a.x, -a.y);
            public static V operator *(V a, double d) => new V(a.x * d, a.y * d);
            public static double Dot(V a, V b) => a.x * b.x + a.y * b.y;
            public static double Cross(V a, V b) => a.x * b.y - a.y * b.x;
        }

        // Where a swept circle first touches the shape.
        internal struct Hit
        {
            public double distance;
            public V centroid;
            public V point;
            public V normal;
        }

        private readonly bool isCircle;
        private readonly V center;
        private readonly double radius;
        private readonly bool closed;
        private readonly List<V[]> paths = new List<V[]>();
        private readonly List<V> segA = new List<V>();
        private readonly List<V> segB = new List<V>();
        private double minX = double.PositiveInfinity;
        private double minY = double.PositiveInfinity;
        private double maxX = double.NegativeInfinity;
        private double maxY = double.NegativeInfinity;

        private Shape2D(V center, double radius)
        {
            isCircle = true;
            this.center = center;
            this.radius = radius;
            minX = center.x - radius;
            maxX = center.x + radius;
            minY = center.y - radius;
            maxY = center.y + radius;
        }

        private Shape2D(List<V[]> paths, bool closed)
        {
            this.closed = closed;
            foreach (var path in paths)
            {
                if (path.Length == 0)
                    continue;
                this.paths.Add(path);
                foreach (var p in path)
                {
                    minX = Math.Min(minX, p.x);
                    maxX = Math.Max(maxX, p.x);
                    minY = Math.Min(minY, p.y);
                    maxY = Math.Max(maxY, p.y);
                }
                var count = closed ? path.Length : path.Length - 1;
                for (var i = 0; i < count && path.Length > 1; i++)
                {
                    segA.Add(path[i]);
                    segB.Add(path[(i + 1) % path.Length]);
                }
            }
        }

        public static Shape2D Circle(Vector2 center, float radius) => new Shape2D(V.From(center), radius);

        // Closed polygon paths (world points); a point is inside when it is inside an odd number of paths.
        public static Shape2D Polygon(List<Vector2[]> worldPaths) => new Shape2D(Convert(worldPaths), true);

        // An open chain of edges (world points), with no inside.
        public static Shape2D Chain(Vector2[] worldPoints) => new Shape2D(Convert(new List<Vector2[]> { worldPoints }), false);

        private static List<V[]> Convert(List<Vector2[]> worldPaths)
        {
            var result = new List<V[]>();
            foreach (var path in worldPaths)
            {
                var converted = new V[path.Length];
                for (var i = 0; i < path.Length; i++)
                    converted[i] = V.From(path[i]);
                result.Add(converted);
            }
            return result;
        }

        public bool ContainsPoint(V p)
        {
            if (isCircle)
                return (p - center).SqrLength <= radius * radius;
            if (!closed)
                return false;

            var inside = false;
            foreach (var path in paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    var a = path[i];
                    var b = path[j];
                    if ((a.y > p.y) != (b.y > p.y)
                        && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                        inside = !inside;
                }
            }
            return inside;
        }

        // Distance from p to the nearest point q of the outline (and the index of that segment, -1 for a circle).
        private double ClosestOnOutline(V p, out V q, out int segment)
        {
            segment = -1;
            if (isCircle)
            {
                var m = p - center;
                var length = m.Length;
                q = length > 0 ? center + m * (radius / length) : center + new V(radius, 0);
                return Math.Abs(length - radius);
            }

            var best = double.PositiveInfinity;
            q = p;
            for (var i = 0; i < segA.Count; i++)
            {
                var c = ClosestOnSegment(p, segA[i], segB[i]);
                var d = (p - c).SqrLength;
                if (d < best)
                {
                    best = d;
                    q = c;
                    segment = i;
                }
            }
            return Math.Sqrt(best);
        }

        private static V ClosestOnSegment(V p, V a, V b)
        {
            var e = b - a;
            var len2 = e.SqrLength;
            if (len2 == 0)
                return a;
            var u = Math.Clamp(V.Dot(p - a, e) / len2, 0, 1);
            return a + e * u;
        }

        private bool BoundsMiss(double x0, double y0, double x1, double y1)
        {
            return x1 < minX || x0 > maxX || y1 < minY || y0 > maxY;
        }

        public bool OverlapsCircle(V c, double r)
        {
            if (BoundsMiss(c.x - r, c.y - r, c.x + r, c.y + r))
                return false;
            if (isCircle)
                return (c - center).Length < r + radius;
            if (segA.Count == 0)
                return false;
            return ContainsPoint(c) || ClosestOnOutline(c, out _, out _) < r;
        }

        public bool Overlaps(Shape2D other)
        {
            if (BoundsMiss(other.minX, other.minY, other.maxX, other.maxY))
                return false;
            if (isCircle)
                return other.OverlapsCircle(center, radius);
            if (other.isCircle)
                return OverlapsCircle(other.center, other.radius);

            for (var i = 0; i < segA.Count; i++)
                for (var j = 0; j < other.segA.Count; j++)
                    if (SegmentsIntersect(segA[i], segB[i], other.segA[j], other.segB[j]))
                        return true;

            // No outlines cross: one shape is wholly inside the other, or they are apart.
            foreach (var path in other.paths)
                if (ContainsPoint(path[0]))
                    return true;
            foreach (var path in paths)
                if (other.ContainsPoint(path[0]))
                    return true;
            return false;
        }

        private static bool SegmentsIntersect(V a, V b, V c, V d)
        {
            var d1 = V.Cross(b - a, c - a);
            var d2 = V.Cross(b - a, d - a);
            var d3 = V.Cross(d - c, a - c);
            var d4 = V.Cross(d - c, b - c);
            if (d1 * d2 < 0 && d3 * d4 < 0)
                return true;
            return (d1 == 0 && OnSegment(a, b, c)) || (d2 == 0 && OnSegment(a, b, d))
                || (d3 == 0 && OnSegment(c, d, a)) || (d4 == 0 && OnSegment(c, d, b));
        }

        // p is known to be on the line through a and b: is it between them?
        private static bool OnSegment(V a, V b, V p)
        {
            return p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x)
                && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y);
        }

        // Sweeps a circle of radius r from o along the unit direction d for up to maxDistance; true with the first
        // contact. A circle that already overlaps the shape at o touches it at distance 0.
        public bool CircleCast(V o, double r, V d, double maxDistance, out Hit hit)
        {
            hit = default;
            if (OverlapsCircle(o, r))
            {
                hit.distance = 0;
                hit.centroid = o;
                StartContact(o, d, out hit.point, out hit.normal);
                return true;
            }
            if (d.SqrLength == 0 || maxDistance < 0)
                return false;

            // Bounds of the sweep; an infinite sweep is not bounded.
            if (!double.IsInfinity(maxDistance))
            {
                var end = o + d * maxDistance;
                if (BoundsMiss(Math.Min(o.x, end.x) - r, Math.Min(o.y, end.y) - r,
                        Math.Max(o.x, end.x) + r, Math.Max(o.y, end.y) + r))
                    return false;
            }

            if (isCircle)
            {
                if (!SweepToPoint(o, r + radius, d, center, out var t) || t > maxDistance)
                    return false;
                var centroid = o + d * t;
                var n = (centroid - center) * (1 / (r + radius));
                hit = new Hit { distance = t, centroid = centroid, normal = n, point = center + n * radius };
                return true;
            }

            var best = double.PositiveInfinity;
            var found = false;

            // Faces: the circle centre reaches the segment's line offset by r, within the segment's length.
            for (var i = 0; i < segA.Count; i++)
            {
                var a = segA[i];
                var e = segB[i] - a;
                var length = e.Length;
                if (length == 0)
                    continue;
                var n = new V(-e.y / length, e.x / length);
                var s = V.Dot(o - a, n);
                if (s < 0)
                {
                    n = -n;
                    s = -s;
                }
                var approach = V.Dot(d, n);
                if (approach >= 0 || s < r)
                    continue;
                var t = (s - r) / -approach;
                if (t >= best || t > maxDistance)
                    continue;
                var centroid = o + d * t;
                var u = V.Dot(centroid - a, e) / (length * length);
                if (u < 0 || u > 1)
                    continue;
                best = t;
                found = true;
                hit = new Hit { distance = t, centroid = centroid, normal = n, point = centroid - n * r };
            }

            // Corners: the circle centre reaches distance r from a vertex.
            for (var i = 0; i < segA.Count * 2; i++)
            {
                var v = i < segA.Count ? segA[i] : segB[i - segA.Count];
                if (!SweepToPoint(o, r, d, v, out var t) || t >= best || t > maxDistance)
                    continue;
                var centroid = o + d * t;
                best = t;
                found = true;
                hit = new Hit { distance = t, centroid = centroid, normal = (centroid - v) * (1 / r), point = v };
            }

            return found;
        }

        // First t >= 0 at which o + d t is at distance r from p, for a start farther than r; false when never.
        private static bool SweepToPoint(V o, double r, V d, V p, out double t)
        {
            t = 0;
            var m = o - p;
            var b = V.Dot(m, d);
            var c = m.SqrLength - r * r;
            if (b >= 0 || c < 0)
                return false;
            var disc = b * b - c;
            if (disc < 0)
                return false;
            t = -b - Math.Sqrt(disc);
            return t >= 0;
        }

        // The contact of a circle that already overlaps the shape at o: the nearest outline point, and the normal
        // from the surface towards the circle's centre (out of the shape when the centre is inside it).
        private void StartContact(V o, V d, out V point, out V normal)
        {
            var distance = ClosestOnOutline(o, out point, out var segment);
            var inside = ContainsPoint(o);

            if (isCircle)
            {
                var m = o - center;
                var length = m.Length;
                normal = length > 0 ? m * (1 / length) : FallbackNormal(d);
                point = center + normal * radius;
                return;
            }

            if (distance > 1e-9)
            {
                normal = inside ? (point - o) * (1 / distance) : (o - point) * (1 / distance);
                return;
            }

            // The centre lies on the outline: use the segment's perpendicular, away from the inside
            // (for an edge chain, against the direction of travel).
            var e = segB[segment] - segA[segment];
            var edgeLength = e.Length;
            if (edgeLength == 0)
            {
                normal = FallbackNormal(d);
                return;
            }
            normal = new V(-e.y / edgeLength, e.x / edgeLength);
            if (closed)
            {
                var probe = 1e-6 * (1 + Math.Max(Math.Abs(point.x), Math.Abs(point.y)));
                if (ContainsPoint(point + normal * probe))
                    normal = -normal;
            }
            else if (V.Dot(normal, d) > 0)
            {
                normal = -normal;
            }
        }

        private static V FallbackNormal(V d)
        {
            return d.SqrLength > 0 ? -d : new V(0, 1);
        }
    }
}
