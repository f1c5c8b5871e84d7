using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
    /// <summary>
    /// Speed goes to the projectile, not the avatar, and every hooked event adds speedIncrease
    /// regardless of how many were hit.
    /// </summary>
    public class GainSpeedEffect : PlayerAbilityEffect, IProjectileTakeStep, IProjectileImpact, IDealtDamage, IProjectileAoeSpawn, IProjectileAoeOverlap
    {
        public int speedIncrease = 1;

        void Gain(Projectile projectile)
        {
            projectile.speed.Gain(speedIncrease);
        }

        /// <summary>
        /// Each step raises speed by the same amount, so 4 steps with increase 1 add 4.
        /// </summary>
        public async Task OnProjectileTakeStep(Projectile projectile, int stepCount, MovePath path)
        {
            Gain(projectile);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Gain(projectile);
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Gain(projectile);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Gain(projectile);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Gain(projectile);
        }
    }
}
