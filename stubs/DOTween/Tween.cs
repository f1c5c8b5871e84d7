// Stand-in for DOTween's Tween (DG.Tweening, not available here): the base of every tween.
// A tween is advanced by TweenManager on each frame's EngineHost.onAnimate(deltaTime); it captures its start value
// on its first step, eases its progress, and at the end sets the end value, calls OnComplete and signals the waiters.
// A tween whose target is destroyed (== null under Unity's rule) is killed.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly UnityEngine.Object target;
        internal readonly bool hasTarget;
        internal readonly float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal bool isActive = true;
        internal TweenCallback onComplete;

        private TaskCompletionSource completion;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            TweenManager.Add(this);
        }

        // Reads the value the tween starts from.
        internal abstract void Begin();

        // Writes the value at eased progress (0 = start, 1 = end).
        internal abstract void Apply(float easedProgress);

        internal void Step(float deltaTime)
        {
            if (!isActive)
            {
                return;
            }
            if (hasTarget && target == null)
            {
                KillTween(false);
                return;
            }

            try
            {
                if (!started)
                {
                    Begin();
                    started = true;
                }

                elapsed += deltaTime;
                bool done = elapsed >= duration;
                float t = done ? 1f : elapsed / duration;
                Apply(EaseCurves.Evaluate(ease, t));

                if (done)
                {
                    Finish();
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                KillTween(false);
            }
        }

        internal void KillTween(bool complete)
        {
            if (!isActive)
            {
                return;
            }
            if (complete && !(hasTarget && target == null))
            {
                if (!started)
                {
                    Begin();
                    started = true;
                }
                Apply(EaseCurves.Evaluate(ease, 1f));
                Finish();
                return;
            }
            isActive = false;
            completion?.TrySetResult();
        }

        private void Finish()
        {
            isActive = false;
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            completion?.TrySetResult();
        }

        // A task that completes once the tween has completed or has been killed.
        internal Task WhenDone()
        {
            if (!isActive)
            {
                return Task.CompletedTask;
            }
            if (completion == null)
            {
                completion = new TaskCompletionSource();
            }
            return completion.Task;
        }
    }
}
