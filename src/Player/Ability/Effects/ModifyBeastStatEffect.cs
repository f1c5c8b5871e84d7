using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using BeastBreaker.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
    /// <summary>
    /// Changes the fight's beast, not the ability's target; a negative amount lowers the stat.
    /// </summary>
    public class ModifyBeastStatEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeSpawn, IProjectileAoeOverlap, IProjectileTakeStep, IAbilityStart, IAbilityEnd
    {
        public BeastStat stat;
        public int amount = 1;

        /// <summary>
        /// Each hooked event, including every projectile step, applies amount again, so 4 steps
        /// with amount 1 add 4 in total.
        /// </summary>
        void Modify()
        {
            var stats = FightManager.I.beast.stats;

            switch (stat)
            {
                case BeastStat.Strength:
                    stats.strength.SetAmount(stats.strength.amount + amount);
                    break;
                case BeastStat.Defense:
                    stats.defense.SetAmount(stats.defense.amount + amount);
                    break;
                case BeastStat.Aggro:
                    stats.aggro.SetAmount(stats.aggro.amount + amount);
                    break;
                // Stats not listed above are left unchanged.
                default:
                    break;
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Modify();
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Modify();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Modify();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Modify();
        }

        public async Task OnProjectileTakeStep(Projectile projectile, int stepCount, MovePath path)
        {
            Modify();
        }

        public async Task OnAbilityStart()
        {
            Modify();
        }

        public async Task OnAbilityEnd()
        {
            Modify();
        }
    }
}
