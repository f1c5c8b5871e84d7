/*
 * Event source tied to this ability's own dealt-damage signal, not the avatar's. It runs every
 * IDealtDamage effect whose conditions pass, with the projectile and impact record available both
 * to conditions and to the effect.
 */
using BeastBreaker.Battle;
using BeastBreaker.Records;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Events
{
    public class DealtDamageEvent : PlayerAbilityEvent<IDealtDamage>
    {
        public override void StartListeners()
        {
            base.StartListeners();
            // Subscribing to the ability means damage dealt by the avatar's other abilities never
            // reaches these effects.
            this.ability.onDealtDamage += this.OnDealtDamage;
        }
        public override void StopListeners()
        {
            base.StopListeners();
            this.ability.onDealtDamage -= this.OnDealtDamage;
        }

        private async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            CheckConditionData conditionData = new CheckConditionData(this.ability, projectile, impact);
            foreach (IDealtDamage effect in this.effects)
            {
                // Effects run in list order, each awaited before the next is checked.
                if ((effect as PlayerAbilityEffect).CheckConditions(conditionData))
                {
                    await effect.OnDealtDamage(projectile, impact);
                }
            }
        }
    }
}
