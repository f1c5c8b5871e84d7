/*
 * On impact, restores the pre-impact direction and, if the point 500 units ahead along it lies
 * outside the arena, mirrors the projectile's position across zero on each crossed axis.
 */
using System.Threading.Tasks;
using BeastBreaker.Arenas;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class WrapArenaEffect : PlayerAbilityEffect, IProjectileImpact
    {
        private const float LOOKAHEAD_DIST = 500f;
        
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            projectile.moveDir = impact.preImpactDir;
            
            var arena = FightManager.I.arena;

            Vector2 arenaPos = projectile.transform.position;
            var lookAheadPos = arenaPos + projectile.moveDir * LOOKAHEAD_DIST;

            // Example: at (480, 0) moving (1, 0) with arena.right at 600, the look-ahead x of 980
            // exceeds it, so x becomes -480.
            if (lookAheadPos.x > arena.right || lookAheadPos.x < arena.left)
                arenaPos.x *= -1;

            if (lookAheadPos.y > arena.top || lookAheadPos.y < arena.bottom)
                arenaPos.y *= -1;

            projectile.transform.position = arenaPos;
        }
    }
}
