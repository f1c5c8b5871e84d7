/*
 * Fills the texts once from a BeastStats, then subscribes to the onChangeAmount events of its
 * strength, defense and aggro resources. Any change to one of them redraws all three stat texts.
 * The subscriptions are dropped when new stats are set or when the view is destroyed.
 */
using BeastBreaker.Data;
using BeastBreaker.Resources;
using TMPro;
using UnityEngine;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Shows the fought beast's name, level, element and stats, and keeps the stats current as they change.
    /// </summary>
    public class BeastStatsView : MonoBehaviour
    {
        [Header("Pointers")]
        public TMP_Text nameText;
        public TMP_Text levelText;
        public TMP_Text elementText;
        public TMP_Text strengthText;
        public TMP_Text defenseText;
        public TMP_Text aggroText;

        private BeastStats stats;

        public void SetBeastStats(string beastName, BeastStats stats, BeastElement element)
        {
            // Unsubscribes from the previous stats first, so the old beast's changes no longer
            // redraw this view.
            ClearStats();
            this.stats = stats;

            nameText.text = beastName;
            levelText.text = $"Lv {stats.level}";
            // A null element shows an empty text.
            elementText.text = element != null ? element.name : "";

            stats.strength.onChangeAmount += OnStatChanged;
            stats.defense.onChangeAmount += OnStatChanged;
            stats.aggro.onChangeAmount += OnStatChanged;
            UpdateStats();
        }

        void OnDestroy()
        {
            ClearStats();
        }

        private void ClearStats()
        {
            // OnDestroy can run before any stats were set, hence the null check.
            if (stats == null)
            {
                return;
            }

            stats.strength.onChangeAmount -= OnStatChanged;
            stats.defense.onChangeAmount -= OnStatChanged;
            stats.aggro.onChangeAmount -= OnStatChanged;
            stats = null;
        }

        private void OnStatChanged(ResourceChangeRecord record)
        {
            UpdateStats();
        }

        private void UpdateStats()
        {
            // Assumes stats is set; this is reached only after SetBeastStats has assigned it.
            strengthText.text = $"Strength {stats.strength.amount}";
            defenseText.text = $"Defense {stats.defense.amount}";
            aggroText.text = $"Aggro {stats.aggro.amount}";
        }
    }
}
