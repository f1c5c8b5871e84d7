/*
 * When an area of effect spawns, hands its TrigonAreaOfEffect component a point list made of the
 * target avatar's position followed by every projectile's position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Player.Weapons;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class SetupTrigonEffect : PlayerAbilityEffect, IProjectileAoeSpawn
    {
        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            // Fewer than two projectiles would give fewer than three points, so it logs an error
            // and leaves the trigon without points.
            if (ability.projectiles.Count < 2)
            {
                Debug.LogError("Unable to setup trigon because there are less than 2 projectiles");
                return;
            }
            
            var trigon = aoe.GetComponent<TrigonAreaOfEffect>();
            var points = new List<Vector3>() { ability.targetAvatar.transform.position };

            foreach (var p in ability.projectiles) {
                points.Add(p.transform.position);
            }
            
            trigon.SetPoints(points);
        }
    }
}
