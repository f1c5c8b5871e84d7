/*
 * Flashes aoePrefab at a projectile's current position on ability start, projectile impact and end
 * of move; the three hooks differ only in the direction used.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class SpawnAoe : PlayerAbilityEffect, IProjectileImpact, IAbilityStart, IProjectileEndMove
    {
        public AreaOfEffect aoePrefab;

        private async Task FlashAoe(Projectile projectile, Vector2 dir)
        {
            await projectile.FlashAoe(aoePrefab, projectile.transform.position, dir);
        }
        
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            // Uses the direction the projectile had before the impact rather than its current one.
            await FlashAoe(projectile, impact.preImpactDir);
        }

        public async Task OnAbilityStart()
        {
            // At ability start there is no event projectile, so the avatar's own projectile and
            // its move direction are used.
            await FlashAoe(ability.targetAvatar.projectile, ability.targetAvatar.projectile.moveDir);
        }

        public async Task OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            await FlashAoe(projectile, projectile.moveDir);
        }
    }
}
