using System;
using System.Collections.Generic;
using System.IO;
using GalviDex.ShapeLibrary;

namespace GalviDex.TORVILIA
{
    /// <summary>
    /// Converts a tool drawing (layers CUT, SHANK and NOCUT) into one closed tool outline.
    /// </summary>
    public static class DXF2GEO
    {
        /// <summary>
        /// Reads the drawing, turns arcs into world coordinates, joins the profiles into one chain,
        /// closes it to the X axis and converts it. Throws when the drawing gives no outline with
        /// a cutter.
        /// </summary>
        public static List<GEOEntity> ConvertToGEOEntities(string dxfPath, double tolerance)
        {
            DXFFile dxf = new DXFFile(dxfPath);
            DXFUtilities.TransformAllEntities(dxf.Entities.Entities);
            List<DXFProfile> profiles = DXFUtilities.SearchForProfiles(dxf.Entities, tolerance);
            if (profiles.Count == 0)
                throw new InvalidDataException(dxfPath + ": the drawing holds no tool outline");
            DXFProfile profile = DXFUtilities.CloseCompleteProfile(DXFUtilities.MergeProfiles(profiles), tolerance);
            List<GEOEntity> geoEntities = DXFUtilities.GenerateGEOEntities(profile);
            if (!geoEntities.Exists(ge => ge.iscut == GEOIsCut.cutter))
                throw new InvalidDataException(dxfPath + ": the drawing holds no outline on layer CUT");
            return geoEntities;
        }
    }
}
