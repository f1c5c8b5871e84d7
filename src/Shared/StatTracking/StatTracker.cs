/*
 * Keeps each stat twice: in a dictionary for lookup by id and in a list for registration order.
 * Both hold the same StatData objects, and RegisterStat keeps them in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Shared.StatTracking
{
    /// <summary>
    /// Counts stats by id, in the order they were registered.
    /// </summary>
    public class StatTracker<TId>
    {
        private readonly Dictionary<TId, StatData> stats = new Dictionary<TId, StatData>();
        private readonly List<StatData> orderedStats = new List<StatData>();

        public IEnumerable<StatData> allStats => orderedStats;

        /// <summary>
        /// Starts counting a stat from 0 (again, when it was registered before).
        /// </summary>
        public StatData RegisterStat(TId id, string label, float bonusPerUnit, bool isVisible,
            Func<StatData, float> bonusCalculator = null)
        {
            var stat = new StatData(label, bonusPerUnit, isVisible, bonusCalculator);

            if (stats.TryGetValue(id, out var old))
            {
                // Re-registering puts the new object at the old one's position, so the order stays
                // that of the first registration. For example, registering A, B, then A again
                // gives A', B, and the old A object is no longer counted.
                orderedStats[orderedStats.IndexOf(old)] = stat;
            }
            else
            {
                orderedStats.Add(stat);
            }

            stats[id] = stat;
            return stat;
        }

        public void ModifyStat(TId id, int change = 1)
        {
            // Changes to unregistered ids only log a warning; change may also be negative.
            if (!stats.TryGetValue(id, out var stat))
            {
                Debug.LogWarning($"StatTracker: stat '{id}' is not registered");
                return;
            }

            stat.amount += change;
        }
    }
}
