using System.Collections.Generic;
using BeastBreaker.Beasts;
using BeastBreaker.Resources;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A beast's level, its strength, defense and aggro, and the modifiers it was given for this fight.
    /// </summary>
    public class BeastStats
    {
        public int level;
        public Resource strength;
        public Resource defense;
        public Resource aggro;
        public List<BeastModifier> modifiers = new List<BeastModifier>();

        public BeastStats(int level, int strength, int defense, int aggro)
        {
            this.level = level;
            this.strength = new Resource(strength);
            this.defense = new Resource(defense);
            this.aggro = new Resource(aggro);
        }

        /// <summary>
        /// The base stats at this level of the beast the identity names (its prefab's <see cref="Beast.GenerateBaseStats"/>).
        /// </summary>
        public BeastStats(BeastIdentity identity, int level)
        {
            // The asset table answers at once, so the load has completed when it returns.
            Beast beast = identity.battlePrefab.LoadAssetAsync().Result;
            BeastStats baseStats = beast.GenerateBaseStats(level);

            this.level = baseStats.level;
            strength = baseStats.strength;
            defense = baseStats.defense;
            aggro = baseStats.aggro;
            modifiers.AddRange(baseStats.modifiers);
        }
    }
}
