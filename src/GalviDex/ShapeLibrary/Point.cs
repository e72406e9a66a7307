using System;

namespace GalviDex.ShapeLibrary
{
    /// <summary>
    /// A point of a tool outline: x runs along the tool axis, y is the radius.
    /// </summary>
    public class Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// A new point at the origin each time, so that no caller can move a shared one.
        /// </summary>
        public static Point Zero
        {
            get { return new Point(0, 0); }
        }

        /// <summary>
        /// The point at distance r from this one in the direction phi (radians).
        /// </summary>
        public Point PolarToPoint(double r, double phi)
        {
            return new Point(x + r * Math.Cos(phi), y + r * Math.Sin(phi));
        }

        public bool TolerantEquals(Point p)
        {
            return x.TolerantEquals(p.x) && y.TolerantEquals(p.y);
        }

        public override bool Equals(object obj)
        {
            Point p = obj as Point;
            return (p != null) && (p.x == x) && (p.y == y);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() * 31);
        }

        public override string ToString()
        {
            return string.Format("({0}/{1})", x, y);
        }
    }
}
