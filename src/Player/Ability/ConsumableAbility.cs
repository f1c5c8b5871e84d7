/*
 * Ability tied to a consumable item: it finds the Consumable on a parent object and spends one of
 * its uses each time its ability-end override runs.
 */
using BeastBreaker.Battle.Consumables;

namespace BeastBreaker.Player.Ability
{
    public class ConsumableAbility : PlayerAbility
    {
        private Consumable consumable;

        private void Awake()
        {
            // Cached once here; OnAvatarAbilityEnd depends on a Consumable being found above this
            // object.
            this.consumable = this.GetComponentInParent<Consumable>();
        }

        protected override int GetWeaponResourceCount()
        {
            return 0;
        }

        protected override void OnAvatarAbilityEnd(PlayerAbility ability)
        {
            base.OnAvatarAbilityEnd(ability);
            // Base handling runs first, then one use is subtracted.
            this.consumable.uses.Lose(1);
        }
    }
}
