/*
 * Protects the avatar against negative status effects: each time one is added, it is removed with
 * probability preventChance. Every prevention spends one point of this status's value, and the
 * status removes itself once the value is empty.
 */
using BeastBreaker.Data;
using Rewired;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public class ProtectionStatus : StatusEffect
    {
        [Range(0, 1)]
        public float preventChance = 0.5f;

        protected override void StartListeners()
        {
            avatar.onStatusEffectAdded += OnStatusEffectAdded;
        }

        protected override void StopListeners()
        {
            avatar.onStatusEffectAdded -= OnStatusEffectAdded;
        }

        async Task OnStatusEffectAdded(StatusEffect statusEffect)
        {
            if (statusEffect.effectType != EffectType.Negative)
                return;

            // Random.value lies between 0 and 1, so with preventChance 0.5 roughly half of
            // negative effects are blocked; at 0 almost none, and at 1 all of them.
            if (Random.value > preventChance)
                return;

            avatar.RemoveStatusEffect(statusEffect);

            value.Lose(1);

            if (value.isEmpty)
            {
                avatar.RemoveStatusEffect(this);
            }
        }
    }
}
