// Stand-in for RSG's Promise<PromisedT> (RSG C# Promises library, not available here): a promise of a value,
// resolved once by its maker. Handlers run synchronously with the value, in the order they were added, when it
// resolves (at once when added to a resolved promise). A handler's exception is not caught: it reaches whoever
// resolved the promise.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private List<Action<PromisedT>> handlers = new List<Action<PromisedT>>();
        private PromisedT value;

        public PromiseState CurState { get; private set; } = PromiseState.Pending;

        public void Resolve(PromisedT value)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state " + CurState);
            }
            CurState = PromiseState.Resolved;
            this.value = value;
            List<Action<PromisedT>> toRun = handlers;
            handlers = null;
            foreach (Action<PromisedT> handler in toRun)
            {
                handler(value);
            }
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            Promise result = new Promise();
            Action<PromisedT> run = resolvedValue =>
            {
                onResolved(resolvedValue);
                result.Resolve();
            };
            if (CurState == PromiseState.Resolved)
            {
                run(value);
            }
            else
            {
                handlers.Add(run);
            }
            return result;
        }
    }
}
