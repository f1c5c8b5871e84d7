/*
 * Shows a fixed charge-per-turn value next to the avatar's health, block, charge and status
 * effects. Each resolved turn adds chargePerTurn to the avatar's charge. Dagger abilities that
 * track a count are blocked once that count reaches zero. Paying for such an ability consumes
 * either one use or all remaining uses. Base affordability and payment rules still apply
 * afterwards.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Weapons
{
    /// <summary>
    /// The view controller for the Dagger weapon skillset.
    /// </summary>
    public class DaggerViewController : WeaponViewController
    {
        /// <summary>
        /// The charge that the Avatar is given at the start of each of their turns.
        /// </summary>
        public int chargePerTurn = 20;
        [RequireReference]
        public ResourceView chargePerTurnDisplay;
        [RequireReference]
        public ResourceView healthDisplay;
        [RequireReference]
        public ResourceView blockDisplay;
        [RequireReference]
        public ResourceView chargeDisplay;
        [RequireReference]
        public StatusEffectListView statusEffectListView;

        /// <summary>
        /// The charge-per-turn display gets a standalone Resource built from the current int value,
        /// so later changes to chargePerTurn do not reach that display.
        /// </summary>
        public override async Task EquipTo(Avatar avatar)
        {
            // Set initial resource states.
            chargePerTurnDisplay.SetResource(new Resource(chargePerTurn, Resource.NoMax, false));
            healthDisplay.SetResource(avatar.entity.health);
            blockDisplay.SetResource(avatar.entity.block);
            chargeDisplay.SetResource(avatar.charge);

            // Set initial status effect display state.
            statusEffectListView.SetAvatar(avatar);

            await base.EquipTo(avatar);
        }

        public override async Task ResolveTurn()
        {
            // Charge is added on top of whatever remains rather than filled, so unspent charge
            // carries into the next turn, e.g. 15 left plus 20 gives 35.
            avatar.charge.Gain(chargePerTurn);

            await base.ResolveTurn();
        }

        protected override bool CanAffordAbility(PlayerAbility ability)
        {
            var daggerAbility = ability as DaggerAbility;
            // Only counted dagger abilities with a count of exactly zero are rejected here. Every
            // other ability falls through to the base check.
            if (daggerAbility != null && daggerAbility.hasCount && daggerAbility.count == 0)
                return false;

            return base.CanAffordAbility(ability);
        }

        protected override void PayForAbility(PlayerAbility ability)
        {
            var daggerAbility = ability as DaggerAbility;
            // With usesAllCount set, the whole remaining count is spent, e.g. 3 uses left loses 3.
            // Otherwise exactly 1 use is spent.
            if (daggerAbility != null && daggerAbility.hasCount)
                daggerAbility.count.Lose(daggerAbility.usesAllCount ? daggerAbility.count.amount : 1);

            base.PayForAbility(ability);
        }
    }
}
