// Stand-in for DOTween's Ease (DG.Tweening, not available here): the easing curves that the callers name.
// DOTween's default ease is OutQuad.
namespace DG.Tweening
{
    /// <summary>
    /// Three eases only; DOTween's Ease has many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InCubic,
        OutQuart
    }

    internal static class EaseCurves
    {
        // Maps linear progress t (0..1) through the curve (Robert Penner's equations, as DOTween uses them).
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutQuart:
                    float u = 1f - t;
                    return 1f - u * u * u * u;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(ease), ease, "Ease not supported");
            }
        }
    }
}
