/*
 * On impact, attaches the projectile to the first living entity it hit: moves it to the impact
 * point, parents it to that entity's transform and registers it with a DetachOnParentDie
 * component.
 */
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Pickups;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class StickToPartEffect : PlayerAbilityEffect, IProjectileImpact
    {
        private void Attach(Projectile projectile, ImpactRecord impact) {
            // With no living hit entity, nothing is changed.
            var hitTile = impact.hitEntities.FirstOrDefault(e => e.isAlive);
            
            if (hitTile != null)
            {
                projectile.transform.position = impact.pos;
                projectile.transform.SetParent(hitTile.transform);

                // Reuses an existing DetachOnParentDie, so repeated impacts don't add a second
                // component.
                if (projectile.TryGetComponent(out DetachOnParentDie detachComp)) {
                    detachComp.OnAttachToObject(hitTile);
                }
                else {
                    projectile.gameObject.AddComponent<DetachOnParentDie>().OnAttachToObject(hitTile);
                }
            }
        }
        
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Attach(projectile, impact);
        }
    }
}
