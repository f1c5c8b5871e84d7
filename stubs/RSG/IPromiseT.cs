// Stand-in for RSG's IPromise<PromisedT> (RSG C# Promises library, not available here): a promise of a value.
using System;

namespace RSG
{
    public interface IPromise<PromisedT>
    {
        // Runs onResolved with the value once the promise resolves (at once if it has); the returned promise
        // resolves after it.
        IPromise Then(Action<PromisedT> onResolved);
    }
}
