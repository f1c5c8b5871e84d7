// Stand-in for UnityAsync's awaiter (UnityAsync package, not available here): completes at once when its wait is
// already over (and its owner, if any, lives); otherwise hands the continuation to the frame loop.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityAsync
{
    public readonly struct FrameAwaiter : INotifyCompletion
    {
        private readonly Func<bool> isDone;
        private readonly UnityEngine.Object owner;
        private readonly Task task;

        internal FrameAwaiter(Func<bool> isDone, UnityEngine.Object owner, Task task)
        {
            this.isDone = isDone;
            this.owner = owner;
            this.task = task;
        }

        public bool IsCompleted => FrameLoop.IsOwnerAlive(owner) && isDone();

        public void OnCompleted(Action continuation)
        {
            FrameLoop.Schedule(isDone, owner, continuation);
        }

        // Rethrows the awaited task's exception, if it failed.
        public void GetResult()
        {
            task?.GetAwaiter().GetResult();
        }
    }
}
