// Stand-in for UnityEngine's Animator (Unity engine, not available here): plays the states of its
// RuntimeAnimatorController on the frame loop's animation time (one layer, no blending, no poses): takes
// triggers and bools, fires the clips' animation events on the GameObject's MonoBehaviours, and calls the
// states' StateMachineBehaviours.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private static readonly List<Animator> playing = new List<Animator>();
        private static readonly Dictionary<(Type, string), MethodInfo> receivers =
            new Dictionary<(Type, string), MethodInfo>();

        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<AnimatorControllerState, StateMachineBehaviour[]> stateBehaviours =
            new Dictionary<AnimatorControllerState, StateMachineBehaviour[]>();

        private float speedValue = 1f;
        private bool isPlaying;
        private AnimatorControllerState current;
        // Seconds since the current state was entered (past its length when it loops or has ended).
        private double time;
        // OnStateEnter of the current state is still due (it runs at the state's first update).
        private bool enterPending;
        // Events placed exactly at `time` are still due (just entered, or jumped there by Play).
        private bool startPending;
        // Changes whenever the state or its time is set by something other than the clock.
        private int version;

        static Animator()
        {
            EngineHost.onAnimate += AnimateAll;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                m_Controller = value;
                if (isPlaying)
                {
                    EnterDefaultState();
                }
            }
        }

        public float speed
        {
            get => speedValue;
            set => speedValue = value;
        }

        // Unity's hash of a state or parameter name (CRC-32 of its UTF-8 bytes).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        // Stays set until a transition consumes it (or ResetTrigger); transitions are checked at the next
        // animation update.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bools.TryGetValue(name, out bool value);
            return value;
        }

        // Jumps to the state (0: the current one) at `normalizedTime` × its length (negative infinity: from its
        // start, or where it is when it is the current one). Events exactly at that time fire on the next update.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer != -1 && !IsValidLayer(layer))
            {
                return;
            }
            AnimatorControllerState state = stateNameHash == 0 ? current : m_Controller?.FindState(stateNameHash);
            if (state == null)
            {
                Debug.LogWarning($"{name}: Animator.GotoState: State could not be found");
                return;
            }
            if (state != current)
            {
                bool fromStart = float.IsNegativeInfinity(normalizedTime);
                Enter(state, fromStart ? 0.0 : (double)normalizedTime * state.clip.length);
            }
            else if (!float.IsNegativeInfinity(normalizedTime))
            {
                time = (double)normalizedTime * state.clip.length;
                startPending = true;
                version++;
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (!IsValidLayer(layerIndex) || current == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new[] { new AnimatorClipInfo(current.clip, 1f) };
        }

        private void OnEnable()
        {
            isPlaying = true;
            playing.Add(this);
            EnterDefaultState();
        }

        // As Unity does by default: the state and the parameters are reset (to the default state on the
        // next enable).
        private void OnDisable()
        {
            isPlaying = false;
            playing.Remove(this);
            triggers.Clear();
            bools.Clear();
        }

        private static void AnimateAll(float deltaTime)
        {
            foreach (Animator animator in playing.ToArray())
            {
                if (animator.isPlaying)
                {
                    animator.Advance(deltaTime);
                }
            }
        }

        private bool IsValidLayer(int layerIndex)
        {
            if (layerIndex == 0)
            {
                return true;
            }
            Debug.LogError($"{name}: Invalid Layer Index '{layerIndex}'");
            return false;
        }

        private void EnterDefaultState()
        {
            current = null;
            version++;
            AnimatorControllerState state = m_Controller?.GetDefaultState();
            if (state != null)
            {
                Enter(state, 0.0);
            }
        }

        private void Enter(AnimatorControllerState state, double startTime)
        {
            if (current != null && !enterPending)
            {
                AnimatorControllerState left = current;
                var info = new AnimatorStateInfo(left, time);
                foreach (StateMachineBehaviour behaviour in BehavioursOf(left))
                {
                    Call(() => behaviour.OnStateExit(this, info, 0));
                }
            }
            current = state;
            time = startTime;
            enterPending = true;
            startPending = true;
            version++;
        }

        // One animation update: a transition whose trigger/bools hold, then the clock (deltaTime × speed) with
        // the events it passes, OnStateUpdate, and the move to the next state when a non-looping clip ends.
        // Whenever a callback sets the state or its time, the update stops there.
        private void Advance(float deltaTime)
        {
            if (current == null)
            {
                return;
            }
            TakeTransition();
            double remaining = Math.Max(0.0, (double)deltaTime * speedValue);
            for (int guard = 0; guard < 100 && isPlaying && current != null; guard++)
            {
                int startVersion = version;
                AnimatorControllerState state = current;
                if (enterPending)
                {
                    enterPending = false;
                    var enterInfo = new AnimatorStateInfo(state, time);
                    foreach (StateMachineBehaviour behaviour in BehavioursOf(state))
                    {
                        Call(() => behaviour.OnStateEnter(this, enterInfo, 0));
                        if (version != startVersion || !isPlaying)
                        {
                            return;
                        }
                    }
                }
                double length = state.clip.length;
                double from = time;
                double to = time + remaining;
                bool leaving = !state.clip.isLooping && state.next != null && to >= length;
                remaining = leaving ? to - Math.Max(from, length) : 0.0;
                time = leaving ? Math.Max(from, length) : to;
                bool includeFrom = startPending;
                startPending = false;
                if (!FireEvents(state, from, time, includeFrom, startVersion))
                {
                    return;
                }
                var info = new AnimatorStateInfo(state, time);
                foreach (StateMachineBehaviour behaviour in BehavioursOf(state))
                {
                    Call(() => behaviour.OnStateUpdate(this, info, 0));
                    if (version != startVersion || !isPlaying)
                    {
                        return;
                    }
                }
                if (!leaving)
                {
                    return;
                }
                AnimatorControllerState next = m_Controller.FindState(state.next);
                if (next == null)
                {
                    Debug.LogError($"{name}: state '{state.name}' ends into '{state.next}', " +
                        "which the controller does not have");
                    return;
                }
                Enter(next, 0.0);
            }
        }

        private void TakeTransition()
        {
            IReadOnlyList<AnimatorControllerTransition> transitions = m_Controller.allTransitions;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (AnimatorControllerTransition transition in transitions)
                {
                    bool inPass = pass == 0 ? transition.from == null : transition.from == current;
                    if (inPass && transition.Holds(current, triggers, bools))
                    {
                        if (transition.trigger != null)
                        {
                            triggers.Remove(transition.trigger);
                        }
                        Enter(transition.to, 0.0);
                        return;
                    }
                }
            }
        }

        // Fires the events whose time lies in (from, to] ([from, to] when includeFrom), each loop of a looping
        // clip again. False when a receiver set the state or its time, or disabled the Animator.
        private bool FireEvents(AnimatorControllerState state, double from, double to, bool includeFrom,
            int startVersion)
        {
            IReadOnlyList<AnimationEvent> events = state.clip.orderedEvents;
            if (events.Count == 0)
            {
                return true;
            }
            double length = state.clip.length;
            int firstLoop = state.clip.isLooping ? (int)Math.Floor(from / length) : 0;
            int lastLoop = state.clip.isLooping ? (int)Math.Floor(to / length) : 0;
            for (int loop = firstLoop; loop <= lastLoop; loop++)
            {
                foreach (AnimationEvent animationEvent in events)
                {
                    double at = loop * length + animationEvent.time;
                    if (at > to || at < from || (at == from && !includeFrom))
                    {
                        continue;
                    }
                    Fire(state, animationEvent, at);
                    if (version != startVersion || !isPlaying)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Calls the event's method on every MonoBehaviour of the GameObject that has one by that name taking
        // nothing, the AnimationEvent, or its string, float, int or Object argument.
        private void Fire(AnimatorControllerState state, AnimationEvent animationEvent, double at)
        {
            AnimationEvent fired = animationEvent.FiredCopy(new AnimatorStateInfo(state, at));
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null)
                {
                    continue;
                }
                MethodInfo method = FindReceiver(behaviour.GetType(), fired.functionName);
                if (method == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments = parameters.Length == 0
                    ? null
                    : new[] { Argument(parameters[0].ParameterType, fired) };
                try
                {
                    method.Invoke(behaviour, arguments);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogException(exception.InnerException ?? exception);
                }
            }
            if (!received)
            {
                Debug.LogError($"'{name}' AnimationEvent '{fired.functionName}' on animation '{state.name}' " +
                    "has no receiver! Are you missing a component?");
            }
        }

        private static MethodInfo FindReceiver(Type type, string functionName)
        {
            if (receivers.TryGetValue((type, functionName), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == functionName && !method.IsGenericMethodDefinition && CanReceive(method))
                    {
                        found = method;
                        break;
                    }
                }
            }
            receivers[(type, functionName)] = found;
            return found;
        }

        private static bool CanReceive(MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 0)
            {
                return true;
            }
            if (parameters.Length > 1)
            {
                return false;
            }
            Type type = parameters[0].ParameterType;
            return type == typeof(AnimationEvent) || type == typeof(string) || type == typeof(float) ||
                type == typeof(int) || typeof(Object).IsAssignableFrom(type);
        }

        private static object Argument(Type type, AnimationEvent fired)
        {
            if (type == typeof(AnimationEvent))
            {
                return fired;
            }
            if (type == typeof(string))
            {
                return fired.stringParameter;
            }
            if (type == typeof(float))
            {
                return fired.floatParameter;
            }
            if (type == typeof(int))
            {
                return fired.intParameter;
            }
            return type.IsInstanceOfType(fired.objectReferenceParameter) ? fired.objectReferenceParameter : null;
        }

        // This Animator's own copies of the state's behaviours (as Unity instantiates them per Animator).
        private StateMachineBehaviour[] BehavioursOf(AnimatorControllerState state)
        {
            if (!stateBehaviours.TryGetValue(state, out StateMachineBehaviour[] copies))
            {
                copies = new StateMachineBehaviour[state.behaviours.Count];
                for (int i = 0; i < copies.Length; i++)
                {
                    copies[i] = Instantiate(state.behaviours[i]);
                }
                stateBehaviours[state] = copies;
            }
            return copies;
        }

        private static void Call(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }
}
