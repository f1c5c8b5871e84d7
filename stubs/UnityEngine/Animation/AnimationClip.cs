// Stand-in for UnityEngine's AnimationClip (Unity engine, not available here): a state's clip, made by
// RuntimeAnimatorController.AddState: its name, length in seconds, loop flag and animation events.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        internal AnimationClip(string name, float length, bool loop)
        {
            this.name = name;
            this.length = length;
            isLooping = loop;
        }

        public float length { get; }

        public bool isLooping { get; }

        // The events ordered by time (events of equal time keep the order they were added in).
        internal IReadOnlyList<AnimationEvent> orderedEvents => eventList;

        internal void AddEvent(AnimationEvent animationEvent)
        {
            int index = eventList.Count;
            while (index > 0 && eventList[index - 1].time > animationEvent.time)
            {
                index--;
            }
            eventList.Insert(index, animationEvent);
        }
    }
}
