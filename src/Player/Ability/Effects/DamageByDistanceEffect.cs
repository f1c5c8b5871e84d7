using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class DamageByDistanceEffect : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        public int stepsPerDamage = 3;

        /// <summary>
        /// stepsPerDamage must not be zero.
        /// </summary>
        int CalcDamage(Projectile projectile)
        {
            // Each full stepsPerDamage steps adds one damage, e.g. 7 steps at 3 per damage gives
            // 2; fewer than 3 steps gives 0.
            return Mathf.FloorToInt(projectile.stepsMoved / stepsPerDamage);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await DealDamage(CalcDamage(projectile), projectile, impact, impact.hitEntities);
        }

        /// <summary>
        /// Area hits pass no impact record.
        /// </summary>
        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await DealDamage(CalcDamage(projectile), projectile, null, hitEntities);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await DealDamage(CalcDamage(projectile), projectile, null, aoe.entities);
        }

        public override Variable GetVariable(string variableName)
        {
            if (variableName == "stepsPerDamage")
            {
                return new(stepsPerDamage, stepsPerDamage);
            }
            else
            {
                return base.GetVariable(variableName);
            }
        }
    }
}
