/*
 * On projectile impact, spawns more projectiles from projectileData at the impacting projectile's
 * position, aims each against the pre-impact direction and queues its shot on the target avatar.
 */
using System.Threading.Tasks;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class SpawnProjectile : PlayerAbilityEffect, IProjectileImpact
    {
        public PlayerAbilityProjectile projectileData;

        private async Task Spawn(Projectile projectile, Vector2 dir)
        {
            var spawnedCount = ability.SpawnProjectiles(projectileData, projectile.transform.position);

            // Walks the last spawnedCount entries newest first, so new projectiles must be
            // appended to the list; with 4 existing and 2 spawned, i runs 5 then 4.
            for (var i = ability.projectiles.Count - 1; i >= ability.projectiles.Count - spawnedCount; i--)
            {
                var p = ability.projectiles[i];

                p.stepsRemaining = projectileData.baseSteps;
                p.Aim(-dir, ability);
                ability.targetAvatar.AddShootTask(p.Shoot(ability.targetAvatar.entity));
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Spawn(projectile, impact.preImpactDir);
        }
    }
}
