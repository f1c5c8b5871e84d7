// Host-facing part of the Animator stand-in (Unity builds controllers in its editor, not available here):
// a transition of a RuntimeAnimatorController, taken at once (no blending) when its trigger is set and its
// bool conditions hold.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimatorControllerTransition
    {
        private readonly List<KeyValuePair<string, bool>> conditions = new List<KeyValuePair<string, bool>>();

        internal AnimatorControllerTransition(AnimatorControllerState from, AnimatorControllerState to,
            string trigger)
        {
            this.from = from;
            this.to = to;
            this.trigger = trigger;
        }

        // null: from any state.
        internal AnimatorControllerState from { get; }

        internal AnimatorControllerState to { get; }

        // null: no trigger, the bool conditions alone decide.
        internal string trigger { get; }

        // Adds a condition: the bool parameter must have this value (a bool never set is false).
        public AnimatorControllerTransition When(string boolName, bool value)
        {
            conditions.Add(new KeyValuePair<string, bool>(boolName, value));
            return this;
        }

        internal bool Holds(AnimatorControllerState current, ICollection<string> triggers,
            IDictionary<string, bool> bools)
        {
            if (trigger == null && (conditions.Count == 0 || to == current))
            {
                return false;
            }
            if (trigger != null && !triggers.Contains(trigger))
            {
                return false;
            }
            foreach (KeyValuePair<string, bool> condition in conditions)
            {
                bools.TryGetValue(condition.Key, out bool value);
                if (value != condition.Value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
