/*
 * Ability slot view that adds a count panel for a dagger ability whose baseCount is positive,
 * bound to that dagger's count resource, and hides the panel for every other ability.
 */
using UnityEngine;
using BeastBreaker.Resources;
using BeastBreaker.Player.Ability;

namespace BeastBreaker.Player.Ability
{
    public class DaggerAbilityView : PlayerAbilityView
    {
        public GameObject countContainer;
        public ResourceView countView;

        public override void SetAbility(PlayerAbility ability)
        {
            base.SetAbility(ability);

            if (ability is DaggerAbility daggerAbility)
            {
                this.countContainer.SetActive(daggerAbility.hasCount);
                // The count is bound only when the panel is shown; with a baseCount of 0 the panel
                // stays hidden and unbound.
                if (daggerAbility.hasCount)
                {
                    this.countView.SetResource(daggerAbility.count);
                }
            }
            else
            {
                this.countContainer.SetActive(false);
            }
        }
    }
}
