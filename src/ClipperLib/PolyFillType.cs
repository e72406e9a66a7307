/*
 * Fill rules that decide which regions of a polygon count as inside.
 */
namespace ClipperLib
{
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };
}
