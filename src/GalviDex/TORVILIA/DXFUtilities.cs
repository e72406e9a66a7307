/*
 * Turns DXF line and arc entities into tool profiles and then into GEOEntity lists.
 * SearchForProfiles groups the entities at shared end points and walks them into ordered chains,
 * with each entity turned to follow the chain. CheckProfiles and SortProfileDirections orient
 * those chains, MergeProfiles joins them nearest-first with bridge lines, and CloseProfile and
 * CloseCompleteProfile fill gaps and drop the ends to the X axis. GetEntityWCSPoints computes an
 * arc's centre, start and end in world coordinates, building its object coordinate system with
 * GetOCS and mapping points through a 4×4 matrix. Several steps reverse entities or lists in
 * place, so the caller's objects change.
 */
using System;
using System.Collections.Generic;
using GalviDex.ShapeLibrary;

namespace GalviDex.TORVILIA
{
    /// <summary>
    /// Holds only static members and no state; each call works on the lists and entities passed in.
    /// </summary>
    class DXFUtilities
    {
        /// <summary>
        /// Converts every entity in order. When the first entity starts right of the Y axis (X &gt;
        /// 0), it first adds a line from the origin to that start point. Example: a first entity
        /// starting at (5, 2) yields a leading line (0, 0) to (5, 2), then the converted entities.
        /// An empty entity list throws at Entities[0].
        /// </summary>
        public static List<GEOEntity> GenerateGEOEntities(DXFEntities dxfEntities)
        {
            List<GEOEntity> geoEntities = new List<GEOEntity>();

            GEOEntity gEntity = null;

            if (dxfEntities.Entities[0].StartPoint.X > 0)
            {
                // The leading line is built by converting the first entity, so it takes that
                // entity's layer and cut kind. Forcing the type to line and moving the start point
                // to the end makes it run from the origin to where the profile begins.
                gEntity = GEOEntityConverter.Convert(dxfEntities.Entities[0]);
                gEntity.type = GEOType.line;
                gEntity.endPoint = gEntity.startPoint;
                gEntity.startPoint = GalviDex.ShapeLibrary.Point.Zero;

                geoEntities.Add(gEntity);
            }

            // Every entity, the first included, is converted here on its own, apart from the
            // leading line.
            foreach (var dxfEntity in dxfEntities.Entities)
            {
                gEntity = GEOEntityConverter.Convert(dxfEntity);
                geoEntities.Add(gEntity);
            }

            return geoEntities;
        }

        /// <summary>
        /// Does the same one-to-one conversion without the leading origin line. An entity that is
        /// neither DxfLine nor DxfArc makes GEOEntityConverter.Convert throw NotSupportedException,
        /// so no partial list is returned.
        /// </summary>
        public static List<GEOEntity> GenerateRawGEOEntities(List<DXFGeometryEntity> dxfEntities)
        {
            List<GEOEntity> geoEntities = new List<GEOEntity>();

            GEOEntity gEntity = null;
            
            foreach (var dxfEntity in dxfEntities)
            {
                gEntity = GEOEntityConverter.Convert(dxfEntity);
                geoEntities.Add(gEntity);
            }

            return geoEntities;
        }

        public static List<DXFProfile> SearchForProfiles(DXFEntities dxfEntities, double tolerance)
        {
            return SearchForProfiles(dxfEntities.Entities, tolerance);
        }
        
        /// <summary>
        /// Works in two passes. First, each line or arc of positive length registers its start
        /// (flag 1) and end (flag 2) at a NodePoint, reusing the first existing node within
        /// tolerance or creating a new one; other entity types are skipped. Then it repeatedly
        /// walks from a loose end through shared nodes, taking entries out of the nodes as it goes,
        /// until no node is left. Profiles are inserted at index 0, so the list comes back in
        /// reverse order of discovery.
        /// </summary>
        public static List<DXFProfile> SearchForProfiles(List<DXFGeometryEntity> dxfGeometryEntities, double tolerance)
        {
            //search for nodes
            List<NodePoint> nodepoints = new List<NodePoint>();
            GeomPoint startp = null;
            GeomPoint endp = null;

            foreach (DXFGeometryEntity ent in dxfGeometryEntities)
            {
                // Reset for each entity; they record which existing node, if any, took this
                // entity's start and end.
                startp = null;
                endp = null;
                if (ent is DxfLine)
                {
                    DxfLine dl = ent as DxfLine;
                    // A line of zero or negative length registers no node and never joins a
                    // profile.
                    if (dl.length <= 0)
                        continue;

                    //Search for StartPoint
                    foreach (NodePoint node in nodepoints)
                    {
                        // Only the first node within tolerance takes the start, and later nodes
                        // that also match are ignored. Start and end both land on the same node
                        // when both match it.
                        if (startp == null)
                        {
                            if (node.point.Equals(dl.StartPoint, tolerance))
                            {
                                startp = node.point;
                                node.NodePointEntities.Add(new NodePointEntity(ent, 1));
                            }
                        }

                        //Search for EndPoint                
                        if (endp == null)
                        {
                            if (node.point.Equals(dl.EndPoint, tolerance))
                            {
                                endp = node.point;
                                node.NodePointEntities.Add(new NodePointEntity(ent, 2));
                            }
                        }
                    }
                    //Add StartPoint
                    if (startp == null)
                    {
                        // With no node within tolerance, a new node is placed at this exact start
                        // point, so later entities are compared against the first point seen at a
                        // junction.
                        NodePoint newnode = new NodePoint();
                        newnode.NodePointEntities.Add(new NodePointEntity(ent, 1));
                        newnode.point.X = dl.StartPoint.X;
                        newnode.point.Y = dl.StartPoint.Y;
                        nodepoints.Add(newnode);
                    }

                    //Add EndPoint
                    if (endp == null)
                    {
                        NodePoint newnode = new NodePoint();
                        newnode.NodePointEntities.Add(new NodePointEntity(ent, 2));
                        newnode.point.X = dl.EndPoint.X;
                        newnode.point.Y = dl.EndPoint.Y;
                        nodepoints.Add(newnode);
                    }
                }

                if (ent is DxfArc)
                {
                    DxfArc da = ent as DxfArc;
                    GetEntityWCSPoints(da);
                    // Arcs follow the same node rules as lines.
                    if (da.length <= 0)
                        continue;

                    //Search for StartPoint
                    foreach (NodePoint node in nodepoints)
                    {
                        if (startp == null)
                        {
                            if (node.point.Equals(da.StartPoint, tolerance))
                            {
                                startp = node.point;
                                node.NodePointEntities.Add(new NodePointEntity(ent, 1));
                            }
                        }

                        //Search for EndPoint
                        if (endp == null)
                        {
                            if (node.point.Equals(da.EndPoint, tolerance))
                            {
                                endp = node.point;
                                node.NodePointEntities.Add(new NodePointEntity(ent, 2));
                            }
                        }
                    }
                    //Add StartPoint
                    if (startp == null)
                    {
                        NodePoint newnode = new NodePoint();
                        newnode.NodePointEntities.Add(new NodePointEntity(ent, 1));
                        newnode.point.X = da.StartPoint.X;
                        newnode.point.Y = da.StartPoint.Y;
                        nodepoints.Add(newnode);
                    }

                    //Add EndPoint
                    if (endp == null)
                    {
                        NodePoint newnode = new NodePoint();
                        newnode.NodePointEntities.Add(new NodePointEntity(ent, 2));
                        newnode.point.X = da.EndPoint.X;
                        newnode.point.Y = da.EndPoint.Y;
                        nodepoints.Add(newnode);
                    }
                }
            }

            var tmpProfile = new DXFProfile();
            //find all profiles
            List<DXFProfile> profiles = new List<DXFProfile>();

            int counter;
            if (nodepoints.Count > 0)
            {
                // Example with tolerance 0.01: lines A (0,0)-(10,0) and B (10,0)-(10,5) give nodes
                // (0,0){A start}, (10,0){A end, B start} and (10,5){B end}. The walk starts at
                // (0,0), places A and then B, and the profile stays open because (0,0) and (10,5)
                // differ.
                while (nodepoints.Count > 0)
                {
                    //first search for cummulative end such as 0 - 10
                    counter = 0;

                    NodePoint tmpnode = null;
                    tmpProfile = null;

                    // counter ends as the 1-based index of the chosen node, which the walk below
                    // uses to remove it. Preferring a node with exactly one entity starts an open
                    // chain at one of its ends.
                    foreach (NodePoint node in nodepoints)
                    {
                        counter = counter + 1;
                        if (node.NodePointEntities.Count == 1)
                        {
                            tmpnode = node;
                            break;
                        }
                    }

                    // No loose end left means every remaining node joins two or more entities, or
                    // none, as in a closed loop; the walk then starts at the first node.
                    if (tmpnode == null)
                    {
                        counter = 1;
                        tmpnode = nodepoints[counter - 1];
                    }

                    while (tmpnode != null)
                    {
                        // A node whose entries are all used is dropped, and this chain ends.
                        if (tmpnode.NodePointEntities.Count == 0)
                        {
                            nodepoints.RemoveAt(counter - 1);
                            break;
                        }

                        // The first entity still attached at this node is followed. At a node
                        // shared by three or more entities, the rest stay for later walks.
                        DXFGeometryEntity tmpEntity = tmpnode.NodePointEntities[0].entity;
                        int flag = tmpnode.NodePointEntities[0].flag;
                        tmpnode.NodePointEntities.RemoveAt(0);

                        // The node is removed by index while counter still holds its position from
                        // the scan or from SearchForNode.
                        if (tmpnode.NodePointEntities.Count == 0)
                        {
                            nodepoints.RemoveAt(counter - 1);
                        }

                        // Leaving through the entity's start (flag 1) means the next node is the
                        // one holding its end (flag 2), and the other way round. SearchForNode
                        // also removes that entry and updates counter.
                        if (flag == 1)
                        {
                            tmpnode = SearchForNode(ref nodepoints, ref tmpEntity, 2, ref counter);
                        }
                        else
                        {
                            tmpnode = SearchForNode(ref nodepoints, ref tmpEntity, 1, ref counter);
                        }

                        if (tmpnode != null)
                        {
                            // Entering an entity at its end means the walk runs against its
                            // drawing direction, so it is reversed to keep every entity in the
                            // profile running along the chain.
                            if (flag == 2)
                            {
                                tmpEntity.Reverse();
                            }

                            // The profile is created only once an entity is actually placed, so a
                            // walk that places nothing adds no empty profile.
                            if (tmpProfile == null)
                            {
                                tmpProfile = new DXFProfile();
                                profiles.Insert(0, tmpProfile);
                            }

                            tmpProfile.Entities.Add(tmpEntity);
                        }
                    }

                    //geschlossen?
                    if (tmpProfile != null)
                    {
                        // A profile counts as closed only with two or more entities whose first
                        // start and last end lie within tolerance.
                        if (tmpProfile.Entities.Count > 1)
                        {
                            startp = ExtremityPoint(tmpProfile.Entities[0], 1);
                            endp = ExtremityPoint(tmpProfile.Entities[tmpProfile.Entities.Count - 1], 2);
                            if (startp != null & endp != null)
                            {
                                if (startp.Equals(endp, tolerance))
                                {
                                    tmpProfile.closed = true;
                                }
                            }
                        }
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// Turns each profile so that its last end X is not greater than its first start X. When
        /// the chain runs toward larger X, the list order and every entity are reversed. Example: a
        /// profile from X 0 to X 40 becomes one from X 40 to X 0. An empty profile throws at
        /// Entities[0].
        /// </summary>
        public static void CheckProfiles(List<DXFProfile> CutProfile)
        {
            //ccheck for reverse direction
            foreach (DXFProfile profTmp in CutProfile)
            {
                double startXPt = profTmp.Entities[0].StartPoint.X;
                double endXPt = profTmp.Entities[profTmp.Entities.Count - 1].EndPoint.X;
                double diffXPt = endXPt - startXPt;

                if (diffXPt > 0)
                {
                    if (profTmp.Entities[profTmp.Entities.Count - 1].EndPoint.X > profTmp.Entities[0].StartPoint.X)
                    {
                        // Reverses the list order and each entity, an arc with its angles.
                        profTmp.Entities.Reverse();
                        foreach (DXFGeometryEntity entity in profTmp.Entities)
                        {
                            entity.Reverse();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins all profiles into one entity list. After SortProfileDirections orders and orients
        /// them, it starts with the first profile and repeatedly appends the remaining profile
        /// whose start or end is nearest to the current chain end, adding a bridge line across any
        /// gap. If the nearest remaining end lies 1000 or more from the chain end, the merge stops
        /// and the profiles not yet taken are left out. Profiles reached at their end are flipped
        /// in place.
        /// </summary>
        public static List<DXFGeometryEntity> MergeProfiles(List<DXFProfile> profiles)
        {           
            List<DXFGeometryEntity> result = new List<DXFGeometryEntity>();

            if (profiles.Count == 0)
                return result;

            SortProfileDirections(profiles);

            List<DXFProfile> tmpProfiles = new List<DXFProfile>(profiles);

            DxfLine bridgeLine = null;
            DXFProfile profileFound = null;
            // Upper bound on a bridge: only a profile end closer than 1000 is taken, and the bound
            // is reset after each search.
            double minDistancefound = 1000;

            // The first profile is added up front; each search then starts from the end of the
            // profile merged last, until no profile is left within reach.
            result.AddRange(profiles[0].Entities);

            DXFProfile searchProfile = profiles[0];
            while (searchProfile != null)
            {
                if (tmpProfiles.Count == 0)
                    break;

                // The profile just merged leaves the candidate list. On the first pass this is
                // profiles[0], which tmpProfiles still contains.
                tmpProfiles.Remove(searchProfile);

                GeomPoint searchStartPoint = searchProfile.Entities[searchProfile.Entities.Count - 1].EndPoint;

                foreach (DXFProfile profileToCheck in tmpProfiles)
                {
                    DXFGeometryEntity entityFirst = profileToCheck.Entities[0];
                    DXFGeometryEntity entityLast = profileToCheck.Entities[profileToCheck.Entities.Count - 1];
                    GeomPoint profileStartPoint = entityFirst.StartPoint;
                    GeomPoint profileEndPoint = entityLast.EndPoint;

                    // dist1 measures to the candidate's end, dist2 to its start.
                    double dist1 = GeomCalculations.DistancePtToPt(searchStartPoint, profileEndPoint);
                    double dist2 = GeomCalculations.DistancePtToPt(searchStartPoint, profileStartPoint);

                    // Example: with chain end (0, 0) and a candidate from (3, 4) to (10, 0), dist2
                    // = 5 and dist1 = 10. The bridge goes to the start (3, 4), and 5 becomes the
                    // bound for the remaining candidates.
                    if (minDistancefound > Math.Min(dist1, dist2))
                    { 
                        bridgeLine = new DxfLine();
                        bridgeLine.StartPoint = searchStartPoint;

                        // On a tie the bridge goes to the candidate's end.
                        if (dist1 > dist2)
                        {
                            minDistancefound = dist2;
                            bridgeLine.EndPoint = profileStartPoint;
                            bridgeLine.layer = entityFirst.layer;
                        }
                        else
                        {
                            minDistancefound = dist1;
                            // A copy, as reversing the profile below moves the coordinates of its
                            // line end points.
                            bridgeLine.EndPoint = new GeomPoint(profileEndPoint.X, profileEndPoint.Y, profileEndPoint.Z);
                            bridgeLine.layer = entityLast.layer;
                        }

                        profileFound = profileToCheck;
                    }                
                }

                minDistancefound = 1000;
                searchProfile = profileFound;

                if (profileFound != null)
                {
                    tmpProfiles.Remove(profileFound);

                    // A zero-length bridge, where the profiles already touch, is not added.
                    if (bridgeLine.length > 0)
                        result.Add(bridgeLine);
                    
                    // A candidate reached at its end is flipped, each entity and then the list
                    // order, so that it runs away from the bridge end. The one-argument Equals is
                    // used here, without the tolerance.
                    if (!profileFound.Entities[0].StartPoint.Equals(bridgeLine.EndPoint))
                    {
                        profileFound.Entities.ForEach(delegate (DXFGeometryEntity entity)
                        {
                            entity.Reverse();
                        });
                        profileFound.Entities.Reverse();
                    }

                    result.AddRange(profileFound.Entities);
                    // Cleared so that a later pass finding nothing leaves searchProfile null and
                    // ends the loop.
                    profileFound = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Reorders the caller's list in place into one chain. tmpProfile collects the entities of
        /// every placed profile, so its first start and last end are the chain ends. Each round
        /// attaches the remaining profile with the smallest of four end-to-end distances, reversing
        /// it when needed and adding it at the front or back. It needs at least one profile, and
        /// every profile must be non-empty.
        /// </summary>
        private static void SortProfileDirections(List<DXFProfile> profiles)
        {
            GeomPoint startP;
            GeomPoint endP;

            List<DXFProfile> tmpProfiles = new List<DXFProfile>(profiles);
            DXFProfile tmpProfile = new DXFProfile();
            // AddRange copies entity references, so tmpProfile and the profiles share the same
            // entity objects.
            tmpProfile.Entities.AddRange(profiles[0].Entities);
            tmpProfiles.Remove(profiles[0]);
            List<DXFProfile> resultProfiles = new List<DXFProfile>();
            resultProfiles.Add(profiles[0]);

            while (tmpProfiles.Count > 0)
            {
                startP = tmpProfile.Entities[0].StartPoint;
                endP = tmpProfile.Entities[tmpProfile.Entities.Count - 1].EndPoint;

                List<FindProfile> searchRes = new List<FindProfile>();

                tmpProfiles.ForEach(delegate(DXFProfile p)
                {
                    searchRes.Add(FindProfile.Calc(p, startP, endP));
                });

                // Nearest first. List.Sort is not stable, so among equal distances the pick is not
                // fixed.
                searchRes.Sort(delegate(FindProfile p1, FindProfile p2)
                {
                    return p1.MinDistanceToProfile.CompareTo(p2.MinDistanceToProfile);
                });

                FindProfile foundProfile = searchRes[0];
              

                // endToStart appends as is, endToEnd reverses then appends, startToEnd prepends as
                // is, and startToStart reverses then prepends; resultProfiles mirrors each
                // placement. Example: a chain from (0,0) to (10,0) and a profile from (20,0) to
                // (12,0) give distances 10, 2, 12 and 20, so endToEnd wins and the profile is
                // reversed and appended.
                switch (foundProfile.ProfileConnection)
                {
                    case FindProfile.ProfileConnType.endToStart:
                        tmpProfile.Entities.AddRange(foundProfile.Profile.Entities);
                        resultProfiles.Add(foundProfile.Profile);
                        break;
                    case FindProfile.ProfileConnType.endToEnd:
                        foundProfile.Profile.ReverseProfile();
                        tmpProfile.Entities.AddRange(foundProfile.Profile.Entities);
                        resultProfiles.Add(foundProfile.Profile);
                        break;
                    case FindProfile.ProfileConnType.startToEnd:
                        tmpProfile.Entities.InsertRange(0, foundProfile.Profile.Entities);
                        resultProfiles.Insert(0, foundProfile.Profile);
                        break;
                    case FindProfile.ProfileConnType.startToStart:
                        foundProfile.Profile.ReverseProfile();
                        tmpProfile.Entities.InsertRange(0, foundProfile.Profile.Entities);
                        resultProfiles.Insert(0, foundProfile.Profile);
                        break;
                }

                tmpProfiles.Remove(foundProfile.Profile);
            }

            startP = tmpProfile.Entities[0].StartPoint;
            endP = tmpProfile.Entities[tmpProfile.Entities.Count - 1].EndPoint;

            // Same direction rule as CheckProfiles: a chain ending at larger X than it starts is
            // turned round. ReverseProfile works on the shared entity objects, while here each
            // profile's own list is only put in reverse order.
            if (endP.X > startP.X)
            {
                tmpProfile.ReverseProfile();
                resultProfiles.Reverse();
                resultProfiles.ForEach(delegate(DXFProfile p)
                {
                    p.Entities.Reverse();
                });
            }

            // Clear and refill keep the caller's list object, so MergeProfiles sees the new order
            // through its own reference.
            profiles.Clear();
            profiles.AddRange(resultProfiles);
        }

        /// <summary>
        /// 1 = start
        /// 2 = end
        /// </summary>
        public static GeomPoint ExtremityPoint(DXFGeometryEntity Entity, short flag)
        {
            if (flag >= 1 & flag <= 2)
            {
                switch (flag)
                {
                    case 1:
                        return Entity.StartPoint;

                    case 2:
                        return Entity.EndPoint;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the node holding the given entity, compared by reference, with the given flag (1
        /// start, 2 end), and removes that entry. It returns the node with foundIndex set to its
        /// 1-based position. Without a match it returns null with foundIndex 0, which is why
        /// callers subtract one.
        /// </summary>
        private static NodePoint SearchForNode(ref List<NodePoint> nodepoints, ref DXFGeometryEntity tmpEntity, int flag, ref int foundIndex)
        {
            int counter = 0;
            int innercounter = 0;
            foundIndex = 0;

            NodePoint resultnode = null;

            foreach (NodePoint node in nodepoints)
            {
                resultnode = node;
                counter = counter + 1;
                innercounter = 0;
                foreach (NodePointEntity nentity in node.NodePointEntities)
                {
                    innercounter = innercounter + 1;
                    if (nentity.entity == tmpEntity && nentity.flag == flag)
                    {
                        node.NodePointEntities.RemoveAt(innercounter - 1);
                        foundIndex = counter;
                        // Leaving both loops right after RemoveAt keeps the foreach from moving on
                        // over a changed list, which would throw InvalidOperationException.
                        break;
                    }
                }
                if (foundIndex > 0)
                {
                    break;
                }
            }

            if (foundIndex > 0)
            {
                return resultnode;
            }

            return null;
        }

        /// <summary>
        /// For an arc, fills slot 0 with the centre, slot 1 with the start and slot 2 with the end
        /// point; slots 3 and 4 stay null, and for any other entity all five are null. Start and
        /// end are the centre plus |Radius| times the cosine and sine of the angles in degrees,
        /// computed in the arc's own plane. They are mapped to world coordinates only when the
        /// normal is non-zero.
        /// </summary>
        public static GeomPoint[] GetEntityWCSPoints(DXFGeometryEntity Entity)
        {
            GeomVector Normal = null;
            GeomVector Ax = new GeomVector();
            GeomVector Ay = new GeomVector();

            GeomPoint ptTemp = null;
            GeomPoint pPoint = null;

            GeomPoint[] Points = new GeomPoint[5];

            if (Entity is DxfArc)
            {
                DxfArc arc = Entity as DxfArc;

                // A zero normal means no object coordinate system, and the points are used as
                // computed. A normal of (0, 0, 1) still goes through GetOCS but gives axes (1, 0,
                // 0) and (0, 1, 0), so the points come out unchanged.
                bool hasTransformation = !arc.Normal.IsZero();

                //Center
                pPoint = arc.CenterPoint;
                if (hasTransformation)
                {
                    Normal = arc.Normal.Clone();
                    Normal.Normalize();
                    GetOCS(Normal, ref Ax, ref Ay);
                    Points[0] = OCStoWCS(pPoint, Ax, Ay, Normal);
                }
                else
                {
                    // Without a transformation, the arc's own centre object is returned, not a
                    // copy.
                    Points[0] = pPoint;
                }

                //Start Point                    
                ptTemp = new GeomPoint();
                ptTemp.X = pPoint.X + Math.Abs(arc.Radius) * GeomCalculations.CosD(arc.StartAngle);
                // Coordinates within 1E-06 of zero are snapped to 0. For example, radius 5 at 90°
                // around (0, 0) gives X = 0 rather than about 3E-16. The snap applies to the
                // absolute coordinate, before any transformation.
                if (Math.Abs(ptTemp.X) < 1E-06)
                {
                    ptTemp.X = 0;
                }

                ptTemp.Y = pPoint.Y + Math.Abs(arc.Radius) * GeomCalculations.SinD(arc.StartAngle);
                if (Math.Abs(ptTemp.Y) < 1E-06)
                {
                    ptTemp.Y = 0;
                }

                if (hasTransformation)
                {
                    Points[1] = OCStoWCS(ptTemp, Ax, Ay, Normal);
                }
                else
                {
                    Points[1] = ptTemp;
                }

                //End Point
                ptTemp = new GeomPoint();
                ptTemp.X = pPoint.X + Math.Abs(arc.Radius) * GeomCalculations.CosD(arc.EndAngle);
                if (Math.Abs(ptTemp.X) < 1E-06)
                {
                    ptTemp.X = 0;
                }

                ptTemp.Y = pPoint.Y + Math.Abs(arc.Radius) * GeomCalculations.SinD(arc.EndAngle);
                if (Math.Abs(ptTemp.Y) < 1E-06)
                {
                    ptTemp.Y = 0;
                }

                if (hasTransformation)
                {
                    Points[2] = OCStoWCS(ptTemp, Ax, Ay, Normal);
                }
                else
                {
                    Points[2] = ptTemp;
                }
            }

            return Points;
        }

        /// <summary>
        /// The axes are the matrix columns, so the result is X·Ax + Y·Ay + Z·Az; the last row keeps
        /// the homogeneous weight at 1.
        /// </summary>
        private static GeomPoint OCStoWCS(GeomPoint Point, GeomVector Ax, GeomVector Ay, GeomVector Az)
        {
            double[,] matTemp = new double[4, 4];
            matTemp[0, 0] = Ax.X;
            matTemp[0, 1] = Ay.X;
            matTemp[0, 2] = Az.X;
            matTemp[0, 3] = 0;
            matTemp[1, 0] = Ax.Y;
            matTemp[1, 1] = Ay.Y;
            matTemp[1, 2] = Az.Y;
            matTemp[1, 3] = 0;
            matTemp[2, 0] = Ax.Z;
            matTemp[2, 1] = Ay.Z;
            matTemp[2, 2] = Az.Z;
            matTemp[2, 3] = 0;
            matTemp[3, 0] = 0;
            matTemp[3, 1] = 0;
            matTemp[3, 2] = 0;
            matTemp[3, 3] = 1;
            return TransformPoint(Point, matTemp);
        }

        /// <summary>
        /// Multiplies the point as (X, Y, Z, 1) by the matrix and divides by the fourth component.
        /// With a bottom row of 0, 0, 0, 1, as both callers build, the divisor is 1. A fourth
        /// component of 0 gives infinite or NaN coordinates.
        /// </summary>
        private static GeomPoint TransformPoint(GeomPoint Point, double[,] mat4x4)
        {
            double tw = 0;
            GeomPoint result = new GeomPoint()
            {
                X = Point.X * mat4x4[0, 0] + Point.Y * mat4x4[0, 1] + Point.Z * mat4x4[0, 2] + mat4x4[0, 3],
                Y = Point.X * mat4x4[1, 0] + Point.Y * mat4x4[1, 1] + Point.Z * mat4x4[1, 2] + mat4x4[1, 3],
                Z = Point.X * mat4x4[2, 0] + Point.Y * mat4x4[2, 1] + Point.Z * mat4x4[2, 2] + mat4x4[2, 3]
            };

            tw = Point.X * mat4x4[3, 0] + Point.Y * mat4x4[3, 1] + Point.Z * mat4x4[3, 2] + mat4x4[3, 3];

            result.X = result.X / tw;
            result.Y = result.Y / tw;
            result.Z = result.Z / tw;

            return result;
        }

        /// <summary>
        /// Builds the object X and Y axes for a normal, normalized by the caller, by the DXF
        /// arbitrary axis rule. When both X and Y of the normal are below 1/64, X = world Y ×
        /// normal; otherwise X = world Z × normal. Then Y = normal × X, and both are normalized.
        /// The ref arguments are replaced with new vectors. Cross returns null for a zero normal,
        /// so the normal must be non-zero.
        /// </summary>
        public static void GetOCS(GeomVector Normal, ref GeomVector Ax, ref GeomVector Ay)
        {
            GeomVector WCS_Y = new GeomVector(0, 1, 0);
            GeomVector WCS_Z = new GeomVector(0, 0, 1);

            double SMALL_MARGIN = 0.015625; // 2 ^ -6

            if ((Math.Abs(Normal.X) < SMALL_MARGIN) & (Math.Abs(Normal.Y) < SMALL_MARGIN))
            {
                Ax = WCS_Y.Cross(Normal, 0.000001);
            }
            else
            {
                Ax = WCS_Z.Cross(Normal, 0.000001);
            }

            Ax.Normalize();

            Ay = Normal.Cross(Ax, 0.000001);

            Ay.Normalize();
        }

        /// <summary>
        /// The axes are the matrix rows, so each result component is the dot product of the point
        /// with one axis. For the orthonormal axes from GetOCS, this undoes OCStoWCS.
        /// </summary>
        public static GeomPoint WCStoOCS(GeomPoint geomPoint, GeomVector Ax, GeomVector Ay, GeomVector Az)
        {
            double[,] matTemp = new double[4, 4];
            matTemp[0, 0] = Ax.X;
            matTemp[0, 1] = Ax.Y;
            matTemp[0, 2] = Ax.Z;
            matTemp[0, 3] = 0;
            matTemp[1, 0] = Ay.X;
            matTemp[1, 1] = Ay.Y;
            matTemp[1, 2] = Ay.Z;
            matTemp[1, 3] = 0;
            matTemp[2, 0] = Az.X;
            matTemp[2, 1] = Az.Y;
            matTemp[2, 2] = Az.Z;
            matTemp[2, 3] = 0;
            matTemp[3, 0] = 0;
            matTemp[3, 1] = 0;
            matTemp[3, 2] = 0;
            matTemp[3, 3] = 1;
            return TransformPoint(geomPoint, matTemp);
        }

        /// <summary>
        /// Calls each entity's own transform in list order; the list keeps its members and order.
        /// </summary>
        public static void TransformAllEntities(List<DXFGeometryEntity> entities)
        {
            foreach (DXFGeometryEntity entity in entities)
            {
                entity.transform();
            }
        }

        /// <summary>
        /// Wraps the profile's own list, so the other overload's leading origin line rule applies
        /// to the profile.
        /// </summary>
        public static List<GEOEntity> GenerateGEOEntities(DXFProfile dprofile)
        {
            return GenerateGEOEntities(new DXFEntities() { Entities = dprofile.Entities });
        }

        /// <summary>
        /// Copies the entities into a new list. Between two neighbours whose end and start are
        /// farther apart than tolerance, it inserts a line from the previous end to the next start,
        /// on the next entity's layer. Example with tolerance 0.1: an end at (10, 0) followed by a
        /// start at (10.5, 0) gets the line (10, 0) to (10.5, 0). The returned profile has closed
        /// set to true in every case.
        /// </summary>
        public static DXFProfile CloseProfile(List<DXFGeometryEntity> entities, double tolerance)
        {
            List<DXFGeometryEntity> resultEntities = new List<DXFGeometryEntity>();
            GeomPoint startP = null;
            GeomPoint startP2 = null;
            GeomPoint endP = null;

            foreach (DXFGeometryEntity entity in entities)
            {
                startP = entity.StartPoint;
                GeomPoint endp_this = entity.EndPoint;

                // The first entity has no predecessor and gets no gap check. So does an entity
                // with a null start or end, or one following an entity with a null start or end.
                if (endp_this != null && startP != null && startP2 != null && endP != null)
                {
                    if (!startP.Equals(endP, tolerance))
                    {
                        DxfLine tmpline = new DxfLine();
                        tmpline.layer = entity.layer;
                        tmpline.EndPoint.X = startP.X;
                        tmpline.EndPoint.Y = startP.Y;
                        tmpline.StartPoint.X = endP.X;
                        tmpline.StartPoint.Y = endP.Y;
                        resultEntities.Add(tmpline);
                    }

                    resultEntities.Add(entity);
                }
                else
                {
                    resultEntities.Add(entity);
                }

                endP = endp_this;
                startP2 = startP;
            }

            return new DXFProfile() { Entities = resultEntities, closed = true };

        }

        /// <summary>
        /// After closing gaps, drops the profile's ends to the X axis. A first line or arc starting
        /// above Y = tolerance gets a line from the origin (0, 0, 0) to its start. A last line or
        /// arc ending above it gets a line straight down to (X, 0, 0). Example with tolerance 0: a
        /// profile from (0, 5) to (40, 8) gains (0, 0) to (0, 5) in front and (40, 8) to (40, 0) at
        /// the back. An empty list throws at Entities[0].
        /// </summary>
        public static DXFProfile CloseCompleteProfile(List<DXFGeometryEntity> entities, double tolerance)
        {
            DXFProfile profile = CloseProfile(entities, tolerance);

            DXFGeometryEntity firstEntity = profile.Entities[0];

            if (firstEntity is DxfLine || firstEntity is DxfArc)
            {
                if (firstEntity.StartPoint.Y > tolerance)
                {
                    DxfLine line = new DxfLine();
                    // The new line's end is the same point object as the first entity's start, so
                    // a later change to one moves both.
                    line.EndPoint = firstEntity.StartPoint;
                    line.StartPoint = new GeomPoint(0, 0, 0);
                    line.layer = firstEntity.layer;

                    profile.Entities.Insert(0, line);
                }
            }

            DXFGeometryEntity lastEntity = profile.Entities[profile.Entities.Count - 1];

            if (lastEntity is DxfLine || lastEntity is DxfArc)
            { 
                if (lastEntity.EndPoint.Y > tolerance)
                {
                    DxfLine line = new DxfLine();   
                    line.EndPoint = new GeomPoint(lastEntity.EndPoint.X, 0, 0);
                    line.StartPoint = lastEntity.EndPoint;
                    line.layer = lastEntity.layer;

                    profile.Entities.Insert(profile.Entities.Count, line);
                }
            }

            return profile;
        }

        public static DXFProfile CloseCompleteProfile(DXFProfile completeProfile, double tolerance)
        {
            return CloseCompleteProfile(completeProfile.Entities, tolerance);
        }

        /// <summary>
        /// With tolerance 0, any end with Y above 0 gets a line to the X axis.
        /// </summary>
        public static DXFProfile CloseCompleteProfile(DXFProfile completeProfile)
        {
           return CloseCompleteProfile(completeProfile.Entities, 0);
        }

        /// <summary>
        /// Parses with the invariant culture, so '.' is the decimal separator whatever the
        /// machine's locale. A null string gives 0, and text that is not a number throws
        /// FormatException.
        /// </summary>
        public static double ConvertToDouble(string number)
        {
            return Convert.ToDouble(number, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Result of comparing one candidate profile against the current chain: which pair of ends
        /// is nearest, and how far apart they are. In each connection name, the first word is the
        /// chain's end and the second the candidate's.
        /// </summary>
        class FindProfile
        {
            public enum ProfileConnType
            {
                endToStart = 0, endToEnd = 1, startToEnd = 2, startToStart = 3
            }

            public ProfileConnType ProfileConnection;
            public double MinDistanceToProfile;
            public DXFProfile Profile;

            public static FindProfile Calc(DXFProfile prof, GeomPoint startP, GeomPoint endP)
            {
                double endToStartDist = endP.DistanceToPoint(prof.Entities[0].StartPoint);
                double endToEndDist = endP.DistanceToPoint(prof.Entities[prof.Entities.Count - 1].EndPoint);
                double startToEndDist = startP.DistanceToPoint(prof.Entities[prof.Entities.Count - 1].EndPoint);
                double startToStartDist = startP.DistanceToPoint(prof.Entities[0].StartPoint);

                double minDistance = Math.Min(Math.Min(endToStartDist, endToEndDist), Math.Min(startToEndDist, startToStartDist));

                return new FindProfile() {
                    ProfileConnection = GetConnType(minDistance, endToStartDist, endToEndDist, startToEndDist, startToStartDist),
                    MinDistanceToProfile = minDistance,
                    Profile = prof
                };
            }

            /// <summary>
            /// min is one of the four distances, so exact equality always matches one. On a tie,
            /// the first in the order endToStart, endToEnd, startToEnd wins, and startToStart is
            /// the fallback.
            /// </summary>
            private static ProfileConnType GetConnType(double min, double endToStartDist, double endToEndDist, double startToEndDist, double startToStartDist)
            {
                if (min == endToStartDist)
                {
                    return ProfileConnType.endToStart;
                } 
                else if (min == endToEndDist)
                {
                    return ProfileConnType.endToEnd;
                } else if (min == startToEndDist)
                {
                    return ProfileConnType.startToEnd;
                } else
                {
                    return ProfileConnType.startToStart;
                }
            }

            /// <summary>
            /// Gives text such as "endToEnd min: 2".
            /// </summary>
            public override string ToString()
            {
                return ProfileConnection.ToString() + " min: " + MinDistanceToProfile;
            }
        }
    }
}
