/*
 * Tiles the soft outline with regular hexagons by flood-filling from the generator origin. Each
 * queued centre adds a hexagon rotated by the generator angle and queues its six edge neighbours
 * that fall inside the soft outline and have not been seen. HashVector sets track queued and
 * finished centres, and a 500-step cap ends the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vo;

// ReSharper disable IteratorNeverReturns

namespace BeastBreaker.Beasts.ScalePattern
{
    public class ScalePattern_Hex : ScalePattern
    {
        List<HashVector> debugPoints = new List<HashVector>();
        
        private bool IsContained(Vector2 position, List<Vector2> outline)
        {
            return VoHelp2D.IsPointInPolygon(position, outline);
        }

        /// <summary>
        /// Vertices lie at the circumradius, 60° apart, starting at the given angle.
        /// </summary>
        public List<Vector2> GenerateHexagon(Vector2 origin, float angle, float radius)
        {
            List<Vector2> outline = new List<Vector2>();
            for (int i = 0; i < 6; i++)
            {
                outline.Add(origin + VoHelp2D.GetVector(angle, radius));
                angle += 60;
            }

            return outline;
        }

        public override List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator)
        {
            Vector2 localOrigin = generator.origin;
            List<Vector2> rawSoftBoundary = new List<Vector2>(generator.softOutline.points);
            
            float radius = generator.hexRadius;
            
            HashSet<HashVector> unhandled = new HashSet<HashVector>();
            HashSet<HashVector> handled = new HashSet<HashVector>();

            debugPoints.Clear();
            // The origin is queued unchecked, so one hexagon is always made there.
            unhandled.Add(new HashVector(localOrigin, 1));

            // √(3r²) = r√3 is the distance between centres of edge-sharing regular hexagons with
            // circumradius r, e.g. radius 50 gives about 86.6.
            float circleSize = Mathf.Sqrt(radius*radius + radius*radius + radius*radius);
            int max = 0;
            var results = new List<List<Vector2>>();
            while (unhandled.Count > 0 && max < 500)
            {
                var point = unhandled.First();
                results.Add(GenerateHexagon(point.vector, generator.angle, radius));
                
                // Offsetting by 30° from the vertex angle points toward edge midpoints, where the
                // neighbouring hexagons lie.
                float angle = generator.angle + 30;
                for (int i = 0; i < 6; i++)
                {
                    var next = new HashVector(point.vector + VoHelp2D.GetVector(angle, circleSize), 1);
                    angle += 60;

                    if (IsContained(next.vector, rawSoftBoundary))
                    {
                        debugPoints.Add(next);
                        // Prevents a centre reached from several hexagons from being queued twice.
                        if (!handled.Contains(next) && !unhandled.Contains(next))
                            unhandled.Add(next);
                    }
                }
                
                handled.Add(point);
                unhandled.Remove(point);
                
                max++;
            }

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
                radius += 0.01f;
            }
        }
    }
}
