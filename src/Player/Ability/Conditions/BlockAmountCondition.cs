/*
 * Passes when there is no projectile; otherwise compares the target avatar's entity block with
 * threshold, using comparison, through the base Compare helper.
 */
using UnityEngine;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class BlockAmountCondition : PlayerAbilityEffectCondition
    {
        public CompareOp comparison;
        public int threshold;

        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null)
                return true;

            return Compare(comparison, conditionData.ability.targetAvatar.entity.block, threshold);
        }
    }
}
