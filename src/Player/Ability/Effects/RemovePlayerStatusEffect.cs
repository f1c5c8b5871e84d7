/*
 * Removes a status effect from the ability's target avatar on six hooks: ability start and end,
 * projectile impact, damage dealt, and area-of-effect spawn and overlap. Every handler runs the
 * same removal, so it happens as soon as any of those events reaches this effect.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class RemovePlayerStatusEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeOverlap, IProjectileAoeSpawn, IAbilityStart, IAbilityEnd
    {
        /// <summary>
        /// Only the prefab's runtime type is passed on, so removal goes by class rather than by
        /// this instance.
        /// </summary>
        public StatusEffect statusEffectPrefab;

        private async Task Remove()
        {
            ability.targetAvatar.RemoveStatusEffectOfType(statusEffectPrefab.GetType());
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Remove();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await Remove();
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await Remove();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await Remove();
        }

        public async Task OnAbilityStart()
        {
            await Remove();
        }

        public async Task OnAbilityEnd()
        {
            await Remove();
        }
    }
}
