using System;
using BeastBreaker.Beasts.Conditions;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A trait of a beast for one fight, tied to a condition: strong or weak against it, or a raised or lowered
    /// capacity for its buildup.
    /// </summary>
    [Serializable]
    public class BeastModifier
    {
        public enum Type
        {
            Strength,
            Weakness,
            ConditionCapacityIncrease = Strength,
            ConditionCapacityDecrease = Weakness
        }

        public Type type;
        public BeastConditionType conditionType;
    }
}
