/*
 * Fills the soft outline with circles in a hexagonal packing through a breadth-style flood fill.
 * Starting from the generator origin, each queued centre adds a circle and queues its six
 * neighbours at distance 2·radius that lie inside the soft outline and have not been seen.
 * HashVector sets track queued and finished centres, and a 500-step cap ends the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vo;

// ReSharper disable IteratorNeverReturns

namespace BeastBreaker.Beasts.ScalePattern
{
    public class ScalePattern_Circles : ScalePattern
    {
        /// <summary>
        /// Contained neighbour positions from the last run, including repeats, drawn by
        /// OnDrawGizmos.
        /// </summary>
        List<HashVector> debugPoints = new List<HashVector>();
        private bool IsContained(Vector2 position, List<Vector2> outline)
        {
            return VoHelp2D.IsPointInPolygon(position, outline);
        }

        /// <summary>
        /// Spaces points evenly around the circle; resolution 30 gives a 12° step and 30 vertices.
        /// </summary>
        public List<Vector2> GenerateCircle(Vector2 origin, float radius, float resolution)
        {
            List<Vector2> outline = new List<Vector2>();

            float angle = 0;
            float angleStep = 360f / resolution;
            for (int i = 0; i < resolution; i++)
            {
                outline.Add(origin + VoHelp2D.GetVector(angle, radius));
                angle += angleStep;
            }

            return outline;
        }
        
        public override List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator)
        {
            Vector2 localOrigin = generator.origin;
            List<Vector2> rawSoftBoundary = new List<Vector2>(generator.softOutline.points);
            
            float radius = generator.circleRadius;
            
            HashSet<HashVector> unhandled = new HashSet<HashVector>();
            HashSet<HashVector> handled = new HashSet<HashVector>();

            debugPoints.Clear();
            // The origin is queued without a containment check, so a circle is always made there.
            unhandled.Add(new HashVector(localOrigin, 1));

            // Neighbours sit two radii apart, so adjacent circles touch, e.g. radius 50 gives
            // centres 100 apart.
            float circleSize = radius * 2;
            int max = 0;
            var results = new List<List<Vector2>>();
            while (unhandled.Count > 0 && max < 500)
            {
                var point = unhandled.First();
                results.Add(GenerateCircle(point.vector, radius, generator.circleResolution));
                
                // Six directions 60° apart, starting 30° past the generator angle, form the
                // hexagonal neighbour ring.
                float angle = generator.angle + 30;
                for (int i = 0; i < 6; i++)
                {
                    var next = new HashVector(point.vector + VoHelp2D.GetVector(angle, circleSize), 1);
                    angle += 60;

                    if (IsContained(next.vector, rawSoftBoundary))
                    {
                        debugPoints.Add(next);
                        // A position is queued only once, whether it is already queued or already
                        // finished.
                        if (!handled.Contains(next) && !unhandled.Contains(next))
                            unhandled.Add(next);
                    }
                }
                
                handled.Add(point);
                unhandled.Remove(point);
                
                max++;
            }

            // Reaching the cap means the fill stopped early; the circles made so far are still
            // returned.
            if (max >= 500)
                Debug.LogError("Infinite loop!");
            
            return results;
        }

        public override void OnDrawGizmos(Transform transform)
        {
            if (debugPoints == null)
                return;
            
            float radius = 8;
            Gizmos.color = Color.yellow;
            foreach (var p in debugPoints)
            {
                Gizmos.DrawWireSphere(transform.TransformPoint(p.vector), radius);
                // Each later sphere is 0.01 larger, so repeated points appear as slightly separate
                // rings.
                radius += 0.01f;
            }
        }
    }
}
