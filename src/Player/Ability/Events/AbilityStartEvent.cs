/*
 * Event source that, while its listeners are active, reacts to the player avatar's ability-start
 * signal. It then runs each registered IAbilityStart effect whose conditions pass, awaiting each
 * in turn.
 */
using BeastBreaker.Player.Ability;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
	public class AbilityStartEvent : PlayerAbilityEvent<IAbilityStart>
	{
        public override void StartListeners()
        {
            base.StartListeners();
            // Must be balanced by StopListeners, or the handler stays attached to the avatar.
            this.ability.targetAvatar.onAbilityStart += this.OnAbilityStart;   
        }
        public override void StopListeners()
        {
            base.StopListeners();
            this.ability.targetAvatar.onAbilityStart -= this.OnAbilityStart;
        }

        private async Task OnAbilityStart(PlayerAbility ability)
        {
            CheckConditionData conditionData = new CheckConditionData(ability, null, null);
            foreach (IAbilityStart effect in this.effects)
            {
                // Effects are expected to be PlayerAbilityEffect instances; otherwise the cast
                // gives null and the condition check throws.
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnAbilityStart();
                }
            }
        }
	}
}
