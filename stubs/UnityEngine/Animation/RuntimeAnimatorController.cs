// Stand-in for UnityEngine's RuntimeAnimatorController (Unity engine, not available here): the asset an
// Animator plays. Unity builds it in its editor; here the host builds it: named states (clip length, loop,
// events, next state; the first one added is the default state), and transitions on triggers and bools.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimatorControllerState> states = new List<AnimatorControllerState>();
        private readonly List<AnimatorControllerTransition> transitions = new List<AnimatorControllerTransition>();
        private string defaultStateName;

        internal IReadOnlyList<AnimatorControllerTransition> allTransitions => transitions;

        // Adds a state named `name` whose clip lasts `length` seconds; a non-looping state with a `next` moves
        // to that state when its clip ends.
        public AnimatorControllerState AddState(string name, float length, bool loop = false, string next = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A state needs a name.", nameof(name));
            }
            if (!(length > 0f))
            {
                throw new ArgumentOutOfRangeException(nameof(length), $"State '{name}' needs a length above 0 s.");
            }
            if (FindState(name) != null)
            {
                throw new ArgumentException($"The controller already has a state '{name}'.", nameof(name));
            }
            var state = new AnimatorControllerState(name, length, loop, next);
            states.Add(state);
            defaultStateName ??= name;
            return state;
        }

        // SetTrigger(trigger) moves from any state to `toState` (entering it anew if it is the current one).
        public AnimatorControllerTransition AddTrigger(string trigger, string toState)
        {
            if (string.IsNullOrEmpty(trigger))
            {
                throw new ArgumentException("A trigger needs a name.", nameof(trigger));
            }
            return AddTransition(null, toState, trigger);
        }

        // A transition from `fromState` (null: any state) to `toState`, on `trigger` (null: none) and the bool
        // conditions added with When. One without a trigger needs a bool condition and never re-enters the
        // state it is in. Any-state transitions are checked first, then the current state's, in the order added.
        public AnimatorControllerTransition AddTransition(string fromState, string toState, string trigger = null)
        {
            AnimatorControllerState from = fromState == null ? null : GetState(fromState);
            var transition = new AnimatorControllerTransition(from, GetState(toState), trigger);
            transitions.Add(transition);
            return transition;
        }

        internal AnimatorControllerState FindState(string name)
        {
            return states.Find(state => state.name == name);
        }

        internal AnimatorControllerState FindState(int hash)
        {
            return states.Find(state => state.nameHash == hash || state.fullPathHash == hash);
        }

        internal AnimatorControllerState GetDefaultState()
        {
            return defaultStateName == null ? null : FindState(defaultStateName);
        }

        private AnimatorControllerState GetState(string name)
        {
            return FindState(name)
                ?? throw new ArgumentException($"The controller has no state '{name}' (add states first).");
        }
    }
}
