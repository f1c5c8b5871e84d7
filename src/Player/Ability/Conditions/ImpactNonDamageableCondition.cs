/*
 * Passes only for impacts that both could not do damage and did not hit the arena; when the
 * projectile or impact record is missing it passes instead.
 */
using BeastBreaker.Player.Ability.Events;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class ImpactNonDamageableCondition : PlayerAbilityEffectCondition
    {
        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null || conditionData.impact == null)
                return true;
            
            return !conditionData.impact.canDoDamage && !conditionData.impact.didHitArena;
        }
    }
}
