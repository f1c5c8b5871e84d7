// Stand-in for the maker's framework Vo (not published): FloatRange, a serialized min..max pair of floats.
using System;

namespace Vo
{
    [Serializable]
    public class FloatRange
    {
        public float min;
        public float max;

        public FloatRange()
        {
        }

        public FloatRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
