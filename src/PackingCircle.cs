/*
 * Pushes positions out of overlap with other circles. GetPushedCircleCenter moves one circle's
 * center until it just touches this circle. GetValidPosition repeats that against a list of
 * circles, taking the largest push each pass.
 */
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker
{
    public class PackingCircle : MonoBehaviour
    {
        public const int PackingLayer = 15;

        public Vector2 center { get { return transform.position; } }
        /// <summary>
        /// World units, the same space as transform.position.
        /// </summary>
        public float radius = 1000;
        
        /// <summary>
        /// Returns otherCenter unchanged when the circles only touch or are apart. Otherwise it
        /// puts otherCenter at exactly the sum of the radii from this center, along the line
        /// between them. With radius 2 at (0,0), a circle of radius 1 at (1,0) moves to (3,0).
        /// </summary>
        public Vector2 GetPushedCircleCenter(Vector2 otherCenter, float otherRadius)
        {
            float totalRadiusSqrd = (radius + otherRadius) * (radius + otherRadius);
            if ((center - otherCenter).sqrMagnitude >= totalRadiusSqrd)
            {
                return otherCenter;
            }

            float angle = VoHelp2D.GetAngle((otherCenter - center));
            return center + VoHelp2D.GetVector(angle, Mathf.Sqrt(totalRadiusSqrd));
        }

        /// <summary>
        /// Starts from this circle's own center and moves it only by the single largest push in
        /// each pass. It stops when a pass moves nothing or after 100 passes. A push can put the
        /// circle back into a circle it already cleared, which is why the search repeats.
        /// </summary>
        public Vector3 GetValidPosition(Transform baseTransform, List<PackingCircle> otherCircles)
        {
            Vector2 result = center;
            Vector2 finalDir = Vector2.zero;

            int safety = 0;
            bool wasMoved;

            do 
            {
                wasMoved = false;
                float maxDistSqrd = 0f;
                Vector2 maxMovedPos = Vector2.zero;
                Vector2 maxOtherCenter = Vector2.zero;

                foreach (PackingCircle other in otherCircles)
                {
                    Vector2 testPos = other.GetPushedCircleCenter(result, radius);

                    float sqrDist = (testPos - result).sqrMagnitude;

                    // Pushes of 0.1 units or less (0.01 squared) are ignored, so tiny leftovers do
                    // not keep the loop going.
                    if (sqrDist > maxDistSqrd && sqrDist > .01f)
                    {
                        Vector2 currentDir = (testPos - result).normalized;

                        maxDistSqrd = sqrDist;
                        maxMovedPos = testPos;
                        maxOtherCenter = other.center;
                        wasMoved = true;

                        if (finalDir == Vector2.zero)
                        {
                            finalDir = currentDir;
                        }

                        Debug.Log($"Moved by {other.center} / {sqrDist}", other);
                    }
                }

                if (wasMoved)
                {
                    Debug.Log(maxOtherCenter);
                    Debug.DrawLine(result, maxOtherCenter, Color.black, 10f);
                    Debug.DrawLine(result, maxMovedPos, Color.red, 10f);
                    result = maxMovedPos;
                }

                safety++;
            } while (wasMoved && safety < 100);

            // Still moving after 100 passes; the returned position may still overlap.
            if (wasMoved)
            {
                Debug.LogWarning("PackingCircle safety triggered!", this);
            }

            return result;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
