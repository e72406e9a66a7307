/*
 * Two groups of tests live here. The first checks that drawing options survive a save and reload
 * through a private copy of the default options file. The second is a set of database tests that
 * share one fixture. They cover data path placeholders, handing selected grid rows to the
 * reporting program, job step sequences and templates, tool copies and their jobs, part
 * requirements against site stock, and copying a tool copy. The database tests insert rows through
 * the fixture's provider and set static singletons such as the current user, the site and the
 * global provider, and several of them delete the rows they inserted.
 */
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
    /// <summary>
    /// These tests do not use the database fixture; each one works on its own copy of the default
    /// file, so saving never writes to the default file under the application root.
    /// </summary>
    public class DrawingOptionsTests
    {
        /// <summary>A new folder holding a copy of the default drawing options file.</summary>
        private static string CopyOfDefault()
        {
            // The Guid in "N" format is 32 hex digits without hyphens, which gives every call a
            // folder of its own.
            var dir = Path.Combine(Path.GetTempPath(), "galvidex-p11-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The copy is stored under ConfigFileName rather than DefaultConfigFileName because
            // Loaded reads ConfigFileName.
            File.Copy(Path.Combine(WTIO.WTApplicationRootDirectory, DrawingXMLConfig.DefaultConfigFileName), Path.Combine(dir, DrawingXMLConfig.ConfigFileName));
            return dir;
        }

        /// <summary>
        /// Builds a config rooted at the folder and loads the working file; calling it a second
        /// time gives a fresh instance that sees only what Save wrote.
        /// </summary>
        private static DrawingXMLConfig Loaded(string dir)
        {
            var config = new DrawingXMLConfig(dir);
            config.Load(DrawingXMLConfig.ConfigFileName);
            return config;
        }

        [Fact]
        public void DrawingOptionsAreWrittenToWTCompXmlAndReadBack()
        {
            var dir = CopyOfDefault();
            var config = Loaded(dir);
            var options = config.GetOptions("import", "Drawing");
            // Pins the default file's import options, in file order, as name=value pairs joined by
            // spaces.
            Assert.Equal("scale=1 join=true tolerance=0.01 0=CONTOUR CUT=CUT NOCUT=NOCUT SHANK=CONTOURSHANK",
                string.Join(" ", options.ConvertAll(o => o.Name + "=" + o.Value)));
            options.GetOptionByName("SHANK").Value = "TEXTSHANK";
            options.GetOptionByName("tolerance").Value = "0.1";
            config.CuttingMeasurement = true;
            config.Save(options);

            var again = Loaded(dir);
            var read = again.GetOptions("import", "Drawing");
            Assert.True(again.CuttingMeasurement);
            Assert.Equal(options.Count, read.Count);
            Assert.Equal("TEXTSHANK", read.GetOptionByName("SHANK").Value);
            // The option must come back as a layer option, so its type survives the round trip as
            // well as its value.
            Assert.IsType<DrawingXMLConfigLayerOption>(read.GetOptionByName("SHANK"));
            Assert.Equal("0.1", read.GetOptionByName("tolerance").Value);
            // After the import options are saved, the export list of the same file is expected to
            // hold exactly one option.
            Assert.True(again.GetOptions("export", "Drawing").Count == 1);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AccentedLettersAndEveryOptionOfTheListAreWritten()
        {
            var dir = CopyOfDefault();
            var config = Loaded(dir);
            var options = config.GetOptions("import", "Drawing");
            // A name with a space and an "ä" checks that the file is written and read without
            // losing the letter, and that the option keeps its value under the new name.
            options.GetOptionByName("SHANK").Name = "Schaft Fräser";
            config.Save(options);

            var again = Loaded(dir);
            // With ?. a failed lookup shows up as a value mismatch rather than a
            // NullReferenceException.
            Assert.Equal("CONTOURSHANK", again.GetOptions("import", "Drawing").GetOptionByName("Schaft Fräser")?.Value);
            Directory.Delete(dir, true);

            // A list built in code without any file; the cutting measurement option is expected to
            // write its flag as an attribute named after the option, with a lowercase "true".
            var list = new DrawingXMLConfigOptions("Drawing") { new DrawingXMLCuttingMeasurementOption { OptionType = "option", Name = "clength_measurement", CuttingMeasurement = true } };
            Assert.Equal(@"<option clength_measurement=""true""/>", list.ToXmlString());
        }
    }

    /// <summary>
    /// The "data" collection makes xUnit run these classes one after another with the shared
    /// DataFixture, because they all use one database and shared static state.
    /// </summary>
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
            // The trailing separator lets the expected paths below be formed by plain
            // concatenation, such as server + "JPG\\".
            var server = Path.Combine(Path.GetTempPath(), "galvidex-p10-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            // The highest existing Nr is recorded so that the cleanup at the end deletes only the
            // rows added after it.
            int lastNr = f.Wtdp.GetScalarAsInt("SELECT MAX(Nr) FROM DataPaths", 0);
            // Reuses the file server row if it exists and creates one otherwise; in both cases
            // DBUpdateOrInsert stores the new path.
            var fsp = DataPaths.GetDataPathByName(f.Wtdp, DataPathHelper.FSPDPName) ?? new DataPaths(f.Wtdp) { DPName = DataPathHelper.FSPDPName, IsDataPath = true };
            fsp.DataPath = server;
            fsp.DBUpdateOrInsert();

            // Must run after the row is stored so that the helper picks up the new file server
            // path.
            DataPathHelper.InitAll(1);

            Assert.Equal(server, DataPathHelper.DBFileServerPath);
            // The grid default path for "ToolsJPG" is expected to resolve, through the
            // placeholder, to the JPG folder under the server.
            Assert.Equal(server + "JPG\\", DataPathHelper.RealPath(DataPathHelper.GetDataPathDGVDefaultPath("ToolsJPG")));
            Assert.Equal(server + "Docs", DataPathHelper.RealPath("[fileserverpath]Docs"));
            Assert.NotNull(DataPaths.GetDataPathByName(f.Wtdp, "Temp", 1));
            // InitAll is expected to create the Conf folder under the server and put the drawing
            // config file in it.
            Assert.True(File.Exists(Path.Combine(server, "Conf", DrawingXMLConfig.ConfigFileName)));
            Directory.Delete(server, true);
            f.Wtdp.ExecuteNonQuery("DELETE FROM DataPaths WHERE Nr > @Nr", new[] { "@Nr" }, new object[] { lastNr });
        }

        [Fact]
        public void APrintHandsTheSelectedIdsToTheReportingProgram()
        {
            // The reporting program is placed next to the database file; that folder is where the
            // print is expected to write IDList.txt.
            var reporting = Path.Combine(Path.GetDirectoryName(f.DbPath), "WT-Reporting");
            Directory.CreateDirectory(reporting);
            File.Copy(Path.Combine(WTIO.WTApplicationRootDirectory, "WT-Reporting.exe"), Path.Combine(reporting, "WT-Reporting.exe"), true);
            // Any earlier IDList.txt is deleted first so that the assert reads only this print's
            // output.
            File.Delete(Path.Combine(reporting, "IDList.txt"));
            var table = new DataTable();
            table.Columns.Add("Nr", typeof(int));
            foreach (var nr in new[] { 3, 5, 8 })
                table.Rows.Add(nr);
            using (var form = new Form())
            {
                // ValueMember chooses the column whose values are handed on as ids.
                var dgv = new WTDataBoundDataGridViewBase { ValueMember = "Nr", Counter = 3 };
                form.Controls.Add(dgv);
                dgv.DataSource = table;
                // No row is current, and hiding row 1 (Nr 5) leaves 3 and 8 as the visible rows
                // that VisibleDGVRows selects.
                dgv.CurrentCell = null;
                dgv.Rows[1].Visible = false;

                // The database named as the README's command names it: a file in the current folder.
                string cwd = Environment.CurrentDirectory;
                // The database is opened by bare file name, so the current folder must be the
                // database's folder; the finally block restores it.
                Environment.CurrentDirectory = Path.GetDirectoryName(f.DbPath);
                try
                {
                    // Swaps the global provider; the finally block disposes it and puts the
                    // fixture's provider back, so later tests keep working even if Print throws.
                    WTDataProvider.WTDP = new WTOleDbDataProvider(Path.GetFileName(f.DbPath));
                    WTPrint.Print(f.Wtdp, WTPrint.FillIdList(f.Wtdp, dgv, WTPrint.VisibleDGVRows, false), "Tools\\ToolList");
                }
                finally
                {
                    WTDataProvider.WTDP.Dispose();
                    WTDataProvider.WTDP = f.Wtdp;
                    Environment.CurrentDirectory = cwd;
                }
            }

            // The first line is expected to name the report under "root\\", followed by the ids of
            // the visible rows in row order.
            Assert.Equal(new[] { "location: root\\Tools\\ToolList", "3", "8" }, File.ReadAllLines(Path.Combine(reporting, "IDList.txt")));
        }

        [Fact]
        public void JobStepsFollowTheSequenceOfTheJobType()
        {
            // From step 10, easy jumps to 50, full goes to 20 and netto to 30; 80 is the last easy
            // step and 20 is not in the easy sequence, so both give -1; the unknown type 99 gives
            // the same 50 as easy.
            Assert.Equal(50, JobStepType.GetNextStep((int)JTNr.easy, 10));
            Assert.Equal(20, JobStepType.GetNextStep((int)JTNr.full, 10));
            Assert.Equal(30, JobStepType.GetNextStep((int)JTNr.netto, 10));
            Assert.Equal(-1, JobStepType.GetNextStep((int)JTNr.easy, 80));
            Assert.Equal(-1, JobStepType.GetNextStep((int)JTNr.easy, 20));
            Assert.Equal(50, JobStepType.GetNextStep(99, 10));
            // In brutto, 10 to 30 is allowed, but 10 to 40, 10 to 20 and the backward move 30 to
            // 10 are refused.
            Assert.True(JobStepType.IsLegal((int)JTNr.brutto, 10, 30));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 10, 40));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 30, 10));
            Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 10, 20));
        }

        [Fact]
        public void AStepOfATemplateGetsTheNextStepOfItsJobTypeAndGoesWithIt()
        {
            // Nr 0 makes a new master; DBInsert assigns the Nr that the steps then point to.
            var master = new JobMaster(f.Wtdp, 0) { Name = "Full", JobType = JTNr.full };
            master.DBInsert();
            foreach (var step in new[] { 10, 20 })
                master.JobSteps.DBAdd(new JobStepType(f.Wtdp, master.NrAsInt, step));
            // A second master with its own step 10 shows that deleting the first master leaves
            // other masters' steps in place.
            var other = new JobMaster(f.Wtdp, 0) { Name = "Other" };
            other.DBInsert();
            other.JobSteps.DBAdd(new JobStepType(f.Wtdp, other.NrAsInt, 10));

            // A step loaded from the database takes its sequence from its master's type, full, so
            // 10 goes to 20.
            var step10 = new JobStepType(f.Wtdp, master.NrAsInt, 10);
            step10.FillData();
            Assert.Equal(20, step10.GetNextStep());

            var loaded = new JobMaster(f.Wtdp, master.Nr);
            loaded.FillData();
            Assert.Equal(new[] { 10, 20 }, loaded.JobSteps.ConvertAll(s => s.JobStep));
            // Loading every master through the bound list must also fill each master's steps.
            var all = new WTDataBoundList<JobMaster>(f.Wtdp);
            all.Load();
            Assert.Equal(new[] { 10, 20 }, all.Find(m => m.Nr == master.Nr).JobSteps.ConvertAll(s => s.JobStep));
            loaded.DBDelete();
            // Counts the rows in JobSteps directly, so the check does not depend on how entities
            // load.
            System.Func<object, object> steps = nr => f.Wtdp.ExecuteScalar("SELECT COUNT(*) FROM JobSteps WHERE JobMasterId=@Nr", new[] { "@Nr" }, new[] { nr });
            Assert.Equal(0, steps(master.Nr));
            Assert.Equal(1, steps(other.Nr));
        }

        [Fact]
        public void ANewToolCopyGetsTheNextDuploNrAndItsJobTheNextStepOfTheTemplateWithStatusTexts()
        {
            // The static user is expected to be stored as GUser on every new tool copy.
            ZendaViaApplication.appUser = new AppUser { Name = "tester" };
            var tool = new Tool(f.Wtdp) { TNumber = 7, ToolLife = TimeSpan.FromMinutes(90) };
            tool.DBInsert();
            var master = new JobMaster(f.Wtdp, 0) { Name = "Quick", JobType = JTNr.easy };
            master.DBInsert();
            // Location 601 has no job master, while 602 is linked to the easy master; the job
            // inserted below sits at 602.
            f.Wtdp.ExecuteNonQuery("INSERT INTO Locations (LocationId, Name, LocationTypeId, JobMasterId) VALUES (601, 'Crib', 1, NULL), (602, 'Machine', 3, @M)", new[] { "@M" }, new object[] { master.NrAsInt });
            // Captions that the test expects for step 10 when done and for step 50 when pending in
            // the easy sequence.
            f.Wtdp.ExecuteNonQuery("INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'E10Done', 'Planned'), ('PCS', 'en', 'JobStatus', 'E50Pending', 'Setting up')");

            var first = ToolDuplo.GetNewInstance(f.Wtdp, tool.NrAsInt);
            first.DBInsert();
            // The second copy is never inserted; it is expected to get DuploNr 2 because copy 1 is
            // already stored.
            var second = ToolDuplo.GetNewInstance(f.Wtdp, tool.NrAsInt);
            var read = new ToolDuplo(f.Wtdp, first.ID);
            read.FillData();
            // All values are compared in one string: copy numbers 1 and 2, the tool's T number 7,
            // location 601, tool life 90 minutes shown as 01:30:00, and the user.
            Assert.Equal("1 2 7 601 01:30:00 tester", $"{read.DuploNr} {second.DuploNr} {read.T} {read.CurLoc} {read.ToolLife} {read.GUser}");

            var inserted = new Job(f.Wtdp) { MLocationId = 602, Status = 10 };
            inserted.DBInsert();
            var job = new Job(f.Wtdp, inserted.ID);
            job.FillData();
            // The language and the standard texts are loaded before GetStatusText so that the
            // captions inserted above can be found.
            WTLanguage.GetInstance("PCS", true);
            Platform.WTProcess.Base.InitializeStandardTexts();
            // The job's location 602 leads to the easy master, so status 10 goes to 50.
            Assert.Equal(50, new JobStepType(f.Wtdp, job.MLocation.JobMasterId, job.Status).GetNextStep());
            Assert.Equal("Planned", Platform.WTProcess.Base.GetStatusText(JTNr.easy, job.Status, Platform.WTProcess.COMPLETION.Done));
            Assert.Equal("Setting up", Platform.WTProcess.Base.GetStatusText(JTNr.easy, 50, Platform.WTProcess.COMPLETION.Pending));
            f.Wtdp.ExecuteNonQuery("DELETE FROM Locations WHERE LocationId IN (601, 602)");
        }

        [Fact]
        public void TheCopiesOfAToolListsToolsNeedTheirPartsAgainstTheStockAtTheSite()
        {
            var tool = new Tool(f.Wtdp) { Descript = "P7" };
            tool.DBInsert();
            // -1 stands for true and 0 for false: 611 is the name-giving part, 612 a cutter and
            // 613 a measure point.
            f.Wtdp.ExecuteNonQuery("INSERT INTO Parts (ID, UActiv, MeasurePoint, Cutter, NameGiving) VALUES (611, -1, 0, 0, -1), (612, -1, 0, -1, 0), (613, -1, -1, 0, 0)");
            f.Wtdp.ExecuteNonQuery("INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (@T, 1, 611, 1), (@T, 2, 612, 2), (@T, 3, 612, 2), (@T, 4, 613, 1)", new[] { "@T" }, new object[] { tool.NrAsInt });
            // With SiteNr 1 the stock of site 1 (3 in stock, 2 available) is used; 612 has no site
            // row and shows 0/0.
            f.Wtdp.ExecuteNonQuery("INSERT INTO SiteParts (PartID, SiteNr, Stock, Available) VALUES (611, 1, 3, 2), (611, 2, 9, 9)");
            f.Wtdp.ExecuteNonQuery("INSERT INTO ToolList (ToolListNr, ToolNr) VALUES (611, @T)", new[] { "@T" }, new object[] { tool.NrAsInt });
            var other = new Tool(f.Wtdp) { Descript = "P7 other" };
            other.DBInsert();
            // Both tools have a copy 1, but only the tool in list 611 is expected to produce a
            // duplo.
            f.Wtdp.ExecuteNonQuery("INSERT INTO ToolDuplos (ToolNr, DuploNr) VALUES (@T, 1), (@O, 1)", new[] { "@T", "@O" }, new object[] { tool.NrAsInt, other.NrAsInt });
            LocalSettings.GetInstance().SiteNr = 1;

            var duplos = new NettoCalcDuploList(f.Wtdp, ToolList.GetToolNrList(611));
            duplos.Load();
            var duplo = Assert.Single(duplos);
            Assert.Equal(new[] { "611: 1 of 3/2", "612: 4 of 0/0" }, duplo.RequiredParts.ConvertAll(p => $"{p.PartId}: {p.Required} of {p.Stock}/{p.Available}"));
            // Only the cutter part 612 counts as an insert.
            Assert.Equal(612, Assert.Single(duplo.RequiredInserts).PartId);
            // Built with a tool number instead of a list, the list loads the copies of that one
            // tool.
            var ofTheTool = new NettoCalcDuploList(f.Wtdp, tool.NrAsInt);
            ofTheTool.Load();
            Assert.Equal(tool.NrAsInt, Assert.Single(ofTheTool).ToolNr);
        }

        [Fact]
        public void ACopyOfAToolCopyLeavesTheOriginalsToolListEntries()
        {
            ZendaViaApplication.appUser = new AppUser { Name = "tester" };
            var tool = new Tool(f.Wtdp) { TNumber = 8 };
            tool.DBInsert();
            var original = ToolDuplo.GetNewInstance(f.Wtdp, tool.NrAsInt);
            original.DBInsert();
            // -1 marks list 621 as a job tool list, and its entry for the tool has S = 1.
            f.Wtdp.ExecuteNonQuery("INSERT INTO ToolLists (Nr, IsJobToolList) VALUES (621, -1)");
            f.Wtdp.ExecuteNonQuery("INSERT INTO ToolList (ToolListNr, ToolNr, S) VALUES (621, @T, 1)", new[] { "@T" }, new object[] { tool.NrAsInt });

            var copy = new ToolDuplo(f.Wtdp, original.ID);
            copy.FillData();
            // After PrepareThisForCopy the update-or-insert stores a new copy, which gets the next
            // number, 2.
            copy.PrepareThisForCopy();
            copy.DBUpdateOrInsert();
            Assert.Equal(2, copy.DuploNr);
            // The original's list entry must still have S = 1 after the copy is stored.
            Assert.Equal(1, f.Wtdp.ExecuteScalar("SELECT S FROM ToolList WHERE ToolListNr = 621"));
        }
    }
}
