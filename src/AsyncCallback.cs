using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker
{
    /// <summary>
    /// An event whose handlers may be plain methods or async methods returning a Task.
    /// Subscribe with <c>+=</c>, unsubscribe with <c>-=</c>; <see cref="Invoke"/> runs the handlers one after another,
    /// awaiting each, on a snapshot of the handlers taken when it starts (so a handler may subscribe or unsubscribe).
    /// </summary>
    public class AsyncCallback
    {
        /// <summary>
        /// Each entry keeps the delegate as it was subscribed, so -= can find it even when it was
        /// wrapped.
        /// </summary>
        private readonly List<AsyncHandler<Func<Task>>> handlers = new List<AsyncHandler<Func<Task>>>();

        public static AsyncCallback operator +(AsyncCallback callback, Action handler)
        {
            // A null callback is created on first +=, so a null field can be subscribed to
            // directly; a null handler is ignored.
            callback = callback ?? new AsyncCallback();
            if (handler != null)
            {
                // Plain Actions are wrapped to return a completed Task; only the original Action
                // is used to match on unsubscribe.
                callback.handlers.Add(new AsyncHandler<Func<Task>>(handler, () =>
                {
                    handler();
                    return Task.CompletedTask;
                }));
            }

            return callback;
        }

        public static AsyncCallback operator +(AsyncCallback callback, Func<Task> handler)
        {
            callback = callback ?? new AsyncCallback();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<Task>>(handler, handler));
            }

            return callback;
        }

        public static AsyncCallback operator -(AsyncCallback callback, Action handler)
        {
            // Unsubscribing never creates a callback and returns the same, possibly null,
            // instance.
            callback?.Remove(handler);
            return callback;
        }

        public static AsyncCallback operator -(AsyncCallback callback, Func<Task> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public async Task Invoke()
        {
            // Handlers run strictly in order; a handler that throws stops the rest, and the
            // exception reaches the caller of Invoke.
            foreach (var handler in handlers.ToArray())
            {
                // A handler returning a null Task is treated as already finished.
                await (handler.run() ?? Task.CompletedTask);
            }
        }

        private void Remove(Delegate handler)
        {
            // Only the latest matching subscription goes, so a handler subscribed twice must be
            // removed twice.
            AsyncHandler<Func<Task>>.RemoveLast(handlers, handler);
        }
    }

    /// <inheritdoc cref="AsyncCallback"/>
    public class AsyncCallback<T>
    {
        private readonly List<AsyncHandler<Func<T, Task>>> handlers = new List<AsyncHandler<Func<T, Task>>>();

        /// <summary>
        /// Same subscription rules as the parameterless AsyncCallback; every handler gets the same
        /// argument.
        /// </summary>
        public static AsyncCallback<T> operator +(AsyncCallback<T> callback, Action<T> handler)
        {
            callback = callback ?? new AsyncCallback<T>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T, Task>>(handler, arg =>
                {
                    handler(arg);
                    return Task.CompletedTask;
                }));
            }

            return callback;
        }

        public static AsyncCallback<T> operator +(AsyncCallback<T> callback, Func<T, Task> handler)
        {
            callback = callback ?? new AsyncCallback<T>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T, Task>>(handler, handler));
            }

            return callback;
        }

        public static AsyncCallback<T> operator -(AsyncCallback<T> callback, Action<T> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public static AsyncCallback<T> operator -(AsyncCallback<T> callback, Func<T, Task> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public async Task Invoke(T arg)
        {
            foreach (var handler in handlers.ToArray())
            {
                await (handler.run(arg) ?? Task.CompletedTask);
            }
        }

        private void Remove(Delegate handler)
        {
            AsyncHandler<Func<T, Task>>.RemoveLast(handlers, handler);
        }
    }

    /// <inheritdoc cref="AsyncCallback"/>
    public class AsyncCallback<T1, T2>
    {
        private readonly List<AsyncHandler<Func<T1, T2, Task>>> handlers = new List<AsyncHandler<Func<T1, T2, Task>>>();

        /// <summary>
        /// Same subscription rules as the parameterless AsyncCallback, with two arguments passed to
        /// every handler.
        /// </summary>
        public static AsyncCallback<T1, T2> operator +(AsyncCallback<T1, T2> callback, Action<T1, T2> handler)
        {
            callback = callback ?? new AsyncCallback<T1, T2>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T1, T2, Task>>(handler, (arg1, arg2) =>
                {
                    handler(arg1, arg2);
                    return Task.CompletedTask;
                }));
            }

            return callback;
        }

        public static AsyncCallback<T1, T2> operator +(AsyncCallback<T1, T2> callback, Func<T1, T2, Task> handler)
        {
            callback = callback ?? new AsyncCallback<T1, T2>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T1, T2, Task>>(handler, handler));
            }

            return callback;
        }

        public static AsyncCallback<T1, T2> operator -(AsyncCallback<T1, T2> callback, Action<T1, T2> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public static AsyncCallback<T1, T2> operator -(AsyncCallback<T1, T2> callback, Func<T1, T2, Task> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public async Task Invoke(T1 arg1, T2 arg2)
        {
            foreach (var handler in handlers.ToArray())
            {
                await (handler.run(arg1, arg2) ?? Task.CompletedTask);
            }
        }

        private void Remove(Delegate handler)
        {
            AsyncHandler<Func<T1, T2, Task>>.RemoveLast(handlers, handler);
        }
    }

    /// <inheritdoc cref="AsyncCallback"/>
    public class AsyncCallback<T1, T2, T3>
    {
        private readonly List<AsyncHandler<Func<T1, T2, T3, Task>>> handlers = new List<AsyncHandler<Func<T1, T2, T3, Task>>>();

        /// <summary>
        /// Same subscription rules as the parameterless AsyncCallback, with three arguments passed
        /// to every handler.
        /// </summary>
        public static AsyncCallback<T1, T2, T3> operator +(AsyncCallback<T1, T2, T3> callback, Action<T1, T2, T3> handler)
        {
            callback = callback ?? new AsyncCallback<T1, T2, T3>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T1, T2, T3, Task>>(handler, (arg1, arg2, arg3) =>
                {
                    handler(arg1, arg2, arg3);
                    return Task.CompletedTask;
                }));
            }

            return callback;
        }

        public static AsyncCallback<T1, T2, T3> operator +(AsyncCallback<T1, T2, T3> callback, Func<T1, T2, T3, Task> handler)
        {
            callback = callback ?? new AsyncCallback<T1, T2, T3>();
            if (handler != null)
            {
                callback.handlers.Add(new AsyncHandler<Func<T1, T2, T3, Task>>(handler, handler));
            }

            return callback;
        }

        public static AsyncCallback<T1, T2, T3> operator -(AsyncCallback<T1, T2, T3> callback, Action<T1, T2, T3> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public static AsyncCallback<T1, T2, T3> operator -(AsyncCallback<T1, T2, T3> callback, Func<T1, T2, T3, Task> handler)
        {
            callback?.Remove(handler);
            return callback;
        }

        public async Task Invoke(T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (var handler in handlers.ToArray())
            {
                await (handler.run(arg1, arg2, arg3) ?? Task.CompletedTask);
            }
        }

        private void Remove(Delegate handler)
        {
            AsyncHandler<Func<T1, T2, T3, Task>>.RemoveLast(handlers, handler);
        }
    }

    /// <summary>
    /// One subscription of an AsyncCallback: the delegate as subscribed (to find it again on unsubscribe)
    /// and the same handler as a Task-returning function.
    /// </summary>
    internal class AsyncHandler<TRun>
    {
        public readonly Delegate subscribed;
        public readonly TRun run;

        public AsyncHandler(Delegate subscribed, TRun run)
        {
            this.subscribed = subscribed;
            this.run = run;
        }

        /// <summary>
        /// Removes the most recent subscription of this delegate, as removing from a C# event does.
        /// </summary>
        public static void RemoveLast(List<AsyncHandler<TRun>> handlers, Delegate handler)
        {
            // Removing a null handler does nothing.
            if (handler == null)
            {
                return;
            }

            // Searches from the end, so the most recent of duplicate subscriptions is removed
            // first.
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                // Delegate equality needs the same delegate type, method and target, so an Action
                // cannot remove a Func<Task> of the same method.
                if (handlers[i].subscribed.Equals(handler))
                {
                    handlers.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
