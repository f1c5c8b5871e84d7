// Stand-in for the maker's framework Vo (not published): IntRange, a serialized min..max pair of ints
// (max inclusive: callers draw with Random.Range(min, max + 1)).
using System;

namespace Vo
{
    [Serializable]
    public class IntRange
    {
        public int min;
        public int max;

        public IntRange()
        {
        }

        public IntRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
