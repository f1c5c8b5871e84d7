/*
 * Binds the avatar's ammo, health, block, charge and status effects to their display views and
 * runs a per-turn ammo cycle. Ammo is refilled to its maximum when a turn resolves and discarded
 * when it ends. Bow abilities can only be used if their ammo cost fits within the remaining ammo,
 * and paying for one deducts that cost. Every check and payment still defers to the base
 * controller's rules.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Weapons
{
    /// <summary>
    /// The view controller for the Bow weapon skillset.
    /// </summary>
    public class BowViewController : WeaponViewController
    {
        [RequireReference]
        public ResourceView ammoDisplay;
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
            ammoDisplay.SetResource(avatar.ammo);
            healthDisplay.SetResource(avatar.entity.health);
            blockDisplay.SetResource(avatar.entity.block);
            chargeDisplay.SetResource(avatar.charge);

            // Set initial status effect display state.
            statusEffectListView.SetAvatar(avatar);

            // Base equipping runs only after every display has been bound to the avatar's
            // resources.
            await base.EquipTo(avatar);
        }

        public override async Task ResolveTurn()
        {
            // Refill ammo.
            avatar.ammo.FillToMax();

            // Ammo is refilled before base turn resolution, so the turn begins with full ammo.
            await base.ResolveTurn();
        }

        protected override bool CanAffordAbility(PlayerAbility ability)
        {
            var bowAbility = ability as BowAbility;
            // A non-bow ability casts to null and skips the ammo test. For example, a cost of 2
            // with 1 ammo left returns false, whatever the base check says.
            return (bowAbility == null || bowAbility.ammoCost <= avatar.ammo) && base.CanAffordAbility(ability);
        }

        protected override void PayForAbility(PlayerAbility ability)
        {
            var bowAbility = ability as BowAbility;
            // Non-bow abilities count as costing 0, so no ammo is deducted for them.
            var ammoCost = bowAbility != null ? bowAbility.ammoCost : 0;
            if (ammoCost > 0)
                avatar.ammo.Lose(ammoCost);

            base.PayForAbility(ability);
        }
        
        protected override async Task EndTurn()
        {
            // Leftover ammo is discarded at turn end and replenished by the next ResolveTurn.
            avatar.ammo.LoseAll();
            await base.EndTurn();
        }
    }
}
