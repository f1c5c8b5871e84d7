using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
	public class HammerComboDamageEffect : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        /// <summary>
        /// The combo cut to an int, read at each event; strength is not added here.
        /// </summary>
        int damage => (int)ability.As<HammerAbility>().combo;

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await DealDamage(damage, projectile, impact, impact.hitEntities);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await DealDamage(damage, projectile, null, hitEntities);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await DealDamage(damage, projectile, null, aoe.entities);
        }
    }
}
