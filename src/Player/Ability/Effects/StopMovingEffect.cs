/*
 * Calls Stop on the projectile whenever it impacts, deals damage, or spawns or overlaps an area of
 * effect, so the first of these events halts it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;

namespace BeastBreaker.Player.Ability.Effects
{
    public class StopMovingEffect : PlayerAbilityEffect, IDealtDamage, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        /// <summary>
        /// The handlers don't await this task; its body runs synchronously, so the stop happens
        /// before each handler returns.
        /// </summary>
        private async Task Stop(Projectile projectile) {
            projectile.Stop();
        }
        
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Stop(projectile);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Stop(projectile);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Stop(projectile);
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Stop(projectile);
        }
    }
}
