/*
 * Hammer ability with a combo resource that lengthens its move range. Combo starts at 0 with a
 * maximum of 5 on each Initialize, is exposed to templated text as combo and extraSteps, and adds
 * combo times extraStepsMultiplier to the step count.
 */
using BeastBreaker.Resources;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public class HammerAbility : PlayerAbility
    {
        [Header("Hammer")] 
        [Tooltip("Gives X extra steps to move range per Inertia")]
        public int extraStepsMultiplier;
        public Resource combo { get; set; }

        // METHODS

        public override void Initialize(GameObject targetObject)
        {
            base.Initialize(targetObject);
            // Created fresh on every Initialize, so combo is null until this runs.
            this.combo = new Resource(0, 5, false);
        }

        // OVERRIDES

        protected override Variable GetVariable(string variableName)
        {
            switch (variableName)
            {
                case "combo":
                    return new Variable((int)this.combo, 0);
                case "extraSteps":
                    // Same bonus GetSteps adds, e.g. combo 3 with multiplier 2 gives 6.
                    return new Variable((int)this.combo * this.extraStepsMultiplier, 0);
            }

            return base.GetVariable(variableName);
        }
        public override Variable GetSteps()
        {
            Variable baseSteps = base.GetSteps();
            // The bonus applies only when base steps are positive: base 3, combo 2, multiplier 1
            // gives 5, while base 0 stays 0.
            if (baseSteps.value > 0)
            {
                baseSteps.value += (int)this.combo * this.extraStepsMultiplier;
            }
            return baseSteps;
        }

        protected override int GetWeaponResourceCount()
        {
            // The weapon resource count comes from the avatar's actions.
            return (int)this.targetAvatar.actions;
        }
    }
}
