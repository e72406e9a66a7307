/*
 * Builds the tool outline for NX out of the cutter, shank (Shaft) and holder entities the base
 * parser provides. Each constructor merges lines first and then removes overlapping entities,
 * using Holder or ShaftHolder depending on CAMDataGenerator.UseNXShank. For non-cutting tools,
 * GenerateFormToolCompatibleToolShape puts Shaft and Cutter into one connected chain and then
 * rebuilds Tool, Cutter, Shaft and Holder from it. GetShankCutter and the NX holder properties
 * give views on the same entities, and GetShankCutter also changes them.
 */
using System.Collections.Generic;
using System.Linq;
using GalviDex.ShapeLibrary;

namespace GalviDex.WTCAMInterface
{
    class NXToolShapeParser : ToolShapeParser
    {
        public NXToolShapeParser(string GeoFilePath)
            : base(GeoFilePath)
        {
            combineLines();
            RemoveOverlayingGeos(CAMDataGenerator.UseNXShank ? Holder : ShaftHolder);
        }
        public NXToolShapeParser(List<GEOEntity> list)
            : base(list)
        {
            combineLines();
            RemoveOverlayingGeos(CAMDataGenerator.UseNXShank ? Holder : ShaftHolder);
        }

        /// <summary>
        /// Does nothing unless IsNonCutting is set.
        /// </summary>
        public void GenerateFormToolCompatibleToolShape()
        {
            if (IsNonCutting)
            {
                GenerateNXCompatibleToolShape();
            }
        }

        /// <summary>
        /// Shafts Holder Only. No cutter Points Included!!!. Will be used for Cyl and Cone Tools
        /// </summary>
        public List<GEOEntity> NXShaftHolder
        {
            // With a non-empty Cutter, vertical lines are dropped and only entities whose p1x is
            // no greater than the cutter's last p2x are kept.
            get { return (Cutter != null && Cutter.Count > 0) ? ShaftHolder.FindAll(geo => !geo.IsVerticalLine && geo.p1x <= Cutter.EndGeo.p2x) : ShaftHolder; }
        }

        /// <summary>
        /// Holder Only. No cutter Points as well
        /// </summary>
        public List<GEOEntity> NXHolder
        {
            get { return (Cutter != null && Cutter.Count > 0) ? Holder.FindAll(geo => !geo.IsVerticalLine && geo.p1x <= Cutter.EndGeo.p2x) : Holder; }
        }

        /// <summary>
        /// Gets Cutter with Neccesary Shank geos stitched into cutter
        /// </summary>
        /// <returns>Cutter with Shank Geos</returns>
        public List<GEOEntity> GetShankCutter()
        {
            var shankCutter = new List<GEOEntity>();

            if (CAMDataGenerator.UseNXShank)
            {
                // Takes Tool from its start through Shaft.EndGeo, without circles. If that geo is
                // not in Tool, IndexOf gives -1 and the range is empty.
                shankCutter = Tool.GetRange(0, Tool.IndexOf(Shaft.EndGeo) + 1).Where(g => g.type != GEOType.circle).ToList();
                {
                    // These are the same entity objects as in Shaft. Shank entities are taken out
                    // of Shaft, and then every entity is relabelled as cutter, so calling this
                    // changes the parser's state.
                    shankCutter.Where(g => g.iscut == GEOIsCut.shank).ToList().ForEach(g => Shaft.Remove(g));
                    shankCutter.ForEach(g => g.iscut = GEOIsCut.cutter);
                }
                return shankCutter;
            }
            else
            {
                // Same as above, but the range ends at Cutter.EndGeo.
                shankCutter = Tool.GetRange(0, Tool.IndexOf(Cutter.EndGeo) + 1).Where(g => g.type != GEOType.circle).ToList();

                shankCutter.Where(g => g.iscut == GEOIsCut.shank).ToList().ForEach(g => Shaft.Remove(g));
                shankCutter.ForEach(g => g.iscut = GEOIsCut.cutter);
                return shankCutter;

            }
        }

        /// <summary>
        /// Creates the correct Seqeunce of Shank and Cutter Geos for NX. 
        /// For Non-Cutting Tools, NX Tool b_profile must have correct sequence of Tool and Shaft geos by default!!!
        /// For special cases, NX Compatible GenerateFormToolCompatibleToolShape() function will be called!!!
        /// </summary>
        void GenerateNXCompatibleToolShape()
        {
            var newToolShape = new List<GEOEntity>();
            if (Shaft.Count == 0)
            {
                Cutter.ForEach(geo => newToolShape.Add(geo));
            }
            else if (Cutter.Count == 0)
            {
                Shaft.ForEach(geo => newToolShape.Add(geo));
            }
            else
            {
                var shaftGeo = Shaft.First();
                var cutterGeo = Cutter.First();
                // The chain starts at whichever first entity starts further out in x. For example,
                // a shaft start at x=10 and a cutter start at x=0 make the shaft entity the start.
                var currentGeo = shaftGeo.startPoint.x > cutterGeo.startPoint.x ? shaftGeo : cutterGeo;
                // Working copies are used, so removing used candidates leaves Shaft and Cutter as
                // they are until the rebuild below.
                var shankGeoList = new List<GEOEntity>(Shaft);
                var cutterGeoList = new List<GEOEntity>(Cutter);
                var CutterShape = new List<GEOEntity>();
                shankGeoList.Remove(currentGeo);
                cutterGeoList.Remove(currentGeo);
                CutterShape.Add(currentGeo);

                // The loop never reads g. It only caps the number of steps so that the walk always
                // ends.
                foreach (var g in new List<GEOEntity>(Shaft).AddList(Cutter))
                {
                    // Counts the remaining entities in each list whose start matches the current
                    // end, within tolerance.
                    var shankCount = shankGeoList.FindAll(s => s.startPoint.TolerantEquals(currentGeo.endPoint)).Count;
                    var cutterCount = cutterGeoList.FindAll(s => s.startPoint.TolerantEquals(currentGeo.endPoint)).Count;
                    if (currentGeo.iscut == GEOIsCut.shank)
                    {
                        // From a shank entity, a cutter entity is taken when both lists have a
                        // match.
                        if (shankCount > 0 && cutterCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, cutterGeoList, CutterShape);
                        }
                        else if (shankCount == 0 && cutterCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, cutterGeoList, CutterShape);
                        }
                        else if (cutterCount == 0 && shankCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, shankGeoList, CutterShape);
                        }
                        else break;
                    }
                    else if (currentGeo.iscut == GEOIsCut.cutter)
                    {
                        // From a cutter entity, a shank entity is taken when both lists have a
                        // match, so the chain switches lists at each junction.
                        if (shankCount > 0 && cutterCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, shankGeoList, CutterShape);
                        }
                        else if (shankCount == 0 && cutterCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, cutterGeoList, CutterShape);
                        }
                        else if (cutterCount == 0 && shankCount > 0)
                        {
                            currentGeo = GetNextGEO(currentGeo, shankGeoList, CutterShape);
                        }
                        else break;
                    }
                }
                CutterShape.ForEach(geo => newToolShape.Add(geo));
            }


            //Create New Tool Shape
            {
                // Entities the walk never reached are left out of the new Tool. Holder entities
                // are added after the chain.
                var toolShape = new List<GEOEntity>(newToolShape);
                toolShape.AddRange(Holder);
                Tool = toolShape;

                Cutter = new CutGeoList();
                Holder = new List<GEOEntity>();
                Shaft = new ShankGeoList();

                // Splits the new Tool again by iscut. Entities with any other iscut value stay in
                // Tool but go into none of the three lists.
                foreach (var geo in toolShape)
                {
                    switch (geo.iscut)
                    {
                        case GEOIsCut.cutter:
                            Cutter.Add(geo);
                            break;

                        case GEOIsCut.shank:
                            Shaft.Add(geo);
                            break;

                        case GEOIsCut.adapter:
                            Holder.Add(geo);
                            break;
                    }
                }

            }
        }



        GEOEntity GetNextGEO(GEOEntity CurrentGeo, List<GEOEntity> GeoCheckList, List<GEOEntity> CutterShape)
        {
            // First would throw if nothing matches, but callers only get here after a count above
            // zero. The chosen entity is removed so it cannot be used twice.
            var geo = GeoCheckList.First(g => g.startPoint.TolerantEquals(CurrentGeo.endPoint));
            CutterShape.Add(geo);
            GeoCheckList.Remove(geo);
            return geo;

        }
    }
}
