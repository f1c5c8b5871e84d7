// Part of the UnityEngine stand-in's engine (Unity engine, not available here): Unity's single-threaded
// SynchronizationContext. Posts (await continuations) are queued and run in the frame loop's async slot; Send runs
// inline. An exception escaping a continuation is printed as Debug.LogException does, and the loop goes on.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class MainThreadContext : SynchronizationContext
    {
        private readonly object m_Gate = new object();
        private readonly Queue<(SendOrPostCallback callback, object state)> m_Queue =
            new Queue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Gate)
            {
                m_Queue.Enqueue((d, state));
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override SynchronizationContext CreateCopy() => this;

        internal void Clear()
        {
            lock (m_Gate)
            {
                m_Queue.Clear();
            }
        }

        // Runs the posts queued before this call; those they post in turn wait for the next frame.
        internal void RunPending()
        {
            int count;
            lock (m_Gate)
            {
                count = m_Queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback callback, object state) item;
                lock (m_Gate)
                {
                    if (m_Queue.Count == 0)
                    {
                        return;
                    }
                    item = m_Queue.Dequeue();
                }
                try
                {
                    item.callback(item.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
