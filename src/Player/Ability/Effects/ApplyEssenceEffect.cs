/*
 * Applies the player avatar's essence, when it has one, to every entity a projectile event
 * reaches: impact hits, damage hits, AOE overlaps and spawned AOE areas. Each of the four hooks
 * picks the entity list out of its arguments and hands it to Apply together with the projectile.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Battle;
using UnityEngine;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ApplyEssenceEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        private async Task Apply(Projectile projectile, List<Entity> entities)
        {
            // With no essence equipped, all four hooks return without doing anything.
            if (this.ability.targetAvatar.essence == null) return;

            // Entities are handled in list order, and each application is awaited before the next
            // starts; an empty list applies nothing.
            foreach (Entity entity in entities)
            {
                await this.ability.targetAvatar.essence.Apply(projectile, entity);
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await this.Apply(projectile, impact.hitEntities);
        }
        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await this.Apply(projectile, hitEntities);
        }
        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await this.Apply(projectile, impact.hitEntities);
        }
        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await this.Apply(projectile, aoe.entities);
        }
    }
}
