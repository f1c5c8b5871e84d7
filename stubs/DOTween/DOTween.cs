// Stand-in for DOTween's static DOTween class (DG.Tweening, not available here): generic tweens of any value
// through a getter and a setter.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Tweens a float from the getter's value (read when the tween starts) to endValue over duration seconds.
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }
}
