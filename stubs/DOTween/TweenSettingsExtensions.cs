// Stand-in for DOTween's tween settings extensions (DG.Tweening, not available here): ease, from-mode and
// completion callback, chainable.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        // The given end value becomes the start: the target is set to it now and tweens back to its current value.
        public static T From<T>(this T tweener) where T : Tweener
        {
            tweener.MakeFrom();
            return tweener;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
