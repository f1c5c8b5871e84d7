/*
 * Event source that, while its listeners are active, reacts to the player avatar's ability-end
 * signal. It then runs each registered IAbilityEnd effect whose conditions pass, one after
 * another.
 */
using BeastBreaker.Player.Ability;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
	public class AbilityEndEvent : PlayerAbilityEvent<IAbilityEnd>
	{
        public override void StartListeners()
        {
            base.StartListeners();
            // Paired with the removal in StopListeners; starting twice without stopping would
            // attach the handler twice.
            this.ability.targetAvatar.onAbilityEnd += this.OnAbilityEnd;   
        }
        public override void StopListeners()
        {
            base.StopListeners();
            this.ability.targetAvatar.onAbilityEnd -= this.OnAbilityEnd;
        }

        private async Task OnAbilityEnd(PlayerAbility ability)
        {
            // There is no projectile or impact here, so conditions only see the ability the avatar
            // reports, which need not be this.ability.
            CheckConditionData conditionData = new CheckConditionData(ability, null, null);
            foreach (IAbilityEnd effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnAbilityEnd();
                }
            }
        }
	}
}
