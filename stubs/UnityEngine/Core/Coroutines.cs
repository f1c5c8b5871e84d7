// Part of the UnityEngine stand-in's engine (Unity engine, not available here): runs MonoBehaviour coroutines and
// Invoke calls in the frame loop's coroutine slot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each running coroutine as a stack of enumerators in s_Running. Start steps a new
    /// coroutine at once. StepAll, run once a frame, does three things: it ends coroutines whose
    /// owner is gone or not live, it resumes those not yet stepped this frame once their wait
    /// (another coroutine's end or a WaitForSeconds time) is over, and it fires Invoke entries that
    /// are due, through Messages.
    /// </summary>
    internal static class Coroutines
    {
        private const float TimeEpsilon = 1e-5f;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public bool cancelled;
        }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void Reset()
        {
            s_Running.Clear();
            s_Invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends. A yielded IEnumerator (which includes
        // every CustomYieldInstruction) runs nested at once, as Unity does.
        private static void Advance(Coroutine co)
        {
            co.m_LastStepFrame = Time.frameCount;
            co.m_Waiting = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        co.m_Waiting = other;
                        return;
                    case WaitForSeconds wait:
                        co.m_Waiting = wait;
                        co.m_WaitUntilTime = Time.time + wait.m_Seconds;
                        return;
                    // Unity resumes WaitForEndOfFrame at the end of the same frame and
                    // WaitForFixedUpdate after a physics step; this stub waits one frame for both.
                    default:
                        // null, WaitForEndOfFrame, WaitForFixedUpdate and anything else: the next frame.
                        return;
                }
            }
        }

        private static bool IsReady(Coroutine co)
        {
            switch (co.m_Waiting)
            {
                case Coroutine other:
                    return other.m_Done;
                case WaitForSeconds _:
                    return Time.time + TimeEpsilon >= co.m_WaitUntilTime;
                default:
                    return true;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
        }

        // The frame loop's coroutine slot.
        internal static void StepAll()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_LastStepFrame >= Time.frameCount)
                {
                    continue;
                }
                if (!co.m_Owner || !co.m_Owner.gameObject.IsLive)
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co))
                {
                    Advance(co);
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
            StepInvokes();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running)
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    Finish(co);
                }
            }
        }

        // --- Invoke ---

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in s_Invokes)
            {
                if (ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
                {
                    entry.cancelled = true;
                }
            }
        }

        private static void StepInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (entry.cancelled || !entry.owner)
                {
                    entry.cancelled = true;
                    continue;
                }
                if (Time.time + TimeEpsilon < entry.time)
                {
                    continue;
                }
                entry.cancelled = true;
                MethodInfo method = Messages.FindMethod(entry.owner.GetType(), entry.methodName, 0);
                if (method == null)
                {
                    Debug.LogError($"Trying to Invoke method: {entry.owner.GetType().Name}.{entry.methodName} couldn't be called.");
                    continue;
                }
                Messages.Call(entry.owner, method, null);
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }
    }
}
