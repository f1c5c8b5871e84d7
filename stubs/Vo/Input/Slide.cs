// Stand-in for the maker's framework Vo (not published): Slide, one pointer slide as VoInput reports it:
// its phase and the pointer's current screen position (pixels).
using UnityEngine;

namespace Vo
{
    public class Slide
    {
        public SlideState state { get; internal set; }
        public Vector2 curPos { get; internal set; }
    }
}
