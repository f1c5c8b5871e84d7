/*
 * Shakes the world camera with the configured shake definition and magnitude on five projectile
 * events: end of move, impact, damage dealt, and area-of-effect spawn and overlap. The camera is
 * reached through the VoSingleton instance, so every trigger uses the same shaker.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ShakeEffect : PlayerAbilityEffect, IProjectileEndMove, IDealtDamage, IProjectileImpact,
    IProjectileAoeSpawn, IProjectileAoeOverlap

    {
        public ShakeDefinition shake;
        /// <summary>
        /// Passed alongside shake on every call; the same value is used for all five events.
        /// </summary>
        public float magnitude = 1f;

        private void Shake() {
            VoSingleton<WorldCamera>.I.shaker.Shake(shake, magnitude);
        }
        
        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Shake();
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Shake();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Shake();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, System.Collections.Generic.List<Entity> hitEntities)
        {
            Shake();
        }

        public async Task OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            Shake();
        }
    }
}
