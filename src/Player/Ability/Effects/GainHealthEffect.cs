using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
	public class GainHealthEffect : PlayerAbilityEffect, IProjectileImpact, IAbilityStart
    {
        public int healthGain = 1;

        async Task Heal(Entity target)
        {
            target.health.Gain(healthGain);
        }

        /// <summary>
        /// Heals the ability's own avatar, not the entity the projectile hit. The same rule applies
        /// on ability start.
        /// </summary>
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Heal(ability.targetAvatar.entity);
        }

        public async Task OnAbilityStart()
        {
            await Heal(ability.targetAvatar.entity);
        }
    }
}
