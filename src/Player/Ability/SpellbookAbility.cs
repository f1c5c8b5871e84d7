/*
 * Spellbook ability whose weapon resource count is the avatar's charge, converted to int.
 */
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public class SpellbookAbility : PlayerAbility
    {
        protected override int GetWeaponResourceCount()
        {
            return (int)this.targetAvatar.charge;
        }
    }
}
