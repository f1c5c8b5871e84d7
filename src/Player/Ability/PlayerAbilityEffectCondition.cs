/*
 * Serves as the base for a condition component that an effect on the same GameObject consults
 * before acting. Subclasses implement CheckCondition and can use Compare for numeric tests.
 */
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public abstract class PlayerAbilityEffectCondition : MonoBehaviour
    {
        public enum CompareOp
        {
            Less,
            LessOrEqual,
            Greater,
            GreaterOrEqual,
            Equal,
        }

        public abstract bool CheckCondition(CheckConditionData conditionData);

        /// <summary>
        /// Tests valueA against valueB, for example Less with 2 and 3 gives true. An operator value
        /// not listed here counts as met.
        /// </summary>
        protected bool Compare(CompareOp op, int valueA, int valueB)
        {
            switch (op)
            {
                case CompareOp.Equal:
                    return valueA == valueB;
                case CompareOp.Less:
                    return valueA < valueB;
                case CompareOp.LessOrEqual:
                    return valueA <= valueB;
                case CompareOp.Greater:
                    return valueA > valueB;
                case CompareOp.GreaterOrEqual:
                    return valueA >= valueB;
                default:
                    return true;
            }
        }
    }
}
