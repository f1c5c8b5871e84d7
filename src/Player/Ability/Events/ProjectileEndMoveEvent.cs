/*
 * Per-projectile event source that forwards a projectile's end-of-move signal, with its movement
 * path, to each IProjectileEndMove effect whose conditions pass. Effects run in order, each
 * awaited.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class ProjectileEndMoveEvent : PlayerAbilityEvent<IProjectileEndMove>
    {
        public override void OnProjectileAdded(Projectile projectile)
        {
            // Matched by the removal in OnProjectileRemoved so a removed projectile no longer
            // triggers these effects.
            projectile.onEndMove += this.OnProjectileEndMove;
        }
        public override void OnProjectileRemoved(Projectile projectile)
        {
            projectile.onEndMove -= this.OnProjectileEndMove;
        }

        private async Task OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            // No impact exists at the end of a move, so conditions receive null for it.
            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, null);
            foreach (IProjectileEndMove effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnProjectileEndMove(projectile, path);
                }
            }
        }
    }
}
