// Stand-in for RSG's Promise (RSG C# Promises library, not available here): a promise without a value, resolved
// once by its maker. Handlers run synchronously, in the order they were added, when it resolves (at once when
// added to a resolved promise). A handler's exception is not caught: it reaches whoever resolved the promise.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise : IPromise
    {
        private List<Action> handlers = new List<Action>();

        public PromiseState CurState { get; private set; } = PromiseState.Pending;

        public static IPromise Resolved()
        {
            Promise promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public void Resolve()
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state " + CurState);
            }
            CurState = PromiseState.Resolved;
            List<Action> toRun = handlers;
            handlers = null;
            foreach (Action handler in toRun)
            {
                handler();
            }
        }

        public IPromise Then(Action onResolved)
        {
            Promise result = new Promise();
            Action run = () =>
            {
                onResolved();
                result.Resolve();
            };
            if (CurState == PromiseState.Resolved)
            {
                run();
            }
            else
            {
                handlers.Add(run);
            }
            return result;
        }
    }
}
