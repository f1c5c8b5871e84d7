/*
 * Bow ability whose cost and weapon resource count both come from the player avatar's ammo. The
 * cost is either a fixed inspector value or all ammo currently held.
 */
using BeastBreaker.Battle;
using System;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public class BowAbility : PlayerAbility
    {
        public enum AmmoCostType
        {
            Fixed,
            All
        }

        [Header("Bow")] public AmmoCostType ammoCostType;
        [ShowIfEnum("ammoCostType", "Fixed")] public int baseAmmoCost = 0;

        public int ammoCost => GetAmmoCost();

        // METHODS

        public int GetAmmoCost()
        {
            // Fixed returns baseAmmoCost unchanged. All spends the whole supply but never less
            // than 1, so 0 ammo gives a cost of 1 and 4 ammo gives 4.
            switch (ammoCostType)
            {
                case AmmoCostType.Fixed:
                    return this.baseAmmoCost;
                case AmmoCostType.All:
                    return Math.Max(1, (int)targetAvatar.ammo);
                default:
                    return 0;
            }
        }

        // OVERRIDES

        protected override int GetWeaponResourceCount()
        {
            // The avatar's ammo, converted to int, is the count this ability reports.
            return (int)this.targetAvatar.ammo;
        }
    }
}
