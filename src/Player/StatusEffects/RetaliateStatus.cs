/*
 * Strikes back at attackers: whenever the avatar's entity is attacked, it stamps a notice at the
 * attacker and deals damage equal to this status's value with no impact record. The status removes
 * itself at the start of the next player turn.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public class RetaliateStatus : StatusEffect
    {
        protected override void StartListeners()
        {
            avatar.entity.onAttacked += OnAttacked;
            FightManager.I.onPlayerTurnStart += OnPlayerTurnStart;
        }

        /// <summary>
        /// FightManager.I is checked because StopListeners also runs from OnDestroy, where the
        /// manager may already be gone.
        /// </summary>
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
            SingletonManager<VoStampManager>.I.Stamp("RETALIATED", Color.cyan,
                record.attackingEntity.transform.position, VisualSettings.I.genericStamp);
            await record.attackingEntity.Damage(value, avatar.entity, null);
        }

        async Task OnPlayerTurnStart()
        {
            avatar.RemoveStatusEffect(this);
        }
    }
}
