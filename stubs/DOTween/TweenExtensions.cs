// Stand-in for DOTween's tween control extensions (DG.Tweening, not available here): kill a tween, and wait for
// its end from a coroutine (WaitForCompletion) or an async method (AsyncWaitForCompletion). Both waits also end
// when the tween is killed.
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween where it is, or with complete = true first sets its end value and calls OnComplete.
        public static void Kill(this Tween tween, bool complete = false)
        {
            tween.KillTween(complete);
        }

        // For `yield return` in a coroutine (and `await` through UnityAsync): waits while the tween is playing.
        public static CustomYieldInstruction WaitForCompletion(this Tween tween)
        {
            return new TweenCompletionWait(tween);
        }

        public static Task AsyncWaitForCompletion(this Tween tween)
        {
            return tween.WhenDone();
        }

        private sealed class TweenCompletionWait : CustomYieldInstruction
        {
            private readonly Tween tween;

            public TweenCompletionWait(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting => tween.isActive;
        }
    }
}
