using System;

namespace GalviDex.ShapeLibrary
{
    /// <summary>
    /// One segment of a tool outline: a line from p1 to p2, or an arc around mid with radius rad
    /// from angle sa to ea (radians, counter-clockwise) travelled from p1 to p2.
    /// The .geo reader fills the public fields by reflection (KEY = field name in upper case), so
    /// every public int or enum field is a mandatory key and every other public field a double.
    /// </summary>
    public class GEOEntity
    {
        public GEOType type;
        public GEOIsCut iscut;
        public double p1x;
        public double p1y;
        public double p2x;
        public double p2y;
        public double midx;
        public double midy;
        public double rad;
        public double sa;
        public double ea;

        public GEOEntity()
        {
        }

        public GEOEntity(GEOType type, GEOIsCut iscut)
        {
            this.type = type;
            this.iscut = iscut;
        }

        public static GEOEntity NewCuttingLine()
        {
            return new GEOEntity(GEOType.line, GEOIsCut.cutter);
        }

        public static GEOEntity NewShankLine()
        {
            return new GEOEntity(GEOType.line, GEOIsCut.shank);
        }

        public Point startPoint
        {
            get { return new Point(p1x, p1y); }
            set { p1x = value.x; p1y = value.y; }
        }

        public Point endPoint
        {
            get { return new Point(p2x, p2y); }
            set { p2x = value.x; p2y = value.y; }
        }

        public Point midPoint
        {
            get { return new Point(midx, midy); }
            set { midx = value.x; midy = value.y; }
        }

        public Point pointOnArc { get; set; }

        public bool IsGeoStartPoint
        {
            get { return type == GEOType.point; }
        }

        public bool IsHorizontalLine
        {
            get { return (type == GEOType.line) && p1y.TolerantEquals(p2y); }
        }

        public bool IsVerticalLine
        {
            get { return (type == GEOType.line) && p1x.TolerantEquals(p2x); }
        }

        public double HorizontalLength
        {
            get { return Math.Abs(p2x - p1x); }
        }

        /// <summary>
        /// Line length, or for an arc the radius times the counter-clockwise sweep from sa to ea.
        /// </summary>
        public double Length
        {
            get
            {
                switch (type)
                {
                    case GEOType.point:
                        return 0;
                    case GEOType.circle:
                        double sweep = ea - sa;
                        while (sweep < 0)
                            sweep += 2 * Math.PI;
                        return Math.Abs(rad) * sweep;
                    default:
                        return Math.Sqrt((p2x - p1x) * (p2x - p1x) + (p2y - p1y) * (p2y - p1y));
                }
            }
        }

        /// <summary>
        /// Direction of travel at the start point, in radians (range of atan2).
        /// </summary>
        public double startPointAngle
        {
            get { return TangentAngle(p1x, p1y); }
        }

        /// <summary>
        /// Direction of travel at the end point, in radians (range of atan2).
        /// </summary>
        public double endPointAngle
        {
            get { return TangentAngle(p2x, p2y); }
        }

        double TangentAngle(double px, double py)
        {
            if (type != GEOType.circle)
                return Math.Atan2(p2y - p1y, p2x - p1x);
            // The arc is travelled counter-clockwise when its start lies nearer the point at sa
            // than the point at ea.
            Point atSa = midPoint.PolarToPoint(rad, sa);
            Point atEa = midPoint.PolarToPoint(rad, ea);
            bool ccw = Distance(atSa) <= Distance(atEa);
            double phi = Math.Atan2(py - midy, px - midx) + (ccw ? 0.5 : -0.5) * Math.PI;
            return Math.Atan2(Math.Sin(phi), Math.Cos(phi));
        }

        double Distance(Point p)
        {
            return Math.Sqrt((p.x - p1x) * (p.x - p1x) + (p.y - p1y) * (p.y - p1y));
        }

        public GEOEntity Copy()
        {
            GEOEntity copy = (GEOEntity)MemberwiseClone();
            if (pointOnArc != null)
                copy.pointOnArc = new Point(pointOnArc.x, pointOnArc.y);
            return copy;
        }
    }
}
