/*
 * One collision rule that adds or removes its listed layers. The rule wins a layer only when its
 * priority is higher than every earlier rule for that layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker
{
    [Serializable]
    public class CollisionModifier
    {
        public enum Type
        {
            Add,
            Remove
        }

        public Type type = Type.Add;
        public int priority;
        public List<GameLayer> layers;
    }
}
