using System;
using BeastBreaker.Shared.StatTracking;

namespace BeastBreaker.Data
{
    /// <summary>
    /// What an encounter hands the battle scene: the beast and its stats, the essence, the consumables,
    /// whether the player started the fight, and the stats tracked so far.
    /// </summary>
    [Serializable]
    public class TrackingData
    {
        public BeastIdentity beastIdentity;
        public BeastStats beastStats;
        public EssenceType essenceType;
        /// <summary>1 for the weak essence, more for the strong one.</summary>
        public int essenceStrength = 1;
        public ConsumableData[] consumables = new ConsumableData[0];
        public bool didPlayerStartFight;
        public StatData[] stats = new StatData[0];
    }
}
