// Stand-in for UnityAsync's update loop (UnityAsync package, not available here): the pending waits, checked once
// per frame on UnityEngine.EngineHost.onUpdate (after MonoBehaviour.Update). A finished wait's continuation runs
// there, on the frame loop's thread; a wait whose owner has been destroyed is dropped without running.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityAsync
{
    internal static class FrameLoop
    {
        private sealed class Wait
        {
            public Func<bool> isDone;
            public UnityEngine.Object owner;
            public Action continuation;
        }

        private static readonly List<Wait> waits = new List<Wait>();
        private static readonly object gate = new object();
        private static int lastFrame;

        // No owner (a plain wait) counts as alive; an owner that was given lives until destroyed.
        public static bool IsOwnerAlive(UnityEngine.Object owner)
        {
            return ReferenceEquals(owner, null) || owner != null;
        }

        public static void Schedule(Func<bool> isDone, UnityEngine.Object owner, Action continuation)
        {
            lock (gate)
            {
                // EngineHost.Reset restarts the frame count: drop the waits left over from before a reset (here and
                // in Update), and subscribe once.
                if (Time.frameCount < lastFrame)
                {
                    waits.Clear();
                }
                lastFrame = Time.frameCount;
                EngineHost.onUpdate -= Update;
                EngineHost.onUpdate += Update;
                waits.Add(new Wait { isDone = isDone, owner = owner, continuation = continuation });
            }
        }

        private static void Update()
        {
            Wait[] current;
            lock (gate)
            {
                if (Time.frameCount < lastFrame)
                {
                    waits.Clear();
                }
                lastFrame = Time.frameCount;
                current = waits.ToArray();
            }

            // Waits scheduled by the continuations run here are checked from the next frame on.
            foreach (Wait wait in current)
            {
                bool finished;
                if (!IsOwnerAlive(wait.owner))
                {
                    Remove(wait);
                    continue;
                }
                try
                {
                    finished = wait.isDone();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Remove(wait);
                    continue;
                }
                if (!finished)
                {
                    continue;
                }

                Remove(wait);
                try
                {
                    wait.continuation();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private static void Remove(Wait wait)
        {
            lock (gate)
            {
                waits.Remove(wait);
            }
        }
    }
}
