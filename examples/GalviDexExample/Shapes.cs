/*
 * Prints the cutter, shank and holder outlines read from a .geo file, or converts a DXF drawing
 * into a .geo file and prints its entities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalviDex.ShapeLibrary;
using GalviDex.TORVILIA;

namespace GalviDexExample
{
    /// <summary>Reads a .geo tool outline; converts a DXF drawing to one.</summary>
    static class Shapes
    {
        public static int Geo(string file)
        {
            // The file is parsed once, and the parser's three outline lists are printed in that
            // order.
            ToolShapeParser tsp = new ToolShapeParser(file);
            Print("cutter", tsp.Cutter);
            Print("shank", tsp.Shaft);
            Print("holder", tsp.Holder);
            return 0;
        }

        public static int Dxf(string file)
        {
            List<GEOEntity> outline = DXF2GEO.ConvertToGEOEntities(file, 1e-05);
            // The output keeps the folder and base name of the input, so parts.dxf gives
            // parts.geo.
            string geoFile = Path.ChangeExtension(file, ".geo");
            new GEOWriter(geoFile).WriteToFile(outline);
            Console.WriteLine("wrote " + geoFile);
            Print("outline", outline);
            return 0;
        }

        static void Print(string title, List<GEOEntity> geos)
        {
            Console.WriteLine(title + ": " + geos.Count);
            // Only circle entities get the extra centre, radius and angle text, with angles shown
            // to at most four decimals.
            foreach (GEOEntity ge in geos)
                Console.WriteLine("  {0,-7} {1,-7} {2} -> {3}{4}", ge.iscut, ge.type, ge.startPoint, ge.endPoint,
                    ge.type == GEOType.circle ? string.Format("  centre {0} r {1} angles {2:0.####}..{3:0.####}", ge.midPoint, ge.rad, ge.sa, ge.ea) : "");
        }
    }
}
