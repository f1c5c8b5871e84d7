// Stand-in for the maker's framework Vo (not published): VoHelp, small numeric helpers (wrapping, easing,
// inverse lerp, random ranges, colour to hex).
using UnityEngine;

namespace Vo
{
    public static class VoHelp
    {
        // Wraps value into [min, max).
        public static int Wrap(int value, int min, int max)
        {
            int range = max - min;
            if (range <= 0)
            {
                return min;
            }
            int offset = (value - min) % range;
            if (offset < 0)
            {
                offset += range;
            }
            return min + offset;
        }

        // Wraps index into [0, count).
        public static int WrapCount(int index, int count)
        {
            return Wrap(index, 0, count);
        }

        // Wraps an angle in degrees into [0, 360).
        public static float WrapAngle(float angle)
        {
            float wrapped = angle % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }
            if (wrapped >= 360f)
            {
                wrapped -= 360f;
            }
            return wrapped == 0f ? 0f : wrapped;
        }

        // The colour as RRGGBB hex digits, without a leading '#'.
        public static string ColorToHex(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        private static int ToByte(float channel)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
        }

        // A random value between the range's min and max.
        public static float Range(FloatRange range)
        {
            return Random.Range(range.min, range.max);
        }

        // Per component, where value lies between min (0) and max (1).
        public static Vector2 Delerp(Vector2 min, Vector2 max, Vector2 value)
        {
            return new Vector2(Delerp(min.x, max.x, value.x), Delerp(min.y, max.y, value.y));
        }

        private static float Delerp(float min, float max, float value)
        {
            float range = max - min;
            return range == 0f ? 0f : (value - min) / range;
        }

        // Ease in (slow start), t in [0, 1].
        public static float SmoothIn(float t)
        {
            return t * t;
        }

        // Ease out (slow end), t in [0, 1].
        public static float SmoothOut(float t)
        {
            float inverse = 1f - t;
            return 1f - inverse * inverse;
        }

        public static bool IsClose(Vector2 a, Vector2 b, float tolerance)
        {
            return (a - b).sqrMagnitude <= tolerance * tolerance;
        }
    }
}
