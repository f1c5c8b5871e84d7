// Stand-in for UnityAsync's configured awaitable (UnityAsync package, not available here): a wait bound to an
// owner object, whose continuation runs in the frame loop and is dropped once the owner is destroyed.
using System;
using System.Threading.Tasks;

namespace UnityAsync
{
    public readonly struct ConfiguredAwait
    {
        private readonly Func<bool> isDone;
        private readonly UnityEngine.Object owner;
        private readonly Task task;

        internal ConfiguredAwait(Func<bool> isDone, UnityEngine.Object owner, Task task)
        {
            this.isDone = isDone;
            this.owner = owner;
            this.task = task;
        }

        public FrameAwaiter GetAwaiter()
        {
            return new FrameAwaiter(isDone, owner, task);
        }
    }
}
