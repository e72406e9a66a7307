/*
 * How path ends are treated when offsetting, for closed or open paths.
 */
namespace ClipperLib
{
    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };
}
