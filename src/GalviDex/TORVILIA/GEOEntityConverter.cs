/*
 * Maps one DXF line or arc to a GEOEntity for the shape library. The layer name chooses the cut
 * kind, and the geometry fills the start and end points. Arcs also get radius, centre, angles in
 * radians and a point on the arc. Z coordinates are dropped. Any other entity type throws
 * NotSupportedException.
 */
using System;
using GalviDex.ShapeLibrary;

namespace GalviDex.TORVILIA
{
    class GEOEntityConverter
    {
        public static GEOEntity Convert(DXFGeometryEntity entity)
        {
            GEOEntity result = new GEOEntity();

            // Names are matched exactly and case-sensitively; any other layer name leaves iscut as
            // GEOEntity sets it. A null layer throws NullReferenceException.
            switch (entity.layer.name)
            { 
                case "CUT":
                    result.iscut = GEOIsCut.cutter;
                    break;
                case "SHANK":
                    result.iscut = GEOIsCut.shank;
                    break;
                case "NOCUT":
                    result.iscut = GEOIsCut.adapter;
                    break;
            }

            if (entity is DxfLine)
            {
                DxfLine line1 = entity as DxfLine;

                result.startPoint = ConvertToPoint(line1.StartPoint);
                result.endPoint = ConvertToPoint(line1.EndPoint);
                result.type = GEOType.line;
                return result;
            }

            if (entity is DxfArc)
            {
                DxfArc arc1 = entity as DxfArc;

                result.startPoint = ConvertToPoint(arc1.StartPoint);
                result.endPoint = ConvertToPoint(arc1.EndPoint);
                result.rad = Math.Abs(arc1.Radius);
                result.midPoint = ConvertToPoint(arc1.CenterPoint);
                // sa and ea are stored in radians, while the mean-angle point below still works in
                // the arc's degrees.
                result.sa = GeomCalculations.Deg2Rad(arc1.StartAngle);
                result.ea = GeomCalculations.Deg2Rad(arc1.EndAngle);

                GeomPoint ptTemp = new GeomPoint();
                // The point at the mean angle; a span crossing 0°, e.g. 350° to 10°, turns it by
                // half a circle, to 0°, so that it lies on the arc.
                double meanAngle = (arc1.EndAngle + arc1.StartAngle) / 2 + (arc1.EndAngle < arc1.StartAngle ? 180 : 0);
                ptTemp.X = result.midPoint.x + Math.Abs(result.rad) * GeomCalculations.CosD(meanAngle);
                ptTemp.Y = result.midPoint.y + Math.Abs(result.rad) * GeomCalculations.SinD(meanAngle);

                result.pointOnArc = ConvertToPoint(ptTemp);

                result.type = GEOType.circle;
                return result;
            }

            throw new NotSupportedException("Only DxfLine and DxfArc are convertible");
        }

        private static ShapeLibrary.Point ConvertToPoint(GeomPoint gp)
        {
            return new ShapeLibrary.Point(gp.X, gp.Y);
        }
    }
}
