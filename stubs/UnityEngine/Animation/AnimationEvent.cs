// Stand-in for UnityEngine's AnimationEvent (Unity engine, not available here): an event on a clip (time,
// function name, string/float/int/object argument); the copy handed to a receiver also carries the state info.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time { get; set; }

        public string functionName { get; set; }

        public string stringParameter { get; set; }

        public float floatParameter { get; set; }

        public int intParameter { get; set; }

        public Object objectReferenceParameter { get; set; }

        public AnimatorStateInfo animatorStateInfo { get; internal set; }

        internal AnimationEvent FiredCopy(AnimatorStateInfo stateInfo)
        {
            return new AnimationEvent
            {
                time = time,
                functionName = functionName,
                stringParameter = stringParameter,
                floatParameter = floatParameter,
                intParameter = intParameter,
                objectReferenceParameter = objectReferenceParameter,
                animatorStateInfo = stateInfo
            };
        }
    }
}
