/*
 * Passes when at least one hit entity is a beast scale, so an empty hit list fails; without a
 * projectile or impact record it passes.
 */
using System.Linq;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class ImpactScaleCondition : PlayerAbilityEffectCondition
    {
        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null || conditionData.impact == null)
                return true;
            
            return conditionData.impact.hitEntities.Any(x => x.isBeastScale);
        }
    }
}
