// The example host's prefab builder (it plays the part of Unity's prefab assets): the animation events a beast's
// clips carry, by the names of the Beast's Signal_* receivers, and the states every beast's controller shares.
// A turn runs on them: Signal_TurnSetUp freezes the beast in its telegraph pose until the player's turn is over,
// Signal_TriggerAttack(name) makes the attack zone of that name strike, Signal_TurnResolved ends the turn, and
// the "Stunned" trigger's state holds at Signal_StunnedSetup until the turn the stun fades. An attack clip also
// shows its zone from the wind-up until the turn is resolved (ZoneActiveCurve).
using UnityEngine;

namespace BeastBreaker.Example
{
    internal static class BeastClips
    {
        public const string TurnSetUp = "Signal_TurnSetUp";
        public const string TriggerAttack = "Signal_TriggerAttack";
        public const string TurnResolved = "Signal_TurnResolved";
        public const string StunnedSetup = "Signal_StunnedSetup";
        public const string CustomEvent = "Signal_CustomEvent";

        public const string StunnedTrigger = "Stunned";

        // A one-shot attack clip: the telegraph (held at its set-up), the strike, the recovery; then `next`. The
        // zone (at `zonePath` under the beast) shows from the wind-up until the turn is resolved.
        public static AnimatorControllerState AttackState(RuntimeAnimatorController controller, string state,
            string attackName, string zonePath, string next)
        {
            return controller.AddState(state, 2f, false, next)
                .AddEvent(0.5f, TurnSetUp)
                .AddEvent(1.2f, TriggerAttack, attackName)
                .AddEvent(1.6f, TurnResolved)
                .AddBehaviour(ZoneActiveCurve.Create(zonePath, 0.25f, 1.6f));
        }

        // A clip opened by a trigger tile mid-turn: it takes over the set-up pose and resolves without striking.
        public static AnimatorControllerState OpenedState(RuntimeAnimatorController controller, string state,
            string next)
        {
            return controller.AddState(state, 1.2f, false, next)
                .AddEvent(0.3f, TurnSetUp)
                .AddEvent(0.9f, TurnResolved);
        }

        // Knocked down: holds at the stunned set-up; on the turn the stun fades the beast gets up (resolved).
        public static void AddStunned(RuntimeAnimatorController controller, string next)
        {
            controller.AddState("Stunned", 1f, false, next)
                .AddEvent(0.25f, StunnedSetup)
                .AddEvent(0.75f, TurnResolved);
            controller.AddTrigger(StunnedTrigger, "Stunned");
        }
    }
}
