/*
 * While active, zeroes the damage of each attack on the avatar and shows a cyan PARRIED stamp at
 * its position. One stack is used at the start of each player turn, and the effect removes itself
 * at zero stacks.
 */
using System.Threading.Tasks;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public class ParryStatus : StatusEffect
    {
        protected override void StartListeners()
        {
            avatar.entity.onAttacked += OnAttacked;
            FightManager.I.onPlayerTurnStart += OnPlayerTurnStart;
        }

        protected override void StopListeners()
        {
            avatar.entity.onAttacked -= OnAttacked;
            
            // The fight manager singleton can already be null when the effect stops, so
            // unsubscribing is skipped then.
            if (FightManager.I != null)
            {
                FightManager.I.onPlayerTurnStart -= OnPlayerTurnStart;
            }
        }

        private async Task OnAttacked(AttackRecord record)
        {
            record.damage.SetAmount(0);
            SingletonManager<VoStampManager>.I.Stamp("PARRIED", Color.cyan, avatar.transform.position,
                VisualSettings.I.genericStamp, null, null);
        }

        private async Task OnPlayerTurnStart()
        {
            value.Lose(1);

            if (value.isEmpty)
            {
                avatar.RemoveStatusEffect(this);
            }
        }
    }
}
