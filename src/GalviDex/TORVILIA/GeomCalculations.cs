/*
 * Static helpers for 3D point distance and for angles in degrees. The trigonometric helpers take
 * degrees and convert to radians before calling Math.
 */
using System;

namespace GalviDex.TORVILIA
{
    class GeomCalculations
    {
        public static double DistancePtToPt(GeomPoint StartPoint, GeomPoint EndPoint)
        {
            double dX = 0;
            double dY = 0;
            double dZ = 0;
            dX = EndPoint.X - StartPoint.X;
            dY = EndPoint.Y - StartPoint.Y;
            dZ = EndPoint.Z - StartPoint.Z;
            return System.Math.Sqrt(Math.Abs(dX * dX + dY * dY + dZ * dZ));
        }

        /// <summary>
        /// Computes the angle from the X axis to the specified XY coordinates, and returns the result in degrees
        /// </summary>
        /// <param name="Y">Y coordinate</param>
        /// <param name="X">X Coordinate</param>
        /// <returns>Calculated angle</returns>
        public static double Atand(double Y, double X)
        {
            double dResult = 0;
            // Atand2 gives values in (-180, 180], and adding 360 to negatives maps them to [0,
            // 360). For example, (Y -1, X -1) gives -135, which becomes 225.
            dResult = Atand2(Y, X);
            if (dResult < 0)
            {
                dResult = dResult + 360;
            }
            return dResult;
        }

        /// <summary>
        /// Degrees from the X axis to (X, Y), with explicit cases. |X| below 1E-8 gives 90 for Y
        /// &gt; 0 and -90 otherwise, including (0, 0). For negative X, atan(Y/X) is shifted by 180.
        /// Example: Y 1, X -1 gives -45 + 180 = 135.
        /// </summary>
        public static double Atand2(double Y, double X)
        {
            double dResult = 0;
            if (Math.Abs(X) < 0.00000001)
            {
                if (Y > 0)
                {
                    dResult = 90;
                }
                else
                {
                    dResult = -90;
                }
            }
            else if (X > 0)
            {
                if (Math.Abs(Y) < 0.00000001)
                {
                    dResult = 0;
                }
                else
                {
                    dResult = Math.Atan(Y / X) * 180 / Math.PI;
                }
            }
            else if (Math.Abs(Y) < 0.00000001) // no optimization, if y==0, x<0, ret val 180 
            {
                dResult = 180;
            }
            else if (Y >= 0)
            {
                dResult = Math.Atan(Y / X) * 180 / Math.PI + 180;
            }
            else
            {
                dResult = Math.Atan(Y / X) * 180 / Math.PI - 180;
            }
            return dResult;
        }

        public static double SinD(double p)
        {
            return Math.Sin(p * Math.PI / 180);
        }

        public static double CosD(double p)
        {
            return Math.Cos(p * Math.PI / 180);
        }

        public static double Deg2Rad(double p)
        {
            // Example: 180 gives π.
            return p * Math.PI / 180;
        }

        public static double Rad2Deg(double p)
        {
            return p * 180 / Math.PI;
        }
    }
}
