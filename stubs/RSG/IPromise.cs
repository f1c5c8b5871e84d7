// Stand-in for RSG's IPromise (RSG C# Promises library, not available here): a promise without a value.
using System;

namespace RSG
{
    public interface IPromise
    {
        // Runs onResolved once the promise resolves (at once if it has); the returned promise resolves after it.
        IPromise Then(Action onResolved);
    }
}
