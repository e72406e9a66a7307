/*
 * Exercises the shape library end to end: .geo tool files parsed into cutter, shank and holder
 * groups, DXF drawings converted to GEO entities, and lower-level DXF arc, profile, layer and
 * vector behaviour. Data reads fixtures from the test output folder. Temp writes text to a fresh
 * temp file, so a written outline can be parsed back. Outline and Fields turn entity lists into
 * strings, so a whole outline is checked with one equality assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalviDex.ShapeLibrary;
using GalviDex.TORVILIA;
using Xunit;

namespace GalviDex.Tests
{
    /// <summary>.geo outlines, and DXF drawings converted to .geo.</summary>
    public class ShapeTests
    {
        /// <summary>
        /// Resolves under a "data" folder beside the test assembly, so tool.geo and drawing.dxf
        /// must be copied to the build output.
        /// </summary>
        static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// GetTempFileName creates an empty file, which is then overwritten with text; the default
        /// empty text leaves a blank file for GEOWriter to fill.
        /// </summary>
        static string Temp(string text = "")
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// One "iscut:type start end" token per entity, joined by spaces; points print as "(x/y)",
        /// as the expected strings show.
        /// </summary>
        static string Outline(IEnumerable<GEOEntity> geos)
        {
            return string.Join(" ", geos.Select(g => string.Format("{0}:{1}{2}{3}", g.iscut, g.type, g.startPoint, g.endPoint)));
        }

        static string Fields(IEnumerable<GEOEntity> geos)
        {
            // Reflects over every public field of GEOEntity, so arc centre, radius and angles are
            // compared too, unlike in Outline.
            return string.Join(" ", geos.Select(g => string.Join(",", typeof(GEOEntity).GetFields().Select(f => f.GetValue(g)))));
        }

        [Fact]
        public void GeoFileSplitsIntoCutterShankHolderAndWritesBackEqual()
        {
            ToolShapeParser tsp = new ToolShapeParser(Data("tool.geo"));
            // The groups chain: the cutter ends at (-20/5) where the shank starts, and the shank
            // ends at (-50/6) where the adapter starts.
            Assert.Equal("cutter:line(0/0)(0/5) cutter:line(0/5)(-20/5)", Outline(tsp.Cutter));
            Assert.Equal("shank:line(-20/5)(-20/6) shank:line(-20/6)(-50/6)", Outline(tsp.Shaft));
            Assert.Equal("adapter:line(-50/6)(-50/15) adapter:line(-50/15)(-80/15)", Outline(tsp.Holder));

            // AddList returns the list it extends, so the outline is rebuilt in cutter, shank,
            // holder order before being written and reparsed field for field.
            List<GEOEntity> all = new List<GEOEntity>(tsp.Cutter).AddList(tsp.Shaft).AddList(tsp.Holder);
            string file = Temp();
            new GEOWriter(file).WriteToFile(all);
            ToolShapeParser back = new ToolShapeParser(file);
            Assert.Equal(Fields(all), Fields(new List<GEOEntity>(back.Cutter).AddList(back.Shaft).AddList(back.Holder)));
        }

        [Fact]
        public void DxfConvertsIntoGeoThatReadsBackAsCutterShankHolder()
        {
            List<GEOEntity> outline = DXF2GEO.ConvertToGEOEntities(Data("drawing.dxf"), 1e-05);
            string file = Temp();
            new GEOWriter(file).WriteToFile(outline);
            ToolShapeParser tsp = new ToolShapeParser(file);

            Assert.Equal("cutter:circle(0/0)(-5/5) cutter:line(-5/5)(-20/5)", Outline(tsp.Cutter));
            GEOEntity arc = tsp.Cutter[0];
            // Traced: centre (-5,0), radius 5, angle 0 gives (0,0) and angle π/2 gives (-5,5), the
            // circle's start and end points above.
            Assert.Equal(new[] { -5, 0, 5, 0, Math.PI / 2 }, new[] { arc.midx, arc.midy, arc.rad, arc.sa, arc.ea });
            Assert.Equal("shank:line(-20/5)(-20/6) shank:line(-20/6)(-50/6)", Outline(tsp.Shaft));
            // The outline is closed by a drop from the holder's end to the axis.
            Assert.Equal("adapter:line(-50/6)(-50/15) adapter:line(-50/15)(-80/15) adapter:line(-80/15)(-80/0)", Outline(tsp.Holder));
        }

        [Fact]
        public void GeoBlockWithoutIntegerFieldThrows()
        {
            // The file holds only this one block, with \n line endings and no other header.
            Assert.Throws<KeyNotFoundException>(() => new ToolShapeParser(Temp("TYPE=1\nP1X=0\nP1Y=0\nP2X=0\nP2Y=5\nENDEntity\n")));
        }

        [Fact]
        public void CombineLinesMergesAdjoiningLinesOfEqualDirection()
        {
            // Both lines run in the -x direction and share (-30,6), so they merge into one line
            // from a's start to b's end.
            GEOEntity a = GEOEntity.NewShankLine(), b = GEOEntity.NewShankLine();
            a.startPoint = new Point(-20, 6);
            a.endPoint = b.startPoint = new Point(-30, 6);
            b.endPoint = new Point(-50, 6);
            ToolShapeParser tsp = new ToolShapeParser(new List<GEOEntity> { a, b });
            tsp.combineLines();
            Assert.Equal("shank:line(-20/6)(-50/6)", Outline(tsp.Shaft));
        }

        [Fact]
        public void DxfWithoutOutlineOnLayerCutThrows()
        {
            // Renaming the CUT layer value leaves nothing on CUT. The second file turns every LINE
            // and ARC into POINT, so CUT holds no outline. Both must throw.
            string noCut = Temp(File.ReadAllText(Data("drawing.dxf")).Replace("\nCUT\n", "\nSHANK\n"));
            Assert.Throws<InvalidDataException>(() => DXF2GEO.ConvertToGEOEntities(noCut, 1e-05));
            string onlyPoints = Temp(File.ReadAllText(Data("drawing.dxf")).Replace("\nLINE\n", "\nPOINT\n").Replace("\nARC\n", "\nPOINT\n"));
            Assert.Throws<InvalidDataException>(() => DXF2GEO.ConvertToGEOEntities(onlyPoints, 1e-05));
        }

        [Fact]
        public void DxfEntitiesOfOtherTypesAndLayersMissingFromTheTableLeaveTheOutlineAsDrawn()
        {
            string dxf = File.ReadAllText(Data("drawing.dxf"));
            string expected = Fields(DXF2GEO.ConvertToGEOEntities(Data("drawing.dxf"), 1e-05));
            // DXF group codes: 0 entity type, 8 layer "0", 10 and 20 centre, 40 radius.
            string circle = "  0\nCIRCLE\n  8\n0\n 10\n-40.0\n 20\n30.0\n 40\n2.0\n";
            // Remove cuts everything from the TABLES section up to the ENTITIES section. Each
            // variant (an extra circle first, an extra circle before the first CUT line, no
            // tables) must convert to exactly the drawing's own fields.
            int tables = dxf.IndexOf("  0\nSECTION\n  2\nTABLES\n"), entities = dxf.IndexOf("  0\nSECTION\n  2\nENTITIES\n");
            foreach (string text in new[] {
                dxf.Replace("ENTITIES\n", "ENTITIES\n" + circle),
                dxf.Replace("  0\nLINE\n  8\nCUT\n", circle + "  0\nLINE\n  8\nCUT\n"),
                dxf.Remove(tables, entities - tables) })
                Assert.Equal(expected, Fields(DXF2GEO.ConvertToGEOEntities(Temp(text), 1e-05)));
        }

        [Fact]
        public void ArcsKeepTheirCounterClockwiseSpanThroughLengthReverseTransformAndConversion()
        {
            DXFLayer cut = new DXFLayer() { name = "CUT" };
            // 350 to 10 degrees crosses 0: a span of 20 degrees, its middle at 0 degrees.
            DxfArc arc = new DxfArc() { layer = cut, Radius = 10, StartAngle = 350, EndAngle = 10 };
            arc.transform();
            // 2π·10·20/360 ≈ 3.4907, checked to 9 decimals after transform().
            Assert.Equal(2 * Math.PI * 10 * 20 / 360, arc.length, 9);
            GEOEntity geo = GEOEntityConverter.Convert(arc);
            // The centre is left at the origin, so the middle angle 0 at radius 10 gives (10,0).
            Assert.Equal("(10/0)", string.Format("({0:0.###}/{1:0.###})", geo.pointOnArc.x, geo.pointOnArc.y));
            arc.Reverse();
            // Reversing swaps the direction but must keep the converted length.
            Assert.Equal(geo.Length, GEOEntityConverter.Convert(arc).Length, 9);
            // Drawn with the normal pointing down, 150 to 210 degrees is mirrored to 330 to 30.
            DxfArc mirrored = new DxfArc() { layer = cut, Radius = 10, StartAngle = 150, EndAngle = 210, Normal = new GeomVector(0, 0, -1) };
            // CenterPoint is an existing object whose X and Y are set in place after construction.
            mirrored.CenterPoint.X = 20;
            mirrored.CenterPoint.Y = 5;
            mirrored.transform();
            // The 60 degree span gives 2π·10·60/360 ≈ 10.472.
            Assert.Equal(2 * Math.PI * 10 * 60 / 360, GEOEntityConverter.Convert(mirrored).Length, 9);
        }

        static DXFProfile Profile(double x1, double y1, double x2, double y2)
        {
            DxfLine line = new DxfLine() { layer = new DXFLayer() { name = "CUT" } };
            line.StartPoint.X = x1; line.StartPoint.Y = y1; line.EndPoint.X = x2; line.EndPoint.Y = y2;
            // The collection initializer adds the single CUT line to the profile's existing
            // Entities list.
            return new DXFProfile() { Entities = { line } };
        }

        [Fact]
        public void MergeProfilesBridgesEachProfileFromTheEndOfTheOneBefore()
        {
            List<DXFGeometryEntity> merged = DXFUtilities.MergeProfiles(new List<DXFProfile> {
                Profile(0, 0, -10, 0), Profile(-11, 0, -30, 0), Profile(-10.6, 3, -10.6, 20) });
            // Traced: the profiles come out last first, each line reversed. Bridges join the gaps:
            // (-10.6,3) to (-11,0), and (-30,0) back to (-10,0).
            Assert.Equal("(-10.6/20)(-10.6/3) (-10.6/3)(-11/0) (-11/0)(-30/0) (-30/0)(-10/0) (-10/0)(0/0)",
                string.Join(" ", merged.Select(e => e.StartPoint.ToString() + e.EndPoint)));
        }

        [Fact]
        public void LayersAddedByNameAreStoredAndHelpersTakeParallelVectorsAndPoints()
        {
            DXFLayers layers = new DXFLayers();
            layers.AddLayer("CUT");
            Assert.Equal(1, layers.Count());
            // Parallel vectors with the same or opposite direction both give null from Cross at
            // tolerance 1e-06.
            Assert.Null(new GeomVector(1, 0, 0).Cross(new GeomVector(2, 0, 0), 1e-06));
            Assert.Null(new GeomVector(1, 0, 0).Cross(new GeomVector(-3, 0, 0), 1e-06));
            DxfPoint point = new DxfPoint();
            Assert.True(point.Equals(point));
            Assert.False(new DxfLine().Equals(point));
            // Called only to run it; the result is not checked.
            point.GetHashCode();
        }

        [Fact]
        public void NonCuttingShapeKeepsTheShankInOutlineOrder()
        {
            GEOEntity[] shank = { GEOEntity.NewShankLine(), GEOEntity.NewShankLine(), GEOEntity.NewShankLine() };
            shank[0].startPoint = new Point(0, 3); shank[0].endPoint = shank[1].startPoint = new Point(-10, 3);
            shank[1].endPoint = shank[2].startPoint = new Point(-10, 6); shank[2].endPoint = new Point(-30, 6);
            ToolShapeParser tsp = new ToolShapeParser(shank.ToList());
            // With no cutter, the first Shaft entries must be a line from the axis at (0,0) up to
            // (0,3), then the original first line.
            tsp.CalculateNonCuttingShape();
            Assert.Equal("shank:line(0/0)(0/3) shank:line(0/3)(-10/3)", Outline(tsp.Shaft.Take(2)));
            // Cutters at both ends: the shank between them stays.
            Point[] p = { new Point(0, 0), new Point(0, 5), new Point(-10, 5), new Point(-10, 4), new Point(-20, 4), new Point(-20, 6), new Point(-30, 6) };
            // Indexes 2 and 3 are shank (from (-10,5) to (-20,4)); all others are cutter.
            List<GEOEntity> tool = Enumerable.Range(0, 6).Select(i => new GEOEntity(GEOType.line, i == 2 || i == 3 ? GEOIsCut.shank : GEOIsCut.cutter) { startPoint = p[i], endPoint = p[i + 1] }).ToList();
            tsp = new ToolShapeParser(tool);
            tsp.CalculateNonCuttingShape();
            // Intersect keeps the order of Shaft, so the two shank lines must remain, in outline
            // order.
            Assert.Equal(new[] { tool[2], tool[3] }, tsp.Shaft.Intersect(tool));
        }

        [Fact]
        public void GeoFileReadsUnderACultureWithOtherCapitals()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
            try
            {
                Assert.Equal(2, new ToolShapeParser(Data("tool.geo")).Cutter.Count);
            }
            finally
            {
                // Restored in finally so later tests on this thread see the original culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
