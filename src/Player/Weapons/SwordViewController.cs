using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Weapons
{
    /// <summary>
    /// The view controller for the Sword weapon skillset.
    /// </summary>
    public class SwordViewController : WeaponViewController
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
            // Consumables also need at least one action left, even though PayForAbility does not
            // spend one on them.
            return avatar.actions > 0 && base.CanAffordAbility(ability);
        }

        protected override void PayForAbility(PlayerAbility ability)
        {
            // Core sword abilities cost an Action to use, all other abilities are free.
            if (!(ability is ConsumableAbility))
                avatar.actions.Lose(1);

            // Call base function.
            base.PayForAbility(ability);
        }

        protected override async Task EndTurn()
        {
            // Unused actions are discarded here and restored to max in ResolveTurn, so they never
            // carry over between turns.
            avatar.actions.LoseAll();
            await base.EndTurn();
        }
    }
}
