/*
 * Grants an extra action after the avatar has been attacked. An attack sets a flag and shows a
 * stamp. At the next player turn start, the avatar's actions are set to one above their maximum.
 * Every turn start also spends one point of value, so a value of 2 lasts two turn starts.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public class RiposteStatus : StatusEffect
    {
        private bool wasAttacked;
        protected override void StartListeners()
        {
            avatar.entity.onAttacked += OnAttacked;
            FightManager.I.onPlayerTurnStart += OnPlayerTurnStart;
        }

        protected override void StopListeners()
        {
            avatar.entity.onAttacked -= OnAttacked;
            if (FightManager.I != null)
            {
                FightManager.I.onPlayerTurnStart -= OnPlayerTurnStart;
            }
        }

        async Task OnAttacked(AttackRecord record)
        {
            wasAttacked = true;
            SingletonManager<VoStampManager>.I.Stamp("RIPOSTE", Color.cyan, 
                avatar.transform.position, VisualSettings.I.genericStamp);
        }

        async Task OnPlayerTurnStart()
        {
            if (wasAttacked)
            {
                // Sets the amount to max + 1 rather than adding, so several attacks in one enemy
                // phase still grant a single extra action.
                avatar.actions.SetAmount(avatar.actions.max + 1);
                wasAttacked = false;
            }

            value.Lose(1);
            if (value.isEmpty)
            {
                avatar.RemoveStatusEffect(this);
            }
        }
    }
}
