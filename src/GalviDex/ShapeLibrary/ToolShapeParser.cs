/*
 * Builds a tool outline as GEOEntity segments, either parsed from a text file of KEY=value blocks
 * each closed by an ENDEntity line or taken from a given list. It splits them by cut type into
 * Cutter, Shaft and Holder, while Tool keeps the full order. CalculateNonCuttingShape groups
 * Tool's segments before the first adapter into cutter and shank runs and joins them with new
 * lines that reach the X axis. It then caches Cutter, Shaft and Holder as one list. The other
 * public methods edit the three lists in place: they merge joined straight segments, drop
 * back-and-forth pairs, clamp negative y and reshape the holder groove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace GalviDex.ShapeLibrary
{
    public class ToolShapeParser
    {
        /// <summary>
        /// Runs are keyed 1, 2, 3… in Tool order, as GetShapeGroups adds them. FirstCutter and
        /// LastCutter index this[i] for every key from 1 to Count, so a gap in the keys throws
        /// KeyNotFoundException.
        /// </summary>
        protected class NonCuttingGeometry : Dictionary<int, GeoList>
        {
            public List<CutGeoList> CuttingShapes
            {
                get
                {
                    List<CutGeoList> cutShapes = new List<CutGeoList>();
                    foreach (GeoList geoList in this.Values)
                    {
                        if (geoList is CutGeoList)
                            cutShapes.Add(geoList as CutGeoList);
                    }
                    return cutShapes;
                }
            }
            public CutGeoList FirstCutter()
            {
                int i;
                return FirstCutter(out i);
            }
            /// <summary>
            /// Scans the keys upward. With no cutter run it returns null and index ends at Count +
            /// 1; for {1: shank, 2: cutter} it returns run 2 with index 2.
            /// </summary>
            public CutGeoList FirstCutter(out int index)
            {
                CutGeoList firstCutter = null;
                int i;
                for (i = 1; i <= this.Count; i++)
                {
                    if (this[i] is CutGeoList)
                    {
                        firstCutter = this[i] as CutGeoList;
                        break;
                    }
                }
                index = i;
                return firstCutter;
            }
            public CutGeoList LastCutter()
            {
                CutGeoList lastCutter = null;
                for (int i = this.Count; i > 0; i--)
                {
                    if (this[i] is CutGeoList)
                    {
                        lastCutter = this[i] as CutGeoList;
                        break;
                    }
                }
                return lastCutter;
            }
            public List<ShankGeoList> ShankShapes
            {
                get {
                    List<ShankGeoList> shankShapes = new List<ShankGeoList>();
                    foreach (GeoList geoList in this.Values)
                    {
                        if (geoList is ShankGeoList)
                            shankShapes.Add(geoList as ShankGeoList);
                    }
                    return shankShapes;
                }
            }
        }
        /// <summary>
        /// A list of segments of one cut type. The properties read the outline from the first
        /// segment's start and the last segment's end.
        /// </summary>
        public abstract class GeoList : List<GEOEntity>
        {
            public int IsCut { get; private set; }
            /// <summary>
            /// True only when every segment is horizontal. An empty list leaves the nullable unset,
            /// and .Value then throws InvalidOperationException.
            /// </summary>
            public bool IsHorizontalLine
            {
                get
                {
                    bool? IsHorLine = null; ;
                    foreach(GEOEntity geo in this)
                    {
                        if (IsHorLine.HasValue)
                            IsHorLine = IsHorLine.Value && geo.IsHorizontalLine; 
                        else
                            IsHorLine = geo.IsHorizontalLine;
                    }
                    return IsHorLine.Value;
                }
            }
            public double HorizontalLength
            {
                get
                {
                    double horizontalLength = 0;
                    foreach (GEOEntity geo in this)
                        horizontalLength += geo.HorizontalLength;
                    return horizontalLength;
                }
            }
            public GEOEntity EndGeo
            {
                get { return (this.Count == 0) ? null : this[this.Count - 1]; }
            }
            public GEOEntity StartGeo
            {
                get { return (this.Count == 0) ? null : this[0]; }
            }
            /// <summary>
            /// Builds a fresh line from the first start straight to the last end, typed cutter for
            /// a CutGeoList and shank otherwise. On an empty list StartGeo is null and this throws.
            /// </summary>
            public GEOEntity StartEndLine
            {
                get
                {
                    return new GEOEntity(GEOType.line, (this is CutGeoList)? GEOIsCut.cutter: GEOIsCut.shank)
                    { startPoint = this.StartGeo.startPoint,
                        endPoint = this.EndGeo.endPoint
                    };
                }
            }
            /// <summary>
            /// Largest y of any segment endpoint. Enumerable.Max throws on an empty list.
            /// </summary>
            public double MaxRadius()
            {
                return this.Max(e => Math.Max(e.p1y, e.p2y));
            }
            /// <summary>
            /// Both ends must lie on the axis. A lone segment with IsGeoStartPoint set is not
            /// counted as closed, and an empty list gives false.
            /// </summary>
            public bool ClosedWithXAxis {
                get
                {
                    if ((this.Count == 1) && (this[0].IsGeoStartPoint))
                        return false;
                    return ((this.Count > 0) && ((this.StartsAtXAxis) && (this.EndsAtXAxis)));
                }
            }
            public bool StartsAtXAxis
            {
                get
                {
                    // TolerantEquals against 0 always takes its absolute branch, so this tests |y|
                    // < 1E-06: y = 5E-07 passes, y = 2E-06 does not.
                    return (this.Count > 0) && (this.StartGeo.startPoint.y.TolerantEquals(0));
                   
                }
            }
            public bool EndsAtXAxis
            {
                get
                {
                    return (this.Count > 0) && (this.EndGeo.endPoint.y.TolerantEquals(0));
                }
            }
            
            /// <summary>
            /// Maps a cut type to a new empty run. Adapter and any other type give null, and
            /// GetShapeGroups stops at the first adapter before asking for one.
            /// </summary>
            public static GeoList GetInstanceByCutType(GEOIsCut iscut)
            {
                switch (iscut)
                {
                    case GEOIsCut.cutter:
                        return new CutGeoList();
                    case GEOIsCut.shank:
                        return new ShankGeoList();
                    default:
                        return null;
                }
            }
        }
        public class CutGeoList : GeoList { }
        /// <summary>
        /// A shank run can produce a chain of points offset by PointRadius.
        /// CreateNonCuttingCAMShape joins these points with cutting lines in place of a shank that
        /// lies between two cutter runs.
        /// </summary>
        public class ShankGeoList : GeoList
        {        
            public List<Point> CutterPoints(double PointRadius)
            {
                List<Point> cutterPoints = new List<Point>();
                double phi1, phi2;
                // A single segment yields one point off its midpoint at startPointAngle + π/2.
                // With the two end points added below, that makes three points.
                if (this.Count == 1)
                {
                    phi1 = this[0].startPointAngle;
                    phi2 = phi1 + 0.5 * Math.PI;
                    cutterPoints.Add(new Point((this[0].p1x + this[0].p2x) / 2, (this[0].p1y + this[0].p2y) / 2).PolarToPoint(PointRadius, phi2));                        
                }
                else
                {
                    // One point per joint between neighbours, so n segments give n − 1 here and n
                    // + 1 overall. The turn from endPointAngle to the next startPointAngle is made
                    // non-negative by adding 2π, and the point's angle is half of 2π minus that
                    // turn, past the next start: end 0 and next start π/2 give 3π/4 + π/2 = 5π/4.
                    for (int i = 0; i < this.Count - 1; i++)
                    {
                        phi1 = this[i].endPointAngle;
                        double phi3 = this[i + 1].startPointAngle;
                        phi2 = phi3 - phi1;
                        if (phi2 < 0)
                            phi2 = 2 * Math.PI + phi2;
                        phi2 = (2 * Math.PI - phi2) / 2 + phi3;
                        cutterPoints.Add(this[i].endPoint.PolarToPoint(PointRadius, phi2));
                    }
                }
                // The outer points sit at the run's start, turned +π/4 from its start angle, and
                // at its end, turned −π/4 from its end angle. The start point is inserted at the
                // front so the chain runs from start to end.
                phi1 = this.StartGeo.startPointAngle;
                phi2 = phi1 + 0.25 * Math.PI;
                cutterPoints.Insert(0, StartGeo.startPoint.PolarToPoint(PointRadius, phi2));
                phi2 = EndGeo.endPointAngle - 0.25 * Math.PI;
                cutterPoints.Add(EndGeo.endPoint.PolarToPoint(PointRadius, phi2));
                return cutterPoints;
            }
        }
        /// <summary>
        /// CreateNonCuttingCAMShape may replace Cutter and Shaft with new lists, so a reference to
        /// either taken earlier can stay on the old list. Holder is only edited in place.
        /// </summary>
        public CutGeoList Cutter;
        public ShankGeoList Shaft;
        public List<GEOEntity> Holder;
        /// <summary>
        /// Every segment in input order. The file constructor adds each parsed block here,
        /// including zero-length ones and other ISCUT values, while the list constructor keeps the
        /// caller's list itself.
        /// </summary>
        protected List<GEOEntity> Tool;
        /// <summary>
        /// Filled by the first CalculateNonCuttingShape call. It is its own list, so later removals
        /// from Cutter, Shaft or Holder don't show in it, though changes to the shared segments do.
        /// </summary>
        protected List<GEOEntity> NonCuttingToolShape;


        /// <summary>
        /// A new list on each call, with Shaft segments before Holder ones; the segments themselves
        /// are shared.
        /// </summary>
        public List<GEOEntity> ShaftHolder
        {
            get {
                List<GEOEntity> fullShaft = new List<GEOEntity>(Shaft);
                fullShaft.AddRange(Holder);
                return fullShaft;
            }
        }
        /// <summary>
        /// A missing file throws from File.OpenText. Lines collect until an exact ENDEntity line
        /// hands the block to parseElement, so lines after the last ENDEntity are never parsed. The
        /// finally block closes the reader even when a block fails to parse.
        /// </summary>
        public ToolShapeParser(String filePath)
        {
            StreamReader strReader = File.OpenText(filePath);
            List<String> element = new List<string>();
            Cutter = new CutGeoList();
            Holder = new List<GEOEntity>();
            Shaft = new ShankGeoList();
            Tool = new List<GEOEntity>();
            try
            {
                while (strReader.Peek() >= 0)
                {
                    String elem = strReader.ReadLine();
                    if (elem.Equals("ENDEntity"))
                    {
                        parseElement(element);
                        element = new List<string>();
                    }
                    else
                    {
                        element.Add(elem);
                    }
                }
            }
            finally
            {
                strReader.Close();
            }
        }
        /// <summary>
        /// Sorts by iscut only, so segments of any other cut type stay in Tool but in none of the
        /// three lists. Tool is the caller's list, so GetShapeGroups later sees any changes the
        /// caller makes to it.
        /// </summary>
        public ToolShapeParser(List<GEOEntity> toolShape)
        {
            Cutter = new CutGeoList();
            Holder = new List<GEOEntity>();
            Shaft = new ShankGeoList();
            this.Tool = toolShape;
            foreach(GEOEntity ge in toolShape)
            {
                switch(ge.iscut)
                {
                    case GEOIsCut.cutter:
                        Cutter.Add(ge);
                        break;
                    case GEOIsCut.shank:
                        Shaft.Add(ge);
                        break;
                    case GEOIsCut.adapter:
                        Holder.Add(ge);
                        break;
                }
            }

        }
        /// <summary>
        /// True when the cutter run is closed on the axis (within 1E-06) and either the shaft or
        /// the first holder segment starts on it. An empty Cutter gives false.
        /// </summary>
        public bool IsNonCutting
        {
            get {
                return Cutter.ClosedWithXAxis && 
                        ((Shaft.StartsAtXAxis) || ((Holder.Count > 0) && (Holder[0].p1y.TolerantEquals(0))));
            }
        }
        /// <summary>
        /// Groups come from Tool, so segments removed from Cutter or Shaft beforehand still take
        /// part, and in the cutter cases the rebuilt lists replace them. Later calls return the
        /// cached list.
        /// </summary>
        public List<GEOEntity> CalculateNonCuttingShape()
        {
            if (this.NonCuttingToolShape == null)
            {
                NonCuttingGeometry shapeGroups = GetShapeGroups();
                if (shapeGroups.Count >= 1)
                    CreateNonCuttingCAMShape(shapeGroups);
                // Runs on the rebuilt Shaft and Holder, including the connecting lines the rebuild
                // added to them.
                CheckShaftHolderCutTypes();
                NonCuttingToolShape = new List<GEOEntity>(Cutter);
                NonCuttingToolShape.AddRange(Shaft);
                NonCuttingToolShape.AddRange(Holder);
            }
            return NonCuttingToolShape;
        }
        /// <summary>
        /// Walks Shaft then Holder as one sequence and stops at the first segment with cut type
        /// none. A segment whose x ends are exactly equal takes the type of the segment before it
        /// when it runs downward (p1y &gt; p2y) and is not first; otherwise it takes the type of
        /// the segment after it, if there is one. Changes land on the shared segments in order, so
        /// a type just copied can pass on to the next vertical.
        /// </summary>
        void CheckShaftHolderCutTypes()
        {
           
            List<GEOEntity> Tools = new List<GEOEntity>(this.Shaft);
            Tools.AddRange(this.Holder);
            for (int i = 0; i < Tools.Count; i++)
            {
                if (Tools[i].iscut == GEOIsCut.none)
                    break;
                if (Tools[i].p1x == Tools[i].p2x)
                {
                    if ((Tools[i].p1y > Tools[i].p2y) && (i > 0))
                        Tools[i].iscut = Tools[i - 1].iscut;
                    else
                        if (i < Tools.Count - 1)
                        Tools[i].iscut = Tools[i + 1].iscut;
                }
            }
        }      
        /// <summary>
        /// Picks one of three rebuilds by the number of cutter runs: two or more, exactly one, or
        /// none. With none, only a shaft start off the axis is changed.
        /// </summary>
        protected virtual void CreateNonCuttingCAMShape(NonCuttingGeometry ShapeGroups)
        {
            if (ShapeGroups.CuttingShapes.Count > 1)
            {
                // Offset radius for CutterPoints: 1% of the largest y in any group, at least 0.1.
                // A max y of 25 gives 0.25; a max y of 5 gives 0.1.
                double pointRadius = Math.Max(ShapeGroups.Values.Max((sg) => sg.MaxRadius()) / 100, 0.1);
                CutGeoList previousCutter = null;
                CutGeoList lastCutter = ShapeGroups.LastCutter();
                CutGeoList firstCutter = ShapeGroups.FirstCutter();
                CutGeoList cuttingPoints = new CutGeoList();
                GEOEntity geo = new GEOEntity();
                // Groups alternate between cutter and shank, so the group after a cutter at i is
                // its shank, and stopping at Count − 2 keeps i + 1 a valid key. When a cutter
                // follows at i + 2, a line joins the last offset point to its start, and the extra
                // i++ makes the next pass start at that cutter. The final cutter, which the loop
                // can't reach, is the one held in previousCutter.
                for (int i = 1; i < ShapeGroups.Count - 1; i++)
                {
                    if (ShapeGroups[i] is CutGeoList)
                    {
                        if (ShapeGroups[i] == firstCutter)
                        {
                            // Only a first cutter that starts above y = 0 gets a leading line up
                            // from the axis. Its foot lies 90% of the way from the last cutter's
                            // end x toward the first cutter's start x: start x 0 and last end x
                            // −20 give offset 18 and foot x −2. The offset falls to 1E-06 when the
                            // last end is not left of the first start.
                            if (ShapeGroups[i].StartGeo.p1y > 0)
                            {
                                double axisOffset = Math.Max((lastCutter.EndGeo.p2x - firstCutter.StartGeo.p1x) * -1 * 0.9, 0.000001);
                                GEOEntity g1 = firstCutter.StartGeo;
                                GEOEntity line = GEOEntity.NewCuttingLine();
                                line.startPoint = new Point(lastCutter.EndGeo.p2x + axisOffset, 0);
                                line.endPoint = g1.startPoint;
                                cuttingPoints.Insert(0, line);
                            }
                        }
                        CutGeoList currentCutter = ShapeGroups[i] as CutGeoList;
                        cuttingPoints.AddRange(currentCutter);
                        // The shank after this cutter becomes a chain of cutting lines: one from
                        // the cutter's end to the first offset point, then one from each point to
                        // the next.
                        List<Point> shankPoints = (ShapeGroups[i + 1] as ShankGeoList).CutterPoints(pointRadius);
                        geo = GEOEntity.NewCuttingLine();
                        geo.startPoint = currentCutter.EndGeo.endPoint;
                        geo.endPoint = shankPoints[0];
                        cuttingPoints.Add(geo);
                        for (int j = 0; j < shankPoints.Count - 1; j++)
                        {
                            geo = GEOEntity.NewCuttingLine();
                            geo.startPoint = shankPoints[j];
                            geo.endPoint = shankPoints[j + 1];
                            cuttingPoints.Add(geo);
                        }
                        if (ShapeGroups.ContainsKey(i + 2))
                        {
                            previousCutter = ShapeGroups[i + 2] as CutGeoList;
                            geo = GEOEntity.NewCuttingLine();
                            geo.startPoint = (shankPoints[shankPoints.Count - 1]);
                            geo.endPoint = previousCutter.StartGeo.startPoint;
                            cuttingPoints.Add(geo);
                            i++;
                        }
                    }
                }
                // Appends the cutter reached by the last join, then a closing line from the last
                // cutter's end straight down to y = 0 at the same x.
                cuttingPoints.AddRange(previousCutter);
                GEOEntity g2 = lastCutter.EndGeo;
                geo = GEOEntity.NewCuttingLine();
                geo.startPoint = g2.endPoint;
                geo.endPoint = new Point(g2.p2x, 0);
                cuttingPoints.Insert(cuttingPoints.Count, geo);
                this.Cutter = cuttingPoints;
                ShankGeoList tempShank = null;
                ShankGeoList lastShankGeo = null;
                ShankGeoList shankGeos = new ShankGeoList();
                GEOEntity firstGeoFromLastShank = new GEOEntity();
                // Rebuilds Shaft from the groups. For each cutter with a group before it, the
                // shank before it is followed by a line to (cutter end x, 0.001), then a line to
                // the start of the shank after it, and the i++ skips that shank. lastShankGeo
                // tracks the shank after the latest cutter and is appended whole at the end.
                for (int i = 1; i < ShapeGroups.Count; i++)
                {
                    if (ShapeGroups[i] is CutGeoList)
                    {
                        cuttingPoints = ShapeGroups[i] as CutGeoList;
                        // A cutter at key 1 has no shank before it. The shank then starts with a
                        // line rising from the axis to the cutter's end, and goes on with the
                        // shank after the cutter.
                        if (!ShapeGroups.ContainsKey(i - 1))
                        {
                            tempShank = new ShankGeoList();
                            GEOEntity l3 = GEOEntity.NewShankLine();
                            l3.startPoint = new Point(ShapeGroups[i].EndGeo.p2x, 0);
                            l3.endPoint = ShapeGroups[i].EndGeo.endPoint;
                            tempShank.Add(l3);
                            shankGeos.AddRange(tempShank);
                            lastShankGeo = ShapeGroups[i + 1] as ShankGeoList;
                        }
                        else
                        {
                            tempShank = ShapeGroups[i - 1] as ShankGeoList;
                            lastShankGeo = ShapeGroups[i + 1] as ShankGeoList;
                            firstGeoFromLastShank = lastShankGeo.StartGeo;
                            shankGeos.AddRange(tempShank);
                            GEOEntity lineNX = GEOEntity.NewShankLine();
                            lineNX.startPoint = shankGeos.EndGeo.endPoint;
                            lineNX.endPoint = new Point (cuttingPoints.EndGeo.p2x, 0.001);
                            shankGeos.Add(lineNX);

                            GEOEntity l1 = GEOEntity.NewShankLine();
                            l1.startPoint = lineNX.endPoint;
                            l1.endPoint = firstGeoFromLastShank.startPoint;
                            shankGeos.Add(l1); 
                            i++;
                        }
                    }
                }
                if (lastShankGeo != null)
                    shankGeos.AddRange(lastShankGeo);
                this.Shaft = shankGeos;
            }
            else if (ShapeGroups.CuttingShapes.Count == 1)
            {
                int index;
                CutGeoList currentCutter = ShapeGroups.FirstCutter(out index);
                ShankGeoList firstShankGeo = null;
                ShankGeoList secondShankGeo = null;
                if(ShapeGroups.ContainsKey(index -1))
                firstShankGeo = ShapeGroups[index - 1] as ShankGeoList;
                if(ShapeGroups.ContainsKey(index+1))
                secondShankGeo = ShapeGroups[index + 1] as ShankGeoList;
                // axisOffset is a tenth of the cutter's horizontal length, at least 1E-06. The
                // closing line starts as a vertical drop from the cutter's end to the axis.
                double axisOffset = Math.Max(currentCutter.HorizontalLength / 10, 0.000001);
                GEOEntity g1 = currentCutter.EndGeo;
                GEOEntity g2 = currentCutter.StartGeo;
                GEOEntity line = GEOEntity.NewCuttingLine();
                line.startPoint = g1.endPoint;
                line.endPoint = new Point(g1.p2x, 0);
                double delta_x, delta_y;
                // When the cutter ends right of where it starts, the drop is slanted instead. The
                // slope delta_y runs from the start point, shifted left by axisOffset, to the end,
                // and p2x moves by −end.y / delta_y. Start (0, 5), end (10, 2) and horizontal
                // length 10 give offset 1, delta_x 11, delta_y −3/11 and p2x ≈ 17.33.
                if ((g1.endPoint.x - g2.startPoint.x) > 0)
                {//special-case --> wrong shape - last point is not on the X-Axis! 
                    delta_x = g1.endPoint.x - (g2.startPoint.x - axisOffset);
                    delta_y = (g1.endPoint.y - g2.startPoint.y) / delta_x;
                    line.p2x = line.p2x - g1.endPoint.y / delta_y;
                }
                else
                    if (g2.startPoint.x <= g1.endPoint.x + axisOffset)
                        line.p2x -= axisOffset + axisOffset / 10;
                // Insert at Count appends the closing line. In the other branch, a start no more
                // than axisOffset right of the end moves the foot left by 1.1 × axisOffset: start
                // x 10, end x 10 and offset 1 give p2x 8.9.
                currentCutter.Insert(currentCutter.Count, line);
                ShankGeoList shankPoints = new ShankGeoList();
                // With a shank before the cutter, a line from the axis at line.p2x + axisOffset to
                // the cutter's start closes the cutter at the front. The shank then runs from its
                // own end to 0.001 above that point, along y = 0.001 to above the closing line's
                // foot, and up to the cutter's end.
                if (firstShankGeo != null)
                {
                    GEOEntity newStart = GEOEntity.NewCuttingLine();
                    newStart.startPoint = new Point(line.p2x + axisOffset, 0);
                    newStart.endPoint = g2.startPoint;
                    currentCutter.Insert(0, newStart);
                    shankPoints.AddRange(firstShankGeo);
                    GEOEntity l1 = GEOEntity.NewShankLine();
                    l1.startPoint = shankPoints.EndGeo.endPoint;
                    l1.endPoint = new Point(newStart.p1x, newStart.p1y + 0.001);
                    shankPoints.Add(l1);
                    GEOEntity l2 = GEOEntity.NewShankLine();
                    l2.startPoint = new Point(l1.p2x, 0.001);
                    l2.endPoint = new Point(line.p2x, 0.001);
                    shankPoints.Add(l2);
                    GEOEntity l3 = GEOEntity.NewShankLine();
                    l3.startPoint = new Point(line.p2x, line.p2y + 0.001);
                    l3.endPoint = line.startPoint;
                    shankPoints.Add(l3);
                }
                else
                  if (secondShankGeo != null)
                {

                    // With no shank before the cutter but one after it, the shaft starts with a
                    // line from the closing line's foot to that shank's start.
                    GEOEntity l1 = GEOEntity.NewShankLine();
                    l1.startPoint = line.endPoint;
                    l1.endPoint = secondShankGeo.StartGeo.startPoint;
                    shankPoints.Add(l1);
                }
                else if (Holder.Count > 0)
                {
                    // With no neighbouring shank, an adapter line from the cutter's new end (the
                    // foot on the axis) to the holder's start goes at the front of Holder itself.
                    GEOEntity l1 = new GEOEntity(GEOType.line, GEOIsCut.adapter);
                    l1.startPoint = currentCutter.EndGeo.endPoint;
                    l1.endPoint = Holder[0].startPoint;
                    Holder.Insert(0, l1);
                }
                // Shaft becomes the new lines followed by the shank after the cutter. It is empty
                // when neither neighbour exists.
                this.Cutter = currentCutter;
                if (secondShankGeo != null)
                    shankPoints.AddRange(secondShankGeo);
                this.Shaft = shankPoints;
            }
            else if (!Shaft.StartsAtXAxis)
            {
                // A shaft that starts off the axis gets a vertical lead-in from (its start x, 0).
                GEOEntity startLine = GEOEntity.NewShankLine();
                startLine.startPoint = new Point(Shaft.StartGeo.p1x, 0);
                startLine.endPoint = Shaft.StartGeo.startPoint;
                Shaft.Insert(0, startLine);
            }
        }
        /// <summary>
        /// Walks Tool in order, skips point segments without breaking a run, and stops at the first
        /// adapter segment. Each change of cut type opens a new group, keyed 1, 2, 3…: cutter,
        /// cutter, point, shank, cutter, adapter, cutter gives {1: [cutter, cutter], 2: [shank], 3:
        /// [cutter]}.
        /// </summary>
        protected NonCuttingGeometry GetShapeGroups()
        {
            NonCuttingGeometry shapeGroups = new NonCuttingGeometry();
            GEOEntity lastGeo = null;
            GeoList currentGeoGroup = null;
            int geoCutCounter = 0;
            foreach (GEOEntity geo in Tool)
            {
                if (geo.type != GEOType.point)
                {
                    if(geo.iscut == GEOIsCut.adapter)
                        break;
                    if ((lastGeo == null) || !(lastGeo.iscut == geo.iscut))
                    {
                        currentGeoGroup = GeoList.GetInstanceByCutType(geo.iscut);
                        shapeGroups.Add(++geoCutCounter, currentGeoGroup);
                    }
                    currentGeoGroup.Add(geo);
                    lastGeo = geo;
                }
            }
            return shapeGroups;
        }

        /// <summary>
        /// Each line must be KEY=value with a number in invariant culture. A line without '='
        /// throws IndexOutOfRangeException, and a repeated key throws ArgumentException. A value of
        /// exactly 1E-06 is read as 0.
        /// </summary>
        private void parseElement(List<string> elements)
        {
            String[] line;
            Dictionary<String, double> curElement = new Dictionary<String, double>();
            GEOEntity ge = new GEOEntity();
            foreach (String curLine in elements)
            {
                line = (curLine.Split('='));
                double val = Convert.ToDouble(line[1], CultureInfo.InvariantCulture);
                if (val == 1E-06)
                    val = 0.0;
                curElement.Add(line[0], val);
            }
            foreach (FieldInfo fieldInfo in ge.GetType().GetFields())
            {
                // Integer and enum fields must appear in the block, or a KeyNotFoundException is
                // thrown. Other fields are optional. Keys are matched against the field name in
                // upper case, whatever the culture, as GEOWriter writes them.
                if (fieldInfo.FieldType.Name.Equals("Int32") || fieldInfo.FieldType.IsEnum)
                {
                    // Convert.ToInt32 rounds the double to the nearest integer and rounds halves
                    // to even, so 2.5 stores 2 and 3.5 stores 4.
                    fieldInfo.SetValue(ge, Convert.ToInt32(curElement[fieldInfo.Name.ToUpperInvariant()]));
                }
                else
                {
                    if (curElement.ContainsKey(fieldInfo.Name.ToUpperInvariant()))
                        fieldInfo.SetValue(ge, curElement[fieldInfo.Name.ToUpperInvariant()]);
                }
            }
            // ISCUT 1, 2 or 3 puts the segment in Cutter, Shaft or Holder, but only when Length is
            // positive. Tool gets it either way.
            if (curElement["ISCUT"] == 1)
            {
                if(ge.Length > 0)
                Cutter.Add(ge); // Tool
            }
            else if (curElement["ISCUT"] == 2)
            {
                if (ge.Length > 0)
                Shaft.Add(ge); // Schaft
            }
            else if (curElement["ISCUT"] == 3)
            {
                if(ge.Length > 0)
                Holder.Add(ge); // Holder
            }
            Tool.Add(ge);

        }
        /// <summary>
        /// Needs at least five holder segments, or the indexer throws ArgumentOutOfRangeException.
        /// The third-from-last segment is stretched back to the fifth-from-last's start. Both
        /// RemoveAt calls use Count − 4 after each shrink, so they drop the original fourth- and
        /// fifth-from-last: a..g becomes a, b, e, f, g, with e starting where c did.
        /// </summary>
        public void straightenHolderGroove()
        {
            GEOEntity lastLine = Holder[Holder.Count - 3];
            lastLine.p1x = Holder[Holder.Count - 5].p1x;
            lastLine.p1y = Holder[Holder.Count - 5].p1y;
            Holder.RemoveAt(Holder.Count - 4);
            Holder.RemoveAt(Holder.Count - 4);
        }
        /// <summary>
        /// Cutter merges only among its line segments, so two lines with an arc between them are
        /// compared as neighbours but still need a matching end and start. Shaft and Holder are
        /// scanned whole. Removal comes after each scan because a List can't change during foreach.
        /// </summary>
        public void combineLines()
        {
            var cutLines = Cutter.FindAll(ge => ge.type == GEOType.line);
            foreach(GEOEntity geo in RemovableElementsOf(cutLines))
            {
                Cutter.Remove(geo);
            }            
            foreach (GEOEntity geo in RemovableElementsOf(Shaft))
            {
                Shaft.Remove(geo);
            }
            foreach (GEOEntity geo in RemovableElementsOf(Holder))
            {
                Holder.Remove(geo);
            }
        }

        /// <summary>
        /// Marks the earlier of two joined horizontal (or vertical) segments for removal and
        /// stretches the later one back to the earlier start, so chains collapse left to right:
        /// (0→1), (1→2), (2→3) leaves one segment 0→3. Segments change during the scan, so the
        /// returned ones must be removed or they overlap the stretched ones.
        /// </summary>
        List<GEOEntity> RemovableElementsOf(List<GEOEntity> shape)
        {
            GEOEntity lastGeo = null;
            List<GEOEntity> removableGeo = new List<GEOEntity>();
            foreach (GEOEntity geo in shape)
            {
                if (lastGeo != null)
                {
                    if (lastGeo.IsHorizontalLine && geo.IsHorizontalLine && lastGeo.endPoint.Equals(geo.startPoint)) 
                    {
                        geo.p1x = lastGeo.p1x;
                        removableGeo.Add(lastGeo);
                    }
                    else if (lastGeo.IsVerticalLine && geo.IsVerticalLine && lastGeo.endPoint.Equals(geo.startPoint))  
                    {
                        geo.p1y = lastGeo.p1y;
                        removableGeo.Add(lastGeo); 
                    }
                }
                lastGeo = geo;
            }
            return removableGeo;
        }

        /// <summary>
        /// The first pass drops both members of any neighbouring pair where the second exactly
        /// reverses the first (A→B then B→A), using exact == on coordinates.
        /// </summary>
        public void RemoveOverlayingGeos(List<GEOEntity> Geos)
        {
            GEOEntity lastLine = null;
            List<GEOEntity> removeLines = new List<GEOEntity>();
            foreach (GEOEntity line in Geos)
            {
                if ((lastLine != null) && 
                    (lastLine.p1y == line.p2y) && (lastLine.p1x == line.p2x) && (line.p1y == lastLine.p2y) && (line.p1x == lastLine.p2x))
                {//Linien doppelt
                    removeLines.Add(lastLine);
                    removeLines.Add(line);
                }
                lastLine = line; 
            }
            removeLines.ForEach(r => Geos.Remove(r));
            removeLines.Clear();
            // The first segment has no segment before it.
            lastLine = null;
            // The second pass folds a vertical segment with the next one when that one starts at
            // its end and returns to its x. If the next end y lies between the first's start and
            // end y, the first is cut short there: (5,0→10) then (5,10→4) leaves (5,0→4). Else, if
            // the first's start y lies inside the next one's range, the next takes that start:
            // (5,4→2) then (5,2→9) leaves (5,4→9).
            foreach (GEOEntity line in Geos)
            {
                if (lastLine != null)
                {
                    if (((((lastLine.p1y <= line.p2y) & (lastLine.p2y >= line.p2y)) |
                         ((line.p1y <= lastLine.p1y) & (line.p2y >= lastLine.p1y))) &
                            (lastLine.p1x == line.p2x) &
                            (line.p1y == lastLine.p2y) &
                            (line.p1x == lastLine.p2x) &
                            (lastLine.p2x == lastLine.p1x))
                            )
                    {
                        if ((lastLine.p1y <= line.p2y) & (lastLine.p2y >= line.p2y))
                        {
                            //Linien kombinieren
                            lastLine.p2y = line.p2y;
                            removeLines.Add(line);
                        }
                        else if ((line.p1y <= lastLine.p1y) & (line.p2y >= lastLine.p1y))
                        {
                            //Linien kombinieren
                            line.p1y = lastLine.p1y;
                            removeLines.Add(lastLine);
                        }
                    }
                }
                lastLine = line;
            }
            removeLines.ForEach(r => Geos.Remove(r));

        }
        /// <summary>
        /// Clamps y below zero to 0 at both ends of every segment in the three lists and leaves x
        /// alone: (3, −0.2)→(4, 1) becomes (3, 0)→(4, 1).
        /// </summary>
        public void CorrectAllNegativeY()
        {
            CorrectNegativeY(Cutter);
            CorrectNegativeY(Shaft);
            CorrectNegativeY(Holder);
        }

        void CorrectNegativeY(List<GEOEntity> Geos)
        {
            foreach (GEOEntity geo in Geos)
            {
                if (geo.p1y < 0)
                    geo.p1y = 0;
                if (geo.p2y < 0)
                    geo.p2y = 0;
            }
        }

        /// <summary>
        /// Same two passes as RemoveOverlayingGeos, but over Cutter, Shaft and Holder as one chain.
        /// The previous segment carries over from one list into the next, so a pair can straddle
        /// two lists, and each member is removed from whichever list contains it.
        /// </summary>
        [Obsolete("Use the generalized version -> RemoveOverlayingGeos(List<GEOEntity> Geos)")]
        public void removeOverlayingLines()
        {
            GEOEntity last = null;
            List<GEOEntity> removelastAndCurrent_CuttingLines = new List<GEOEntity>();
            List<GEOEntity> removelastAndCurrent_ShankLines = new List<GEOEntity>();
            List<GEOEntity> removelastAndCurrent_HolderLines = new List<GEOEntity>();
            foreach (GEOEntity line in Cutter)
            {
                if (last != null)
                {
                    if ((last.p1y == line.p2y) && (last.p1x == line.p2x) && (line.p1y == last.p2y) && (line.p1x == last.p2x)) //Linien doppelt
                    {
                        removelastAndCurrent_CuttingLines.Add(last);
                        removelastAndCurrent_CuttingLines.Add(line);
                    }
                }
                last = line;
            }
            foreach (GEOEntity line in Shaft)
            {
                if (last != null)
                {
                    if ((last.p1y == line.p2y) && (last.p1x == line.p2x) && (line.p1y == last.p2y) && (line.p1x == last.p2x)) //Linien doppelt
                    {
                        if (Cutter.Contains(last)) { removelastAndCurrent_CuttingLines.Add(last); }
                        else { removelastAndCurrent_ShankLines.Add(last); }
                        if (Cutter.Contains(line)) { removelastAndCurrent_CuttingLines.Add(line); }
                        else { removelastAndCurrent_ShankLines.Add(line); }
                    }
                }
                last = line;
            }
            foreach (GEOEntity line in Holder)
            {
                if (last != null)
                {
                    if ((last.p1y == line.p2y) && (last.p1x == line.p2x) && (line.p1y == last.p2y) && (line.p1x == last.p2x)) //Linien doppelt
                    {
                        if (Cutter.Contains(last)) { removelastAndCurrent_CuttingLines.Add(last); }
                        else if (Shaft.Contains(last)) { removelastAndCurrent_ShankLines.Add(last); }
                        else { removelastAndCurrent_HolderLines.Add(last); }
                        if (Cutter.Contains(line)) { removelastAndCurrent_CuttingLines.Add(line); }
                        else if (Shaft.Contains(line)) { removelastAndCurrent_ShankLines.Add(line); }
                        else { removelastAndCurrent_HolderLines.Add(line); }
                    }
                    last = line;
                }
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_CuttingLines)
            {
                Cutter.Remove(removeLines);
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_ShankLines)
            {
                Shaft.Remove(removeLines);
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_HolderLines)
            {
                Holder.Remove(removeLines);
            }

            last = null;
            removelastAndCurrent_CuttingLines.Clear();
            removelastAndCurrent_ShankLines.Clear();
            removelastAndCurrent_HolderLines.Clear();
            foreach (GEOEntity line in Cutter)
            {
                if (last != null)
                {
                    if (((((last.p1y <= line.p2y) & (last.p2y >= line.p2y)) |
                         ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))) &
                            (last.p1x == line.p2x) &
                            (line.p1y == last.p2y) &
                            (line.p1x == last.p2x) &
                            (last.p2x == last.p1x))
                            )
                    {
                        if ((last.p1y <= line.p2y) & (last.p2y >= line.p2y))
                        {
                            //Linien kombinieren
                            last.p2y = line.p2y;
                            removelastAndCurrent_CuttingLines.Add(line);
                        }
                        else if ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))
                        {
                            //Linien kombinieren
                            line.p1y = last.p1y;
                            removelastAndCurrent_CuttingLines.Add(last);
                        }
                    }
                }
                last = line;
            }
            foreach (GEOEntity line in Shaft)
            {
                if (last != null)
                {
                    if (((((last.p1y <= line.p2y) & (last.p2y >= line.p2y)) |
                         ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))) &
                            (last.p1x == line.p2x) &
                            (line.p1y == last.p2y) &
                            (line.p1x == last.p2x) &
                            (last.p2x == last.p1x))
                            )
                    {
                        if ((last.p1y <= line.p2y) & (last.p2y >= line.p2y))
                        {
                            //Linien kombinieren
                            last.p2y = line.p2y;
                            if (Cutter.Contains(line)) { removelastAndCurrent_CuttingLines.Add(line); }
                            else { removelastAndCurrent_ShankLines.Add(line); }
                        }
                        else if ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))
                        {
                            //Linien kombinieren
                            line.p1y = last.p1y;
                            if (Cutter.Contains(last)) { removelastAndCurrent_CuttingLines.Add(last); }
                            else { removelastAndCurrent_ShankLines.Add(last); }
                        }
                    }
                }
                last = line;
            }
            foreach (GEOEntity line in Holder)
            {
                if (last != null)
                {
                    if (((((last.p1y <= line.p2y) & (last.p2y >= line.p2y)) |
                         ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))) &
                            (last.p1x == line.p2x) &
                            (line.p1y == last.p2y) &
                            (line.p1x == last.p2x) &
                            (last.p2x == last.p1x))
                            )
                    {
                        if ((last.p1y <= line.p2y) & (last.p2y >= line.p2y))
                        {
                            //Linien kombinieren
                            last.p2y = line.p2y;
                            if (Cutter.Contains(line)) { removelastAndCurrent_CuttingLines.Add(line); }
                            else if (Shaft.Contains(line)) { removelastAndCurrent_ShankLines.Add(line); }
                            else { removelastAndCurrent_HolderLines.Add(line); }
                        }
                        else if ((line.p1y <= last.p1y) & (line.p2y >= last.p1y))
                        {
                            //Linien kombinieren
                            line.p1y = last.p1y;
                            if (Cutter.Contains(last)) { removelastAndCurrent_CuttingLines.Add(last); }
                            else if (Shaft.Contains(last)) { removelastAndCurrent_ShankLines.Add(last); }
                            else { removelastAndCurrent_HolderLines.Add(last); }
                        }
                    }
                }
                last = line;
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_CuttingLines)
            {
                Cutter.Remove(removeLines);
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_ShankLines)
            {
                Shaft.Remove(removeLines);
            }
            foreach (GEOEntity removeLines in removelastAndCurrent_HolderLines)
            {
                Holder.Remove(removeLines);
            }
        }
        /// <summary>
        /// Returns a new list holding geo.Copy() of each segment in the same order; an empty input
        /// gives an empty list.
        /// </summary>
        protected List<GEOEntity> CreateCopy(List<GEOEntity> gl)
        {
            List<GEOEntity> returnList = new List<GEOEntity>();
            foreach (GEOEntity geo in gl)
            {
                returnList.Add(geo.Copy());
            }
            return returnList;
        }
    }
}
