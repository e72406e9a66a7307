using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalviDex.ShapeLibrary;
using GalviDex.TORVILIA;
using Xunit;

namespace GalviDex.Tests
{
    /// <summary>S1 (.geo outlines) and S2 (DXF drawing to .geo).</summary>
    public class ShapeTests
    {
        static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        static string Temp(string text = "")
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        static string Outline(IEnumerable<GEOEntity> geos)
        {
            return string.Join(" ", geos.Select(g => string.Format("{0}:{1}{2}{3}", g.iscut, g.type, g.startPoint, g.endPoint)));
        }

        static string Fields(IEnumerable<GEOEntity> geos)
        {
            return string.Join(" ", geos.Select(g => string.Join(",", typeof(GEOEntity).GetFields().Select(f => f.GetValue(g)))));
        }

        [Fact]
        public void GeoFileSplitsIntoCutterShankHolderAndWritesBackEqual()
        {
            ToolShapeParser tsp = new ToolShapeParser(Data("tool.geo"));
            Assert.Equal("cutter:line(0/0)(0/5) cutter:line(0/5)(-20/5)", Outline(tsp.Cutter));
            Assert.Equal("shank:line(-20/5)(-20/6) shank:line(-20/6)(-50/6)", Outline(tsp.Shaft));
            Assert.Equal("adapter:line(-50/6)(-50/15) adapter:line(-50/15)(-80/15)", Outline(tsp.Holder));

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
            Assert.Equal(new[] { -5, 0, 5, 0, Math.PI / 2 }, new[] { arc.midx, arc.midy, arc.rad, arc.sa, arc.ea });
            Assert.Equal("shank:line(-20/5)(-20/6) shank:line(-20/6)(-50/6)", Outline(tsp.Shaft));
            // The outline is closed by a drop from the holder's end to the axis.
            Assert.Equal("adapter:line(-50/6)(-50/15) adapter:line(-50/15)(-80/15) adapter:line(-80/15)(-80/0)", Outline(tsp.Holder));
        }

        [Fact]
        public void GeoBlockWithoutIntegerFieldThrows()
        {
            Assert.Throws<KeyNotFoundException>(() => new ToolShapeParser(Temp("TYPE=1\nP1X=0\nP1Y=0\nP2X=0\nP2Y=5\nENDEntity\n")));
        }

        [Fact]
        public void CombineLinesMergesAdjoiningLinesOfEqualDirection()
        {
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
            string noCut = Temp(File.ReadAllText(Data("drawing.dxf")).Replace("\nCUT\n", "\nSHANK\n"));
            Assert.Throws<InvalidDataException>(() => DXF2GEO.ConvertToGEOEntities(noCut, 1e-05));
            string onlyPoints = Temp(File.ReadAllText(Data("drawing.dxf")).Replace("\nLINE\n", "\nPOINT\n").Replace("\nARC\n", "\nPOINT\n"));
            Assert.Throws<InvalidDataException>(() => DXF2GEO.ConvertToGEOEntities(onlyPoints, 1e-05));
        }
    }
}
