/*
 * Sword-and-shield ability whose weapon resource count is the avatar's actions, converted to int.
 */
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public class SwordShieldAbility : PlayerAbility
    {
        protected override int GetWeaponResourceCount()
        {
            return (int)this.targetAvatar.actions;
        }
    }
}
