using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
	/// <summary>
	/// Damage depends on each target's own health rather than on a fixed amount.
	/// </summary>
	public class DamageByHealthPercentEffect : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        public float percent = 0.5f;

        async Task Damage(Projectile projectile, ImpactRecord impact, IEnumerable<Entity> hits)
        {
            foreach (var entity in hits)
            {
                // Uses this entity's health at that moment, rounded down, e.g. 7 at 0.5 gives 3;
                // health 1 gives 0.
                int damage = Mathf.FloorToInt(entity.health.amount * percent);

                // Targets are hit one after another, each awaited.
                await DealDamage(damage, projectile, impact, entity);
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Damage(projectile, impact, impact.hitEntities);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await Damage(projectile, null, hitEntities);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await Damage(projectile, null, aoe.entities);
        }

        public override Variable GetVariable(string variableName)
        {
            if (variableName == "percent")
            {
                // Shown as a whole percent, e.g. 0.5 gives 50 and 0.333 gives 33.
                return new(Mathf.FloorToInt(percent * 100f));
            }
            else
            {
                return base.GetVariable(variableName);
            }
        }
    }
}
