/*
 * Makes every weapon ability free while active by setting each ability's charge cost to zero, and
 * restores each cost to its start amount when stopped.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;

namespace BeastBreaker.Player.StatusEffects
{
    public class ConcentrationStatus : StatusEffect
    {
        protected override void StartListeners()
        {
            foreach (var ability in avatar.weapon.playerAbilities)
            {
                ability.chargeCost.SetAmount(0);
            }
            
            avatar.onAbilityStart += OnAbilityStart;
        }

        protected override void StopListeners()
        {
            foreach (var ability in avatar.weapon.playerAbilities)
            {
                ability.chargeCost.SetAmount(ability.chargeCost.startAmount);
            }

            avatar.onAbilityStart -= OnAbilityStart;
        }

        private async Task OnAbilityStart(PlayerAbility ability)
        {
            // The base cost is checked because the live cost reads zero while this runs. Only
            // abilities that normally cost charge use up a stack, and the effect removes itself at
            // zero stacks.
            if (ability.baseChargeCost > 0)
            {
                value.Lose(1);

                if (value.isEmpty)
                {
                    avatar.RemoveStatusEffect(this);
                }
            }
        }
    }
}
