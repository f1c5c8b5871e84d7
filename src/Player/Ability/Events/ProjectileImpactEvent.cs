/*
 * Per-projectile event source that forwards a projectile's impact, with its impact record and
 * movement path, to each IProjectileImpact effect whose conditions pass, awaiting each.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class ProjectileImpactEvent : PlayerAbilityEvent<IProjectileImpact>
    {
        public override void OnProjectileAdded(Projectile projectile)
        {
            // One subscription per added projectile, undone in OnProjectileRemoved.
            projectile.onImpact += this.OnProjectileImpact;
        }
        public override void OnProjectileRemoved(Projectile projectile)
        {
            projectile.onImpact -= this.OnProjectileImpact;
        }

        private async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            // The real impact record is passed to conditions, unlike the synthetic ones built for
            // AOE events.
            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, impact);
            foreach (IProjectileImpact effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnProjectileImpact(projectile, impact, path);
                }
            }
        }
    }
}
