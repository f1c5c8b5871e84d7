/*
 * Per-projectile event source that forwards each movement step, with its step count and path, to
 * every IProjectileTakeStep effect whose conditions pass.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class ProjectileTakeStepEvent : PlayerAbilityEvent<IProjectileTakeStep>
    {
        public override void OnProjectileAdded(Projectile projectile)
        {
            // Each added projectile is subscribed individually, and OnProjectileRemoved drops it.
            projectile.onTakeStep += this.OnProjectileTakeStep;
        }
        public override void OnProjectileRemoved(Projectile projectile)
        {
            projectile.onTakeStep -= this.OnProjectileTakeStep;
        }

        private async Task OnProjectileTakeStep(Projectile projectile, int stepCount, MovePath path)
        {
            // Conditions get no impact, since a step is not a hit; the step count goes only to the
            // effects.
            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, null);
            foreach (IProjectileTakeStep effect in this.effects)
            {
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnProjectileTakeStep(projectile, stepCount, path);
                }
            }
        }
    }
}
