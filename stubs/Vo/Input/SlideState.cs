// Stand-in for the maker's framework Vo (not published): SlideState, the phase of a pointer slide (press,
// drag, release).
namespace Vo
{
    public enum SlideState
    {
        Start,
        Move,
        End
    }
}
