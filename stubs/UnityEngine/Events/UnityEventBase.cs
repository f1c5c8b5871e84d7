// Stand-in for UnityEngine.Events' UnityEventBase (Unity engine, not available here): the runtime listener list
// shared by UnityEvent and UnityEvent<T0>. Runtime listeners are not serialized (an Instantiate'd copy starts with
// none), and Invoke calls the listeners present when it starts, in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> calls => m_Calls ??= new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            calls.RemoveAll(c => c.Equals(call));
        }

        protected Delegate[] PrepareInvoke() => calls.ToArray();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }
}
