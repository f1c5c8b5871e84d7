using System.Threading.Tasks;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;
using Vo;

namespace BeastBreaker.Player.Weapons
{
    /// <summary>
    /// The view controller for the Spellbook weapon skillset.
    /// </summary>
    public class SpellbookViewController : WeaponViewController
    {
        [RequireReference]
        public ResourceView healthDisplay;
        [RequireReference]
        public ResourceView blockDisplay;
        [RequireReference]
        public ResourceView chargeDisplay;
        [RequireReference]
        public StatusEffectListView statusEffectListView;

        /// <summary>
        /// -1 means no spread has been chosen yet. IsAbilityInSpread treats it as holding no
        /// ability, so the first shuffle never deselects.
        /// </summary>
        private int currentSpread = -1;

        public override async Task EquipTo(Avatar avatar)
        {
            // Set initial resource states.
            healthDisplay.SetResource(avatar.entity.health);
            blockDisplay.SetResource(avatar.entity.block);
            chargeDisplay.SetResource(avatar.charge);

            // Set initial status effect display state.
            statusEffectListView.SetAvatar(avatar);

            await base.EquipTo(avatar);

            // Not awaited, so EquipTo can complete before the first spread is shown.
            _ = ShuffleSpread(false);
        }

        public override async Task ResolveTurn()
        {
            // Refill all charges of all abilities you own.
            avatar.charge.FillToMax();

            // Shuffle to select your 2 random abilities for the turn.
            await ShuffleSpread(false);

            await base.ResolveTurn();
        }

        public async Task ShuffleSpread(bool guaranteeNewSpread)
        {
            // Get index positions of all possible spreads.
            var validIndexes = new System.Collections.Generic.List<int>();
            // Spreads start at index 2 in steps of two, so abilities 0 and 1 are never shuffled.
            // For example, six abilities give spreads at 2 and 4, covering abilities 2–3 and 4–5.
            for (var i = 2; i < playerAbilities.Count; i += 2)
            {
                validIndexes.Add(i);
            }
            // Pick a new index position at random.
            var newSpread = validIndexes.PickRandom(index => guaranteeNewSpread ? index != currentSpread : true);

            // Deselect abilities if they are in the current spread.
            if (currentSpread != newSpread && IsAbilityInSpread(selectedAbility, currentSpread))
                await DeselectAbility();

            // Update current spread and randomized ability views with the new abilities.
            currentSpread = newSpread;
            // Views 2 and 3 always show the spread's two abilities. This runs after the deselect
            // above, so an ability from the old spread is no longer selected when its view is
            // reassigned.
            for (var i = 0; i < 2; i++)
            {
                var viewIndex = i + 2;
                abilityViews[viewIndex].gameObject.SetActive(true);
                abilityViews[viewIndex].SetAbility(playerAbilities[currentSpread + i]);
                abilityViews[viewIndex].SetKeyHint(viewIndex);
            }
        }

        /// <summary>
        /// Both slots of the spread must lie within playerAbilities; otherwise, including for -1,
        /// the result is false.
        /// </summary>
        private bool IsAbilityInSpread(PlayerAbility ability, int spread)
        {
            // Make sure the spread is valid.
            if (spread < 0 || spread >= playerAbilities.Count || spread + 1 >= playerAbilities.Count)
                return false;

            return playerAbilities[spread] == ability || playerAbilities[spread + 1] == ability;
        }

        protected override bool CanAffordAbility(PlayerAbility ability)
        {
            // At least one action must remain, although this controller's ResolveTurn refills
            // charge rather than actions.
            return avatar.actions > 0 && base.CanAffordAbility(ability);
        }
    }
}
