/*
 * Per-projectile event source for AOE spawns: it subscribes each added projectile and unsubscribes
 * removed ones. A spawn builds a synthetic impact from the area's entities so conditions can be
 * checked, then passes the area itself to each effect whose conditions pass.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class ProjectileAoeSpawnEvent : PlayerAbilityEvent<IProjectileAoeSpawn>
    {
        public override void OnProjectileAdded(Projectile projectile)
        {
            projectile.onAoeSpawn += this.OnProjectileAoeSpawn;
        }
        public override void OnProjectileRemoved(Projectile projectile)
        {
            projectile.onAoeSpawn -= this.OnProjectileAoeSpawn;
        }

        private async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect areaOfEffect)
        {
            // Uses the projectile's position and move direction, with the direction reversed in
            // the fourth slot, and is sized to the area's entity count.
            ImpactRecord mockImpact = new ImpactRecord(projectile, projectile.transform.position, projectile.moveDir, projectile.moveDir, -projectile.moveDir, areaOfEffect.entities.Count, false, false);
            foreach (Entity hitEntity in areaOfEffect.entities)
            {
                mockImpact.AddEntity(hitEntity);
            }

            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, mockImpact);
            foreach (IProjectileAoeSpawn effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    // Effects get the AreaOfEffect object, so they can read its entities directly.
                    await effect.OnProjectileAoeSpawn(projectile, areaOfEffect);
                }
            }
        }
    }
}
