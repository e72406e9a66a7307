/*
 * Corner styles for joining offset segments: square, round or miter.
 */
namespace ClipperLib
{
    public enum JoinType { jtSquare, jtRound, jtMiter };
}
