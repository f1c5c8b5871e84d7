/*
 * A stat's value is its fixed base plus the sum of its modifiers, worked out again on every read,
 * so changing a held modifier's value takes effect at once.
 */
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeastBreaker.Player
{
    public class PlayerStatModifier
    {
        public int value;

        public PlayerStatModifier(int initialValue)
        {
            value = initialValue;
        }
    }

    public class PlayerStat
    {
        public int baseValue { get; }

        public int value
        {
            get { return baseValue + modifiers.Sum(modifier => modifier.value); }
        }

        private List<PlayerStatModifier> modifiers;

        public PlayerStat(int baseValue)
        {
            this.baseValue = baseValue;
            modifiers = new List<PlayerStatModifier>();
        }

        public void AddModifier(PlayerStatModifier modifier)
        {
            modifiers.Add(modifier);
        }

        public void RemoveModifier(PlayerStatModifier modifier)
        {
            // Modifiers are matched by reference, so only the exact instance that was added can be
            // removed.
            modifiers.Remove(modifier);
        }
    }
}
