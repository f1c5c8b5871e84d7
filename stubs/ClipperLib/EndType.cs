// Stand-in for Clipper 6's EndType (ClipperLib, not available here): whether an offset path is a closed polygon,
// a closed line or an open line with butt, square or round ends.
// The framework Vo maps it onto the served Clipper2 package's EndType (Polygon, Joined, Butt, Square, Round).
namespace ClipperLib
{
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    }
}
