/*
 * Adds bonus damage while abilities are in use. At the start of an ability, it subscribes to that
 * ability's dealt-damage callback. Every hit entity with more than 1 health takes 1 extra damage,
 * and each such point spends one value. When the value runs out, the status removes itself and
 * stops.
 */
using BeastBreaker.Resources;
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Player.Ability;
using BeastBreaker.Records;

namespace BeastBreaker.Player.StatusEffects
{
    public class VigorStatus : StatusEffect
    {
        /// <summary>
        /// The last ability subscribed to, kept so StopListeners can detach from it if this status
        /// is destroyed mid-ability.
        /// </summary>
        PlayerAbility ability;

        protected override void StartListeners()
        {
            avatar.onAbilityStart += OnAvatarAbilityStart;
            avatar.onAbilityEnd += OnAvatarAbilityEnd;
        }

        protected override void StopListeners()
        {
            avatar.onAbilityStart -= OnAvatarAbilityStart;
            avatar.onAbilityEnd -= OnAvatarAbilityEnd;
            if (ability != null)
            {
                ability.onDealtDamage -= OnDealtDamage;
            }
        }

        async Task OnAvatarAbilityStart(PlayerAbility ability)
        {
            this.ability = ability;
            ability.onDealtDamage += OnDealtDamage;
        }

        async Task OnAvatarAbilityEnd(PlayerAbility ability)
        {
            ability.onDealtDamage -= OnDealtDamage;
        }

        async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            foreach (var entity in impact.hitEntities)
            {
                // Entities at 1 health or below are skipped, and no value is spent on them.
                if (entity.health > 1)
                {
                    await entity.Damage(1, projectile.entity, impact);
                    value.Lose(1);
                    if (value.isEmpty)
                    {
                        avatar.RemoveStatusEffect(this);
                        break;
                    }
                }
            }
        }
    }
}
