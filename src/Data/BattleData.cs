using System;
using BeastBreaker.Shared.StatTracking;

namespace BeastBreaker.Data
{
    /// <summary>
    /// What a won fight hands the next scene: the battle's stats.
    /// </summary>
    [Serializable]
    public class BattleData
    {
        public StatData[] stats = new StatData[0];
    }
}
