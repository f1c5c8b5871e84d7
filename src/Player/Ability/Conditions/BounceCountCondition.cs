/*
 * Compares the projectile's move-path bounce count with threshold through the base Compare helper;
 * with no projectile this condition passes, so it never blocks events that lack one.
 */
using BeastBreaker.Player.Ability.Events;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class BounceCountCondition : PlayerAbilityEffectCondition
    {
        public CompareOp comparison;
        public int threshold;
        
        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null)
                return true;
            
            return Compare(comparison, conditionData.projectile.movePath.bounceCount, threshold);
        }
    }
}
