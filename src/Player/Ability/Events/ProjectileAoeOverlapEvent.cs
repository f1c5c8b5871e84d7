/*
 * Per-projectile event source: each projectile added to the ability is subscribed to its
 * AOE-overlap signal, and removed projectiles are unsubscribed. When an overlap fires, a synthetic
 * impact is built so impact-based conditions can judge the overlap, and then passing effects
 * receive the raw entity list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class ProjectileAoeOverlapEvent : PlayerAbilityEvent<IProjectileAoeOverlap>
    {
        public override void OnProjectileAdded(Projectile projectile)
        {
            projectile.onAoeOverlap += this.OnProjectileAoeOverlap;
        }
        public override void OnProjectileRemoved(Projectile projectile)
        {
            projectile.onAoeOverlap -= this.OnProjectileAoeOverlap;
        }

        private async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            // Built from the projectile's current position, its move direction and that direction
            // reversed, and sized to the number of overlapped entities.
            ImpactRecord mockImpact = new ImpactRecord(projectile, projectile.transform.position, projectile.moveDir, projectile.moveDir, -projectile.moveDir, hitEntities.Count, false, false);
            foreach (Entity hitEntity in hitEntities)
            {
                // Every overlapped entity is added so conditions that inspect hit entities see the
                // same set the effects get.
                mockImpact.AddEntity(hitEntity);
            }

            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, mockImpact);
            foreach (IProjectileAoeOverlap effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    // Effects receive the original list, not the synthetic record.
                    await effect.OnProjectileAoeOverlap(projectile, hitEntities);
                }
            }
        }
    }
}
