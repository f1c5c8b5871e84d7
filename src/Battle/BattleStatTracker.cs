/*
 * Counts battle statistics in a StatTracker: turns played, cores destroyed, conditions the beast
 * gains and pickups collected. Start only hooks FightManager's fight-start event. The stats are
 * registered, and the round, core, condition and pickup events are hooked, only once the fight
 * starts, because the beast and avatar are reached through FightManager at that point. OnDestroy
 * unhooks all of them unless FightManager is already gone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Pickups;

namespace BeastBreaker.Battle
{
    public class BattleStatTracker : MonoBehaviour
    {
        public IEnumerable<StatData> allStats => tracker.allStats;
        
        private readonly StatTracker<BattleStatId> tracker = new StatTracker<BattleStatId>();
        /// <summary>
        /// Cores already counted, so a core reported dead more than once adds to the stat only the
        /// first time.
        /// </summary>
        private HashSet<BeastCore> destroyedCores = new HashSet<BeastCore>();
        private bool wasBeastAlive = true;
        
        
        private void Start()
        {
            FightManager.I.onFightStart += OnFightStart;
        }


        private void OnDestroy()
        {
            if (FightManager.I == null)
            {
                return;
            }

            FightManager.I.onFightStart -= OnFightStart;
            FightManager.I.onRoundEnd -= OnRoundEnd;
            FightManager.I.beast.onCoreDie -= OnBeastCoreDie;
            FightManager.I.beast.onGainCondition -= OnBeastConditionTriggered;
            FightManager.I.avatar.GetComponent<PickupCollector>().onPickupCollected -= OnPickupCollected;
        }


        private void OnFightStart()
        {
            tracker.RegisterStat(BattleStatId.TurnsPlayed,          "Turns played", 0, true, TurnsPlayedPercentageCalculator);
            tracker.RegisterStat(BattleStatId.CoresDestroyed,       "Cores destroyed", 0.04f, true);
            tracker.RegisterStat(BattleStatId.ConditionsTriggered,  "Conditions triggered", 0.03f, true);
            tracker.RegisterStat(BattleStatId.PickupsCollected,     "Pickups collected", 0, false);
            
            FightManager.I.onRoundEnd += OnRoundEnd;
            FightManager.I.beast.onCoreDie += OnBeastCoreDie;
            FightManager.I.beast.onGainCondition += OnBeastConditionTriggered;
            FightManager.I.avatar.GetComponent<PickupCollector>().onPickupCollected += OnPickupCollected;
        }


        private async Task OnBeastCoreDie(BeastCore core)
        {
            // Don't increment the number of cores if the beast is dead
            if (destroyedCores.Add(core) && wasBeastAlive)
            {
                if (core.beast.isAlive == false)
                {
                    wasBeastAlive = false;
                }
                tracker.ModifyStat(BattleStatId.CoresDestroyed);
            }
        }


        private async Task OnBeastConditionTriggered(BeastCondition condition)
        {
            tracker.ModifyStat(BattleStatId.ConditionsTriggered);
        }


        private async Task OnRoundEnd()
        {
            tracker.ModifyStat(BattleStatId.TurnsPlayed);
        }


        private void OnPickupCollected(Pickup pickup)
        {
            tracker.ModifyStat(BattleStatId.PickupsCollected);
        }


        private static float TurnsPlayedPercentageCalculator(StatData statData)
        {
            int targetAmount = 15;
            // Fewer turns give a larger bonus: each turn short of 15 adds ceil((14 - i) / 4).
            // Example: 12 turns gives three terms, ceil(3.5) + ceil(3.25) + ceil(3) = 11, returned
            // as 0.11; 0 turns gives 0.32, and 15 or more gives 0.
            int increasingThreshold = Mathf.Max(targetAmount - statData.amount, 0);
            int bonus = 0;

            for (int i = 0; i < increasingThreshold; i++)
            {
                bonus += Mathf.CeilToInt((targetAmount - (i + 1)) * 0.25f);
            }

            return bonus / 100f;
        }
    }
}
