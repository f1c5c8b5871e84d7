/*
 * Passes when the projectile's GameObject has the configured tag, or when there is no projectile.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace BeastBreaker.Player.Ability.Conditions
{
    public class ProjectileTag : PlayerAbilityEffectCondition
    {
        /// <summary>
        /// The new modifier hides the inherited Component.tag; this field holds the tag to match
        /// against the projectile.
        /// </summary>
        [GameObjectTag]
        public new string tag;

        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null)
                return true;
            
            return conditionData.projectile.CompareTag(tag);
        }
    }
}
