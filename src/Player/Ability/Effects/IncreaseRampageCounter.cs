using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
    /// <summary>
    /// Every event this effect implements adds the amount to the fight's flee resource. The count
    /// therefore grows once for each of these events that fires.
    /// </summary>
    public class IncreaseRampageCounter : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeOverlap, IProjectileAoeSpawn, IAbilityStart
    {
        public int amount = 1;

        async Task Increase()
        {
            FightManager.I.flee.Gain(amount);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Increase();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await Increase();
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await Increase();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await Increase();
        }

        public async Task OnAbilityStart()
        {
            await Increase();
        }
    }
}
