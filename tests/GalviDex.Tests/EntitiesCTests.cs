using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    public class DrawingOptionsTests
    {
        [Fact]
        public void DrawingOptionsAreWrittenToWTCompXmlAndReadBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), "galvidex-p11-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(WTIO.WTApplicationRootDirectory, DrawingXMLConfig.DefaultConfigFileName), Path.Combine(dir, DrawingXMLConfig.ConfigFileName));

            var config = new DrawingXMLConfig(dir);
            config.Load(DrawingXMLConfig.ConfigFileName);
            var options = config.GetOptions("import", "Drawing");
            Assert.Equal("scale=1 join=true tolerance=0.01 0=CONTOUR CUT=CUT NOCUT=NOCUT SHANK=CONTOURSHANK",
                string.Join(" ", options.ConvertAll(o => o.Name + "=" + o.Value)));
            options.GetOptionByName("SHANK").Value = "TEXTSHANK";
            options.GetOptionByName("tolerance").Value = "0.1";
            config.CuttingMeasurement = true;
            config.Save(options);

            var again = new DrawingXMLConfig(dir);
            again.Load(DrawingXMLConfig.ConfigFileName);
            var read = again.GetOptions("import", "Drawing");
            Assert.True(again.CuttingMeasurement);
            Assert.Equal(options.Count, read.Count);
            Assert.Equal("TEXTSHANK", read.GetOptionByName("SHANK").Value);
            Assert.IsType<DrawingXMLConfigLayerOption>(read.GetOptionByName("SHANK"));
            Assert.Equal("0.1", read.GetOptionByName("tolerance").Value);
            Assert.True(again.GetOptions("export", "Drawing").Count == 1);
            Directory.Delete(dir, true);
        }
    }

    [Collection("data")]
    public class EntitiesCTests
    {
        private readonly DataFixture f;

        public EntitiesCTests(DataFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void DataPathsResolveTheFileServerPlaceholderAndGetTheConfigFiles()
        {
            var server = Path.Combine(Path.GetTempPath(), "galvidex-p10-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            int lastNr = f.Wtdp.GetScalarAsInt("SELECT MAX(Nr) FROM DataPaths", 0);
            var fsp = DataPaths.GetDataPathByName(f.Wtdp, DataPathHelper.FSPDPName) ?? new DataPaths(f.Wtdp) { DPName = DataPathHelper.FSPDPName, IsDataPath = true };
            fsp.DataPath = server;
            fsp.DBUpdateOrInsert();

            DataPathHelper.InitAll(1);

            Assert.Equal(server, DataPathHelper.DBFileServerPath);
            Assert.Equal(server + "JPG\\", DataPathHelper.RealPath(DataPathHelper.GetDataPathDGVDefaultPath("ToolsJPG")));
            Assert.Equal(server + "Docs", DataPathHelper.RealPath("[fileserverpath]Docs"));
            Assert.NotNull(DataPaths.GetDataPathByName(f.Wtdp, "Temp", 1));
            Assert.True(File.Exists(Path.Combine(server, "Conf", DrawingXMLConfig.ConfigFileName)));
            Directory.Delete(server, true);
            f.Wtdp.ExecuteNonQuery("DELETE FROM DataPaths WHERE Nr > " + lastNr);
        }

        [Fact]
        public void APrintHandsTheSelectedIdsToTheReportingProgram()
        {
            var reporting = Path.Combine(Path.GetDirectoryName(f.DbPath), "WT-Reporting");
            Directory.CreateDirectory(reporting);
            File.Copy(Path.Combine(WTIO.WTApplicationRootDirectory, "WT-Reporting.exe"), Path.Combine(reporting, "WT-Reporting.exe"), true);
            var table = new DataTable();
            table.Columns.Add("Nr", typeof(int));
            foreach (var nr in new[] { 3, 5, 8 })
                table.Rows.Add(nr);
            using (var form = new Form())
            {
                var dgv = new WTDataBoundDataGridViewBase { ValueMember = "Nr", Counter = 3 };
                form.Controls.Add(dgv);
                dgv.DataSource = table;
                dgv.CurrentCell = null;
                dgv.Rows[1].Visible = false;

                WTPrint.Print(f.Wtdp, WTPrint.FillIdList(f.Wtdp, dgv, WTPrint.VisibleDGVRows, false), "Tools\\ToolList");
            }

            Assert.Equal(new[] { "location: root\\Tools\\ToolList", "3", "8" }, File.ReadAllLines(Path.Combine(reporting, "IDList.txt")));
        }

        [Fact]
        public void JobStepsFollowTheSequenceOfTheJobType()
        {
            Assert.Equal(50, JobStepType.GetNextStep((int)JTNr.easy, 10));
            Assert.Equal(20, JobStepType.GetNextStep((int)JTNr.full, 10));
            Assert.Equal(30, JobStepType.GetNextStep((int)JTNr.netto, 10));
            Assert.Equal(-1, JobStepType.GetNextStep((int)JTNr.easy, 80));
            Assert.Equal(-1, JobStepType.GetNextStep((int)JTNr.easy, 20));
            Assert.Equal(50, JobStepType.GetNextStep(99, 10));
            Assert.True(JobStepType.IsLegal((int)JTNr.brutto, 10, 30));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 10, 40));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 30, 10));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 10, 20));
        }

        [Fact]
        public void AStepOfATemplateGetsTheNextStepOfItsJobTypeAndGoesWithIt()
        {
            var master = new JobMaster(f.Wtdp, 0) { Name = "Full", JobType = JTNr.full };
            master.DBInsert();
            foreach (var step in new[] { 10, 20 })
                master.JobSteps.DBAdd(new JobStepType(f.Wtdp, master.NrAsInt, step));
            var other = new JobMaster(f.Wtdp, 0) { Name = "Other" };
            other.DBInsert();
            other.JobSteps.DBAdd(new JobStepType(f.Wtdp, other.NrAsInt, 10));

            var step10 = new JobStepType(f.Wtdp, master.NrAsInt, 10);
            step10.FillData();
            Assert.Equal(20, step10.GetNextStep());

            var loaded = new JobMaster(f.Wtdp, master.Nr);
            loaded.FillData();
            Assert.Equal(new[] { 10, 20 }, loaded.JobSteps.ConvertAll(s => s.JobStep));
            loaded.DBDelete();
            Assert.Equal(0, f.Wtdp.GetScalarAsInt("SELECT COUNT(*) FROM JobSteps WHERE JobMasterId=" + master.Nr, -1));
            Assert.Equal(1, f.Wtdp.GetScalarAsInt("SELECT COUNT(*) FROM JobSteps WHERE JobMasterId=" + other.Nr, -1));
        }
    }
}
