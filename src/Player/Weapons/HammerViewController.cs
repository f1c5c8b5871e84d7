/*
 * Shows the avatar's actions, health, block, charge and status effects, and runs a per-turn action
 * budget. Actions are refilled when a turn resolves and discarded when it ends. Using any ability
 * requires at least one action, but only non-consumable abilities spend one. Each payment lowers
 * the combo of every other hammer ability by 1. When a hammer ability finishes, its own combo
 * rises by 1, so repeating one ability builds its combo while the others decay.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Weapons
{
    /// <summary>
    /// The view controller for the Hammer weapon skillset.
    /// </summary>
    public class HammerViewController : WeaponViewController
    {
        [RequireReference]
        public ResourceView actionsDisplay;
        [RequireReference]
        public ResourceView healthDisplay;
        [RequireReference]
        public ResourceView blockDisplay;
        [RequireReference]
        public ResourceView chargeDisplay;
        [RequireReference]
        public StatusEffectListView statusEffectListView;

        public override async Task EquipTo(Avatar avatar)
        {
            // Set initial resource states.
            actionsDisplay.SetResource(avatar.actions);
            healthDisplay.SetResource(avatar.entity.health);
            blockDisplay.SetResource(avatar.entity.block);
            chargeDisplay.SetResource(avatar.charge);

            // Set initial status effect display state.
            statusEffectListView.SetAvatar(avatar);

            await base.EquipTo(avatar);
        }

        public override async Task ResolveTurn()
        {
            // Refill Actions.
            avatar.actions.FillToMax();

            await base.ResolveTurn();
        }

        protected override bool CanAffordAbility(PlayerAbility ability)
        {
            // This check applies to every ability, consumables included, even though consumables
            // never spend an action.
            return avatar.actions > 0 && base.CanAffordAbility(ability);
        }

        protected override void PayForAbility(PlayerAbility ability)
        {
            // Core hammer abilities cost an Action to use.
            if (!(ability is ConsumableAbility))
                avatar.actions.Lose(1);

            // Lose 1 combo on all other abilities.
            foreach (var playerAbility in playerAbilities)
            {
                // Exclusion is by selectedAbility, not by the ability being paid for. With hammer
                // abilities A, B and C and A selected, B and C each lose 1 combo.
                if (playerAbility != selectedAbility && playerAbility is HammerAbility hammerAbility)
                    hammerAbility.combo.Lose(1);
            }

            // Call base function.
            base.PayForAbility(ability);
        }

        protected override void OnAbilityEnd(PlayerAbility ability)
        {
            // Generate combo on core hammer abilities.
            if (ability is HammerAbility hammerAbility)
                hammerAbility.combo.Gain(1);

            // The combo gain happens before base end handling runs.
            base.OnAbilityEnd(ability);
        }

        protected override async Task EndTurn()
        {
            // Unused actions are dropped so they cannot carry over. ResolveTurn refills them.
            avatar.actions.LoseAll();
            await base.EndTurn();
        }
    }
}
