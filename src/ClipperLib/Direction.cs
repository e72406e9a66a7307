/*
 * Direction of travel along an edge: right to left or left to right.
 */
using System;

namespace ClipperLib
{
    using long64 = System.Int64;
    internal enum Direction { dRightToLeft, dLeftToRight };
}
