/*
 * Covers the soft outline with a rotated grid of rectangular cells by flood-filling from the
 * generator origin. Each queued corner forms a cell box along forwards (width) and right (height),
 * rotated by the generator angle. A cell is kept when any of its four corners lies inside the soft
 * outline, and only kept cells queue their four edge neighbours. Handled and unhandled HashVector
 * sets prevent revisits, and a 500-step cap ends the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vo;

// ReSharper disable IteratorNeverReturns

namespace BeastBreaker.Beasts.ScalePattern
{
    public class ScalePattern_Grid : ScalePattern
    {
        /// <summary>
        /// Used both as the length of the direction vectors and as the HashVector scale.
        /// </summary>
        private const float kHashScale = 1;
        
        /// <summary>
        /// Stays null until the first run; OnDrawGizmos returns early in that case.
        /// </summary>
        List<HashVector> debugPoints;

        private bool IsContained(Vector2 position, List<Vector2> outline)
        {
            return VoHelp2D.IsPointInPolygon(position, outline);
        }

        public override List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator)
        {
            Vector2 localOrigin = generator.origin;
            List<Vector2> rawSoftBoundary = new List<Vector2>(generator.softOutline.points);
            
            float width = generator.gridCellWidth;
            float height = generator.gridCellHeight;
            Vector2 forwards = VoHelp2D.GetVector(generator.angle, kHashScale);
            Vector2 right = 
                VoHelp2D.GetVector(generator.angle+90, kHashScale);

            // Unlike the hex and circle patterns, an origin outside the soft outline gives an
            // empty result with an error.
            if (!IsContained(localOrigin, rawSoftBoundary))
            {
                Debug.LogError($"Origin ({localOrigin}) is not contained in outline");
                return new List<List<Vector2>>();
            }

            Vector2 startOrigin = localOrigin;
            if (!generator.gridAlignToCorner)
            {
                // Moves the start corner back half a cell on each axis, so the origin becomes the
                // centre of the first cell: with 100 by 100 cells the start is origin −
                // 50·forwards − 50·right.
                startOrigin -= (forwards * width * 0.5f) +
                               (right * height * 0.5f);
            }
            
            HashSet<HashVector> handled = new HashSet<HashVector>();
            HashSet<HashVector> unhandled = new HashSet<HashVector>();
            unhandled.Add(new HashVector(startOrigin, kHashScale));

            var results = new List<List<Vector2>>();
            debugPoints = new List<HashVector>();
            int max = 0;
            while (unhandled.Count > 0 && max < 500)
            {
                var point = unhandled.First();
                // Corners in winding order: start, along forwards, the far corner, along right.
                Vector2[] pointBox = new[]
                {
                    point.vector,
                    point.vector + forwards * width,
                    point.vector + (right * height) + (forwards * width),
                    point.vector + (right * height)
                };

                int containCount = 0;
                foreach (var sub in pointBox)
                {
                    if(IsContained(sub, rawSoftBoundary))
                    {
                        containCount++;
                    }
                }
                
                // Only corners are tested, so a cell is kept if it partly overlaps the boundary,
                // and one whose corners all lie outside is dropped even where it overlaps an edge;
                // the hard outline clip trims kept cells later.
                if (containCount > 0)
                {
                    results.Add(new List<Vector2>(pointBox));

                    // Corners of the four edge-adjacent cells: one cell along right, forwards,
                    // minus right and minus forwards.
                    var positions = new[]
                    {
                        pointBox[0] + (right * height),
                        pointBox[0] + (forwards * width),
                        pointBox[0] + (right * -height),
                        pointBox[0] + (forwards * -width)
                    };

                    foreach (var pos in positions)
                    {
                        var vec = new HashVector(pos, kHashScale);
                        if (!handled.Contains(vec) && !unhandled.Contains(vec))
                        {
                            // Records only newly queued corners, unlike the other patterns, which
                            // record every contained neighbour.
                            debugPoints.Add(vec);
                            unhandled.Add(vec);
                        }
                    }
                }

                handled.Add(point);
                unhandled.Remove(point);
                max++;
            }

            // Hitting the cap stops the fill with only part of the outline covered.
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
