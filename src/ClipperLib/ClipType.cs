/*
 * Boolean operations a clip can apply, numbered 0 to 3.
 */
namespace ClipperLib
{
    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor
    };
}
