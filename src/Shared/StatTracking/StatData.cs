using System;

namespace BeastBreaker.Shared.StatTracking
{
    /// <summary>
    /// A counted stat: its label, its amount, and the reward bonus it gives (a fraction: 0.04 = 4%), which is
    /// the amount times bonusPerUnit unless a calculator works it out.
    /// </summary>
    [Serializable]
    public class StatData
    {
        public string label;
        public int amount;
        public float bonusPerUnit;
        /// <summary>Whether a results screen lists it.</summary>
        public bool isVisible;

        [NonSerialized] private Func<StatData, float> bonusCalculator;

        public float bonus => bonusCalculator != null ? bonusCalculator(this) : amount * bonusPerUnit;

        public StatData(string label, float bonusPerUnit, bool isVisible, Func<StatData, float> bonusCalculator = null)
        {
            this.label = label;
            this.bonusPerUnit = bonusPerUnit;
            this.isVisible = isVisible;
            this.bonusCalculator = bonusCalculator;
        }
    }
}
