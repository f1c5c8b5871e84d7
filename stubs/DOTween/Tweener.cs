// Stand-in for DOTween's Tweener (DG.Tweening, not available here): a tween of one value from a start to an end.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }

        // Swaps the ends: the target jumps to the given end value at once and tweens back to its current value.
        internal abstract void MakeFrom();
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;
        private T endValue;

        public ValueTweener(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp) : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float easedProgress)
        {
            setter(lerp(startValue, endValue, easedProgress));
        }

        internal override void MakeFrom()
        {
            startValue = endValue;
            endValue = getter();
            started = true;
            setter(startValue);
        }
    }
}
