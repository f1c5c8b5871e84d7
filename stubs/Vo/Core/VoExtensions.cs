// Stand-in for the maker's framework Vo (not published): extension methods on collections, colours, floats,
// vectors and RSG promises.
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine;

namespace Vo
{
    public static class VoExtensions
    {
        // A random element, or the default value when there is none.
        public static T PickRandom<T>(this IEnumerable<T> items)
        {
            List<T> list = items.ToList();
            return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
        }

        // A random element among those the filter accepts, or the default value when there is none.
        public static T PickRandom<T>(this IEnumerable<T> items, Func<T, bool> filter)
        {
            return items.Where(filter).PickRandom();
        }

        // A shuffled copy (Fisher-Yates); the source is left as it is.
        public static List<T> ShuffleList<T>(this IEnumerable<T> items)
        {
            List<T> list = items.ToList();
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
            return list;
        }

        // The colour with its alpha scaled by alpha.
        public static Color Alpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, color.a * alpha);
        }

        // The colour with its alpha replaced by alpha.
        public static Color HardAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        // Elastic ease out: overshoots and settles at 1, t in [0, 1].
        public static float SmoothOutElastic(this float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            const float period = 2f * Mathf.PI / 3f;
            return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * period) + 1f;
        }

        // Linear interpolation that does not clamp t.
        public static float FreeLerp(this float from, float to, float t)
        {
            return from + (to - from) * t;
        }

        public static float GetAngle(this Vector2 vector)
        {
            return VoHelp2D.GetAngle(vector);
        }

        // The index wrapped into [0, count).
        public static int WrapCount(this int index, int count)
        {
            return VoHelp.WrapCount(index, count);
        }

        public static float WrapAngle(this float angle)
        {
            return VoHelp.WrapAngle(angle);
        }

        public static bool IsPending(this Promise promise)
        {
            return promise.CurState == PromiseState.Pending;
        }
    }
}
