// Stand-in for UnityAsync's extension methods (UnityAsync package, not available here): a plain Task bound to an
// owner (its continuation runs in the frame loop and is dropped once the owner is destroyed), and awaiting a
// CustomYieldInstruction (such as a tween's WaitForCompletion) until it stops waiting.
using System.Threading.Tasks;
using UnityEngine;

namespace UnityAsync
{
    public static class AwaitExtensions
    {
        public static ConfiguredAwait ConfigureAwait(this Task task, UnityEngine.Object owner)
        {
            return new ConfiguredAwait(() => task.IsCompleted, owner, task);
        }

        public static FrameAwaiter GetAwaiter(this CustomYieldInstruction instruction)
        {
            return new FrameAwaiter(() => !instruction.keepWaiting, null, null);
        }
    }
}
