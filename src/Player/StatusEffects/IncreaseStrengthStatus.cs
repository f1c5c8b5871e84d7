/*
 * Adds a strength modifier sized to the effect's stack value while active. The modifier's value
 * follows every later change to the stack amount, and the modifier is removed on stop.
 */
using BeastBreaker.Resources;

namespace BeastBreaker.Player.StatusEffects
{
    public class IncreaseStrengthStatus : StatusEffect
    {
        private PlayerStatModifier modifier;

        protected override void StartListeners()
        {
            value.onChangeAmount += OnValueChanged;

            // Created fresh on each start, so the stop call removes exactly the instance that was
            // added.
            modifier = new PlayerStatModifier((int)value);
            avatar.strength.AddModifier(modifier);
        }

        protected override void StopListeners()
        {
            value.onChangeAmount -= OnValueChanged;

            avatar.strength.RemoveModifier(modifier);
        }

        private void OnValueChanged(ResourceChangeRecord record)
        {
            modifier.value = record.resultAmount;
        }
    }
}
