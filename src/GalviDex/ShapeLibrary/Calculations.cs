/*
 * Tolerance-based equality for doubles that mixes absolute and relative error.
 */
using System;

namespace GalviDex.ShapeLibrary
{
    public static class Calculations
    {
        const double defaultTolerance = 1E-06;
        public static bool TolerantEquals(this double a, double b, double tolerance = defaultTolerance, bool useDoubleEpsilon = true)
        {
            //http://floating-point-gui.de/errors/comparison/
            double absA = Math.Abs(a);
            double absB = Math.Abs(b);
            var diff = Math.Abs(a - b);

            if (a == b) 
            {
                return true;
            }

            // A zero on either side, or a difference below Double.Epsilon (below tolerance if
            // useDoubleEpsilon is false), uses the absolute test. Otherwise the relative test
            // applies: 1000 vs 1000.0005 gives 0.0005 / 2000.0005 ≈ 2.5E-07, so true.
            if (  a == 0 || b == 0 || diff < (useDoubleEpsilon ? Double.Epsilon : tolerance))
            {
                return (diff < tolerance);
            }

            // use relative error
            return (diff / (absA + absB) < tolerance);
        }
    }
}
