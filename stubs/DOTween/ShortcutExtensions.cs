// Stand-in for DOTween's shortcut extensions (DG.Tweening, not available here): tweens of a Transform's
// position and scale and of a SpriteRenderer's colour and alpha, targeting that component.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// No snapping argument, unlike DOTween's DOMove, which takes an optional one.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, value => target.position = value,
                endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, value => target.localScale = value,
                endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, value => target.color = value,
                endValue, duration, LerpColor);
        }

        // Tweens only the alpha; the colour's other channels stay whatever they are meanwhile.
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, value =>
                {
                    Color color = target.color;
                    color.a = value;
                    target.color = color;
                },
                endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }
}
