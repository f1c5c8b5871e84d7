// Stand-in for Clipper 6's JoinType (ClipperLib, not available here): how offset corners are joined.
// The framework Vo maps it onto the served Clipper2 package's JoinType (Square, Round, Miter).
namespace ClipperLib
{
    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    }
}
