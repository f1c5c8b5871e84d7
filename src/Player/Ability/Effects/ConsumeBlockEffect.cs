/*
 * Strips block from the player's own entity at ability start and on each projectile impact. It
 * removes either a fixed amount or all of it.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Battle;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ConsumeBlockEffect : PlayerAbilityEffect, IProjectileImpact, IAbilityStart
    {
        [HideIfBool("consumeAll")] public int amount = 1;
        public bool consumeAll;

        private async Task Damage(Entity target, IDamageDealer source)
        {
            if (this.consumeAll)
            {
                // consumeAll clears all block, whatever value amount holds.
                target.block.LoseAll();
            }
            else
            {
                // The fixed amount is removed once per trigger, so an ability that starts and then
                // impacts once loses it twice.
                target.block.Lose(this.amount);
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await this.Damage(this.ability.targetAvatar.entity, projectile.entity);
        }

        public async Task OnAbilityStart()
        {
            await this.Damage(this.ability.targetAvatar.entity, this.ability.targetAvatar.entity);
        }
    }
}
