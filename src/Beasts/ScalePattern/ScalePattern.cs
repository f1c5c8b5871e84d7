/*
 * Base class for tiling strategies: each subclass turns the generator's settings into raw polygon
 * outlines and may draw debug gizmos.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Beasts.ScalePattern
{
    public abstract class ScalePattern
    {
        public abstract List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator);

        public virtual void OnDrawGizmos(Transform transform)
        {
            
        }
    }
}
