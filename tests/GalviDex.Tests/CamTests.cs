/*
 * Runs the CAM export program end to end on a freshly built sample database and temporary folder
 * tree, then checks the files it writes and the rows it writes back. Each test instance gets its
 * own folder with a directories file and its own copy of the database, and sets the material
 * fields in the user settings. Start launches the executable as a separate mono process and
 * returns its exit code. Run calls its Main in this process so that OnForm can find and answer its
 * dialogs from a background thread, and afterwards sets the shared data provider back to the
 * fixture's. Tools and Rows parse the written DAT files for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.WTCAMInterface;
using Xunit;

namespace GalviDex.Tests
{
    /// <summary>
    /// The NX interface run as NX's journal starts it, on the sample database (db/schema.sql and
    /// db/sample.sql), with a hand-made NXDirectories file: metric, inch, material and graphics
    /// folders, NX 10.0.
    /// </summary>
    [Collection("data")]
    public class CamTests
    {
        private readonly DataFixture f;
        /// <summary>
        /// A new GUID-named folder for each test instance, so the output files of one test are
        /// never read by another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "galvidex-cam-" + Guid.NewGuid().ToString("N"));
        private readonly string db;

        public CamTests(DataFixture f)
        {
            this.f = f;
            // Besides the four export folders, models is passed as /UM on every run and mappings
            // is the folder that the C4 tests name as CustomToolPath.
            foreach (string d in new[] { "metric", "inch", "mat", "graphics", "models", "mappings" })
                Directory.CreateDirectory(Path.Combine(dir, d));
            // Writes the full paths of the metric, inch, material and graphics folders, one per
            // line in that order, followed by a last line holding the version 10.0.
            File.WriteAllLines(Path.Combine(dir, "NXDirectories"), new[] { "metric", "inch", "mat", "graphics" }.Select(d => Path.Combine(dir, d)).Concat(new[] { "10.0" }));
            db = Path.Combine(dir, "sample.mdb");
            // Creates the database from the schema and sample scripts, so every test starts from
            // the same rows.
            DataFixture.MakeDb(db, "schema.sql", "sample.sql");
            // The three material field names are set before any run; a process started by Start
            // reads them from the registry, hence the flush below.
            AppUserSettings.GetInstance().MaterialField1 = "StNr";
            AppUserSettings.GetInstance().MaterialField2 = "Description";
            AppUserSettings.GetInstance().MaterialField3 = "Quality";
            // Mono writes registry changes to disk seconds later; the program started by the tests reads them there.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Datos\LanriNor\Settings\AppUser"))
                key.Flush();
        }

        /// <summary>Starts WTCAMInterface.exe as NX's journal does.</summary>
        private int Start(params string[] args)
        {
            // Each argument is wrapped in double quotes so that a path with spaces stays one
            // argument; the database, output and models folders always come before the test's own
            // switches.
            var all = new[] { "/DB", db, "/O", dir, "/UM", Path.Combine(dir, "models") }.Concat(args).Select(a => "\"" + a + "\"");
            // Starts the executable under mono without the shell, so the exit code returned is the
            // program's own.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WTCAMInterface.exe") + "\" " + string.Join(" ", all)) { UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                // Waits with no timeout; a dialog in the separate process cannot be reached by
                // OnForm, so tests that must answer dialogs use Run.
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>Runs the program's start in this process, so that its dialogs can be answered.</summary>
        private int Run(params string[] args)
        {
            try
            {
                // Uses the same leading arguments as Start; a /UM given by the test comes after
                // the default one, as in the models-folder-with-a-space test.
                return WTCAMInterfaceApp.Main(new[] { "/DB", db, "/O", dir, "/UM", Path.Combine(dir, "models") }.Concat(args).ToArray());
            }
            finally
            {
                // The finally sets the global provider back to the fixture's even when Main
                // throws, so later tests in the collection query the shared data through it.
                WTDataProvider.WTDP = f.Wtdp;
            }
        }

        /// <summary>The DATA rows of a file, split at '|'.</summary>
        private List<string[]> Rows(string file)
        {
            // Only lines starting with DATA are kept; index 0 holds the text before the first '|',
            // so the tests' field numbers start at 1.
            return File.ReadAllLines(Path.Combine(dir, file)).Where(l => l.StartsWith("DATA")).Select(l => l.Split('|')).ToList();
        }

        /// <summary>The TOOL_DATABASE rows of a folder by LIBRF, each column by its name in the FORMAT line before it.</summary>
        private Dictionary<string, Dictionary<string, string>> Tools(string folder)
        {
            var tools = new Dictionary<string, Dictionary<string, string>>();
            // The file must exist even when no tool was written to it, since File.ReadAllLines
            // throws on a missing file.
            string[] lines = File.ReadAllLines(Path.Combine(dir, folder, "TOOL_DATABASE.DAT"));
            for (int i = 1; i < lines.Length; i += 2)
            {
                string[] names = lines[i - 1].Split(' '), values = lines[i].Split('|');
                // Pairs the k-th name with the k-th value; a value line shorter than its name
                // line, or a repeated name, throws.
                var row = names.Select((n, k) => new { n, v = values[k] }).ToDictionary(c => c.n, c => c.v);
                // Keyed by the LIBRF column; a later row with the same LIBRF replaces the earlier
                // one. With a T-Prefix setting the key carries the prefix, as in T101.
                tools[row["LIBRF"]] = row;
            }
            return tools;
        }

        /// <summary>Acts once on the first shown form that matches, on the form's own thread.</summary>
        private static void OnForm(Func<Form, bool> match, Action<Form> act)
        {
            // A background thread polls for the form while the test thread is blocked inside Run,
            // which shows the dialogs.
            new Thread(() =>
            {
                // 600 polls of 100 ms give about a minute; if nothing matches, the thread ends
                // without acting and the test goes on.
                for (int i = 0; i < 600; i++)
                {
                    Thread.Sleep(100);
                    Form form = null;
                    // The form list can change while this thread enumerates it, which throws
                    // InvalidOperationException; that poll is skipped and the next one retries.
                    try { form = Application.OpenForms.Cast<Form>().FirstOrDefault(fm => fm.Visible && match(fm)); }
                    catch (InvalidOperationException) { }
                    if (form != null)
                    {
                        // A short wait gives the found form time to finish showing before it is
                        // acted on.
                        Thread.Sleep(300);
                        // Invoke runs the action on the thread that owns the form, as Windows
                        // Forms controls require; returning afterwards means only the first match
                        // is handled.
                        form.Invoke(new Action(() => act(form)));
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private static void Click(Form form, string button)
        {
            // Searches only the form's direct child buttons by exact text; First throws when none
            // matches.
            form.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        }

        [Fact]
        public void C1_AMachineIsExportedToTheNXFilesWithValuesFromItsRows()
        {
            Assert.Equal(0, Start("/M", "101", "/Q"));

            var metric = Tools("metric");
            // The four metric tools of machine 101; tool 102 is checked in the inch file below.
            Assert.Equal(new[] { "101", "103", "104", "105" }, metric.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "02", "01", "01", "01", "10", "1", "DMU 50", "4" }, new[] { "T", "ST", "UGT", "UGST", "DIA", "TLNUM", "HLDDES", "FN" }.Select(c => metric["101"][c]));
            Assert.Equal(new[] { "01", "01", "275", "C", "0.8", "4.76" }, new[] { "T", "ST", "OA", "IT", "NOSR", "THCK" }.Select(c => metric["104"][c]));
            Assert.Equal(new[] { "04", "02", "11" }, new[] { "T", "ST", "UGT" }.Select(c => metric["105"][c]));
            var inch = Tools("inch");
            Assert.Equal(new[] { "03", "01", "0.25", "118", "2.5" }, new[] { "T", "ST", "DIA", "PNTA", "FLEN" }.Select(c => inch["102"][c]));

            // Fields 1, 4, 6, 10 and 12 of each feed row, joined with '|', compared in file order.
            Assert.Equal(new[] { "101|101|5|120|0.05", "102|101|3|80|0.03", "103|102|0|90|0.1" },
                Rows("mat/FEEDS_SPEEDS.DAT").Select(r => string.Join("|", r[1], r[4], r[6], r[10], r[12])));
            Assert.Contains(Rows("mat/PART_MATERIALS.DAT"), r => r[1] == "1" && r[2] == "P1" && r[5] == "1.0503, C45, Unalloyed steel");
            Assert.Equal(new[] { "101", "102", "103", "104", "105" }, Rows("mat/TOOL_MATERIALS.DAT").Select(r => r[1]));
            Assert.Equal(8, File.ReadAllLines(Path.Combine(dir, "mat", "CUT_METHODS.DAT")).Length);
            // Trimming removes a leading byte order mark and line ends, so only the text itself is
            // compared.
            Assert.Equal("63|90|3|30|4", File.ReadAllText(Path.Combine(dir, "Probe-105.txt")).Trim('\uFEFF', '\r', '\n'));
            Assert.True(File.Exists(Path.Combine(dir, "graphics", "105", "105.prt")));
            // Opens the database again after the process has ended to read what the export stored:
            // CAM 13's tag and its five transferred tool rows.
            using (var wtdp = new WTOleDbDataProvider(db))
            {
                Assert.Equal("/UG", wtdp.OpenDataset("SELECT Tag FROM CAMs WHERE ID = 13").GetFieldValue("Tag"));
                Assert.Equal(5, wtdp.OpenDataTable("SELECT ToolNr FROM CAMTools WHERE CamID = 13 AND Transferred <> 0").Rows.Count);
            }
        }

        /// <summary>
        /// Selecting the list by number or by name must give the same three metric tools and the
        /// one inch tool.
        /// </summary>
        [Theory]
        [InlineData("/L", "101")]
        [InlineData("/LI", "TL-4711")]
        public void C1_AToolListIsExportedWithTheRegistersOfItsEntries(string listSwitch, string list)
        {
            Assert.Equal(0, Start(listSwitch, list, "/Q"));
            var metric = Tools("metric");
            Assert.Equal(new[] { "101", "103", "105" }, metric.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "11", "21", "31" }, new[] { "TLNUM", "ADJREG", "CUTCOMREG" }.Select(c => metric["101"][c]));
            Assert.Equal("23", metric["103"]["ADJREG"]);
            Assert.Equal(new[] { "102" }, Tools("inch").Keys);
        }

        [Fact]
        public void C1_OneToolIsExportedAndAToolWithoutCuttingPartIsSkippedWithItsMessage()
        {
            Assert.Equal(0, Start("/T", "101", "/Q"));
            Assert.Equal(new[] { "101" }, Tools("metric").Keys);
            Assert.Empty(Tools("inch"));

            string message = null;
            // The message box is found by its type name; its private string fields are joined to
            // get its text, then it is closed so that Run can return.
            OnForm(fm => fm.GetType().Name == "MessageBoxForm", fm => { message = string.Join(" ", fm.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(fi => fi.GetValue(fm) as string)); fm.Close(); });
            // Tool 107 runs in this process so its message can be caught; the run still ends with
            // 0 and writes no metric tool.
            Assert.Equal(0, Run("/T", "107"));
            Assert.Contains("no \"isCutting\"", message);
            Assert.Empty(Tools("metric"));
        }

        [Fact]
        public void C2_TheCuttingDataChosenInTheDialogReachesTheFeedsAndTheSelections()
        {
            // Starts with no remembered cutting data number; after the run it must hold 102, the
            // row chosen in the dialog.
            TempSettings.GetInstance().ActiveCutDataNrT = null;
            int offered = 0;
            // Registered before Run, because Run blocks until the program ends.
            OnForm(fm => fm is CuttingDataForm, fm =>
            {
                offered = fm.Controls.OfType<DataGridView>().Single().Rows.Count;
                ((CuttingDataForm)fm).SelectRow(102);
                Click(fm, "OK");
            });
            Assert.Equal(0, Run("/T", "101", "/SCD"));
            Assert.Equal(2, offered);
            Assert.Equal(new[] { "102|80|0.03" }, Rows("mat/FEEDS_SPEEDS.DAT").Select(r => string.Join("|", r[1], r[10], r[12])));
            Assert.Equal(102, TempSettings.GetInstance().ActiveCutDataNrT);
            Assert.Equal(2, AppUserSelections.GetInstance().SelMatClassNr);
            Assert.Null(AppUserSelections.GetInstance().SelMaterialNr);
        }

        [Fact]
        public void C3_AToolWithoutNXClassGetsTheOneChosenAndItsClassKeepsIt()
        {
            // Picks the End Mill entry and ticks the form's only check box before pressing OK.
            OnForm(fm => fm is StyleSelector, fm =>
            {
                var types = fm.Controls.OfType<ListBox>().Single();
                types.SelectedIndex = types.Items.Cast<object>().ToList().FindIndex(t => t.ToString() == "End Mill");
                fm.Controls.OfType<CheckBox>().Single().Checked = true;
                Click(fm, "OK");
            });
            Assert.Equal(0, Run("/T", "106"));
            Assert.Equal(new[] { "02", "01", "6" }, new[] { "T", "ST", "DIA" }.Select(c => Tools("metric")["106"][c]));
            using (var wtdp = new WTOleDbDataProvider(db))
                Assert.Equal("/XY12 /UG0201", wtdp.OpenDataset("SELECT Comment FROM Classes WHERE Nr = 106").GetFieldValue("Comment"));
        }

        [Fact]
        public void C4_AMappingInTheCustomToolPathOverridesItsColumns()
        {
            // Sets the T prefix for LIBRF and names the mappings folder relative to the output
            // folder.
            File.WriteAllText(Path.Combine(dir, "NXConfiguration.xml"),
                "<NXConfiguration><Setting name='T-Prefix'>T</Setting><Setting name='CustomToolPath'>mappings</Setting></NXConfiguration>");
            // Mapped fields are formulas in the custom tool language; fields without a mapping,
            // such as FN, keep the values seen in C1.
            File.WriteAllText(Path.Combine(dir, "mappings", "NX0201.xml"),
                "<FieldMapping T='02' ST='01' UGT='01' UGST='01'><Field name='DIA'>OBRETIX(Tools.DMC) * 2 + OBRETIX(PartNG.ToolPart.AdjZVal)</Field>" +
                "<Field name='User-1'>'L=' @ OBRETIX(Tools.CLength)</Field></FieldMapping>");
            Assert.Equal(0, Run("/T", "101", "/Q"));
            var row = Tools("metric")["T101"];
            Assert.Equal(new[] { "60", "L=22", "4" }, new[] { "DIA", "User-1", "FN" }.Select(c => row[c]));
        }

        [Fact]
        public void C4_AToolOfAMappedNewClassKeepsItsNXTypeInTheFeeds()
        {
            File.WriteAllText(Path.Combine(dir, "NXConfiguration.xml"),
                "<NXConfiguration><Setting name='CustomToolPath'>mappings</Setting></NXConfiguration>");
            File.WriteAllText(Path.Combine(dir, "mappings", "NXNY01.xml"),
                "<FieldMapping T='02' ST='01' UGT='01' UGST='01'><Field name='User-1'>'NY'</Field></FieldMapping>");
            // Changes class 101's comment to /UGNY01, which matches the name of the mapping file
            // written above.
            using (var wtdp = new WTOleDbDataProvider(db))
                wtdp.ExecuteNonQuery("UPDATE Classes SET Comment = @A WHERE Nr = @B", new[] { "@A", "@B" }, new object[] { "/UGNY01", 101 });
            Assert.Equal(0, Run("/T", "101", "/Q"));
            Assert.Equal("NY", Tools("metric")["101"]["User-1"]);
            // Column 2 of both feed rows must stay 01.
            Assert.Equal(new[] { "01", "01" }, Rows("mat/FEEDS_SPEEDS.DAT").Select(r => r[2]));
        }

        [Fact]
        public void C5_HolderRowsAndFormSegmentsFollowFromTheDrawnOutline()
        {
            Assert.Equal(0, Run("/T", "103", "/Q"));
            // Fields of each holder row, then of each segment row, are compared in file order.
            Assert.Equal(new[] { "T103_HOLD|1|1|||", "T103_HOLD|2||1|40|60" },
                Rows("metric/HOLDER_DATABASE.DAT").Select(r => string.Join("|", r[1], r[2], r[5], r[10], r[11], r[12])));
            Assert.Equal(new[] { "0|7.0000|0.0000", "1|12.0000|1.5708", "2|65.0000|1.5708" },
                Rows("metric/SEGMENTED_TOOL_DATABASE.DAT").Select(r => string.Join("|", r[4], r[5], r[6])));
            Assert.True(File.Exists(Path.Combine(dir, "models", "103.geo")));
        }

        [Fact]
        public void C5_ShapesAreDrawnIntoAModelsFolderWhosePathHasASpace()
        {
            // The space must stay inside one argument; this /UM follows the default one that Run
            // passes.
            string models = Path.Combine(dir, "my models");
            Directory.CreateDirectory(models);
            Assert.Equal(0, Run("/UM", models, "/T", "103", "/Q"));
            Assert.True(File.Exists(Path.Combine(models, "103.dxf")));
        }
    }
}
