/*
 * Passes when any entity hit by the impact is a beast core, so an impact with no hit entities
 * fails; a missing projectile or impact passes.
 */
using System.Linq;
using BeastBreaker.Player.Ability.Events;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class ImpactCoreCondition : PlayerAbilityEffectCondition
    {
        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null || conditionData.impact == null)
                return true;
            
            return conditionData.impact.hitEntities.Any(x => x.isBeastCore);
        }
    }
}
