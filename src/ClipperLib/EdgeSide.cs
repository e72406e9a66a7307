/*
 * Which side, left or right, an edge takes in the output.
 */
using System;

namespace ClipperLib
{
    using long64 = System.Int64;
    internal enum EdgeSide { esLeft, esRight };
}
