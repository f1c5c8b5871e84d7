using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
	/// <summary>
	/// Every hooked event freezes, so one hit that both impacts and deals damage can freeze twice.
	/// </summary>
	public class FreezeFrameEffect : PlayerAbilityEffect, IDealtDamage, IProjectileImpact, IProjectileAoeSpawn, IProjectileAoeOverlap
    {
        public float duration = 0.1f;

        void Freeze()
        {
            // A zero or negative duration skips World.Freeze.
            if (duration <= 0f)
            {
                return;
            }

            World.Freeze(duration);
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Freeze();

            // The work is synchronous; awaiting a finished task only completes the async method.
            await Task.CompletedTask;
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Freeze();

            await Task.CompletedTask;
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Freeze();

            await Task.CompletedTask;
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Freeze();

            await Task.CompletedTask;
        }
    }
}
