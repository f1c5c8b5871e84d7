/*
 * Slot view that also binds a combo display to the hammer's combo resource, passing null when the
 * ability is not a HammerAbility.
 */
using UnityEngine;
using BeastBreaker.Player.Ability;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Ability
{
    public class HammerAbilityView : PlayerAbilityView
    {
        public ResourceView comboView;

        public override void SetAbility(PlayerAbility ability)
        {
            base.SetAbility(ability);
            this.comboView.SetResource((ability as HammerAbility)?.combo);
        }
    }
}
