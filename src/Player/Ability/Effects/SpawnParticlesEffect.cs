/*
 * Instantiates the particles prefab on ability start, damage dealt, projectile impact, and
 * area-of-effect spawn and overlap. Impact-based events place it at the impact point rotated by
 * the impact's normal angle; the others use the projectile's or avatar's position with angle 0.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityAsync;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class SpawnParticlesEffect : PlayerAbilityEffect, IDealtDamage, IProjectileImpact, IProjectileAoeSpawn, IProjectileAoeOverlap, IAbilityStart
    {
        public GameObject particles;

        /// <summary>
        /// The angle goes through VoHelp2D.GetQuaternion to build the rotation; no reference to the
        /// spawned object is kept here.
        /// </summary>
        private void Spawn(Vector3 position, float normalAngle) {
            Object.Instantiate(particles, position, VoHelp2D.GetQuaternion(normalAngle));
        }
        
        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Spawn(impact.pos, impact.normalAngle);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Spawn(impact.pos, impact.normalAngle);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Spawn(projectile.transform.position, 0);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Spawn(projectile.transform.position, 0);
        }

        public async Task OnAbilityStart()
        {
            Spawn(ability.targetAvatar.transform.position, 0);
        }
    }
}
