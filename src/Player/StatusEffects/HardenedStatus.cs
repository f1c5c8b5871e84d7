/*
 * Each time the avatar's entity takes damage, grants block equal to the damage applied and uses up
 * one stack, removing itself from the avatar once the stacks run out.
 */
using System.Threading.Tasks;
using BeastBreaker.Records;

namespace BeastBreaker.Player.StatusEffects
{
    public class HardenedStatus : StatusEffect
    {
        protected override void StartListeners()
        {
            avatar.entity.onDamaged += OnDamaged;
        }

        protected override void StopListeners()
        {
            avatar.entity.onDamaged -= OnDamaged;
        }

        private async Task OnDamaged(DamageRecord record)
        {
            avatar.entity.block.Gain(record.damageApplied);
            
            value.Lose(1);

            if (value.isEmpty)
            {
                avatar.RemoveStatusEffect(this);
            }
        }
    }
}
