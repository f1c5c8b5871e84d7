/*
 * Records one move as a start point, the impacts along it in order, and an end point. AddImpact
 * numbers each impact, and numbers the bounces separately. GetTotalDist and GetPoint walk the same
 * straight segments from start through each impact to end. Complete must be called first, or end
 * stays the zero vector.
 */
using BeastBreaker.Records;
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker
{
    public class MovePath
    {
        public Vector2 start { get; private set; }
        public Vector2 startDir { get; private set; }
        public Vector2 end { get; private set; }
        public Vector2 endDir { get; private set; }
        public List<ImpactRecord> impacts { get; private set; }
        public bool isCompleted { get; private set; }
        public int bounceCount { get; private set; }

        public MovePath(Vector2 startPos, Vector2 startDirection)
        {
            this.start = startPos;
            this.startDir = startDirection;
            this.impacts = new List<ImpactRecord>();
            this.bounceCount = 0;
            this.isCompleted = false;
        }

        public void Complete(Vector2 endPos, Vector2 endDirection)
        {
            this.end = endPos;
            this.endDir = endDirection;
            this.isCompleted = true;
        }

        /// <summary>
        /// Gives every impact its position in the list. Only bounces get a bounce number; other
        /// impacts get -1. Bounce, hit, bounce gives bounce numbers 0, -1, 1.
        /// </summary>
        public void AddImpact(ImpactRecord impact)
        {
            impact.index = impacts.Count;
            impacts.Add(impact);

            if (impact.isBounce)
            {
                impact.bounceIndex = bounceCount;
                bounceCount++;
            }
            else
            {
                impact.bounceIndex = -1;
            }
        }

        /// <summary>
        /// From start (0,0) through impact (3,4) to end (3,10) this gives 5 + 6 = 11.
        /// </summary>
        public float GetTotalDist()
        {
            float result = 0f;
            Vector2 currentPos = start;

            foreach (ImpactRecord impact in impacts)
            {
                result += (impact.pos - currentPos).magnitude;
                currentPos = impact.pos;
            }

            result += (end - currentPos).magnitude;

            return result;
        }

        // Get a point along the move path, if the distance is greater than length of move, return final point
        public Vector2 GetPoint(float atDist, out Vector2 dir)
        {
            float currDist = atDist;
            Vector2 currentPos = start;

            foreach (ImpactRecord impact in impacts)
            {
                float dist = (impact.pos - currentPos).magnitude;

                if (currDist <= dist)
                {
                    float t = dist > 0f ? Mathf.Clamp01(currDist / dist) : 1f;
                    dir = (impact.pos - currentPos).normalized;
                    return Vector2.Lerp(currentPos, impact.pos, t);
                }

                currentPos = impact.pos;
                currDist -= dist;
            }

            float finalDist = (end - currentPos).magnitude;
            if (currDist <= finalDist)
            {
                float t = finalDist > 0f ? Mathf.Clamp01(currDist / finalDist) : 1f;
                dir = (end - currentPos).normalized;
                return Vector2.Lerp(currentPos, end, t);
            }

            dir = endDir;
            return end;
        }
    }
}
