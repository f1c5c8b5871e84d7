// Stand-in for UnityAsync's await instructions (UnityAsync package, not available here): a wait made by Await,
// awaitable as it is or bound to an owner object with ConfigureAwait.
using System;

namespace UnityAsync
{
    public readonly struct AwaitInstruction
    {
        private readonly Func<bool> isDone;

        internal AwaitInstruction(Func<bool> isDone)
        {
            this.isDone = isDone;
        }

        public FrameAwaiter GetAwaiter()
        {
            return new FrameAwaiter(isDone, null, null);
        }

        // The continuation is dropped (never run) once the owner is destroyed.
        public ConfiguredAwait ConfigureAwait(UnityEngine.Object owner)
        {
            return new ConfiguredAwait(isDone, owner, null);
        }

        public ConfiguredAwait ConfigureAwait(UnityEngine.Object owner, FrameScheduler scheduler)
        {
            return new ConfiguredAwait(isDone, owner, null);
        }
    }
}
