// Host-facing part of the Animator stand-in (Unity builds controllers in its editor, not available here):
// a named state of a RuntimeAnimatorController, with its clip (length, loop, events), the state it moves to
// when a non-looping clip ends, and the StateMachineBehaviours attached to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimatorControllerState
    {
        private readonly List<StateMachineBehaviour> behaviourList = new List<StateMachineBehaviour>();

        internal AnimatorControllerState(string name, float length, bool loop, string next)
        {
            this.name = name;
            this.next = next;
            clip = new AnimationClip(name, length, loop);
            nameHash = Animator.StringToHash(name);
            fullPathHash = Animator.StringToHash("Base Layer." + name);
        }

        public string name { get; }

        public AnimationClip clip { get; }

        // The state entered when this non-looping state's clip reaches its end (null: it stays, frozen on its
        // last frame, its normalized time growing past 1).
        public string next { get; set; }

        internal int nameHash { get; }

        internal int fullPathHash { get; }

        internal IReadOnlyList<StateMachineBehaviour> behaviours => behaviourList;

        // Adds an event at `time` seconds (0..length) that calls the method `functionName` on every
        // MonoBehaviour of the Animator's GameObject.
        public AnimatorControllerState AddEvent(float time, string functionName, string stringParameter = null,
            float floatParameter = 0f, int intParameter = 0, Object objectReferenceParameter = null)
        {
            if (time < 0f || time > clip.length)
            {
                throw new ArgumentOutOfRangeException(nameof(time),
                    $"Event '{functionName}' at {time} s is outside state '{name}' (0..{clip.length} s).");
            }
            if (string.IsNullOrEmpty(functionName))
            {
                throw new ArgumentException("An animation event needs a function name.", nameof(functionName));
            }
            clip.AddEvent(new AnimationEvent
            {
                time = time,
                functionName = functionName,
                stringParameter = stringParameter,
                floatParameter = floatParameter,
                intParameter = intParameter,
                objectReferenceParameter = objectReferenceParameter
            });
            return this;
        }

        // Attaches a behaviour; every Animator playing the controller gets its own copy of it.
        public AnimatorControllerState AddBehaviour(StateMachineBehaviour behaviour)
        {
            behaviourList.Add(behaviour ?? throw new ArgumentNullException(nameof(behaviour)));
            return this;
        }
    }
}
