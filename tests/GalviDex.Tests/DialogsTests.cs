/*
 * Drives the example program's forms against a fresh database built from schema.sql and
 * sample.sql. The search dialogs list, filter and hand back a choice; the tool copy search shows
 * the copy's usages; expert tiles start a program; the machine form saves, copies, adds, deletes
 * and steps through rows. Most tests swap the default provider for the sample database and restore
 * the fixture's provider afterwards. The combo box test runs the example program as its own
 * process and reads its printed lines. Message boxes block until dismissed, so a timer answers
 * them.
 */
using System.Linq;
using System.IO;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDexExample;
using Xunit;
using static GalviDex.Tests.DataFixture;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class DialogsTests
    {
        private readonly DataFixture db;

        public DialogsTests(DataFixture db)
        {
            this.db = db;
        }


        /// <summary>Runs the action, answering each message box it shows; returns their texts.</summary>
        private static System.Collections.Generic.List<string> Answering(DialogResult answer, System.Action action)
        {
            // The timer's ticks run on the UI thread while the message box's own loop pumps
            // messages, so the texts are gathered during the blocking call.
            var texts = new System.Collections.Generic.List<string>();
            using (var t = new Timer { Interval = 200 })
            {
                t.Tick += (s, e) =>
                {
                    // Message boxes are found by their form type name. ToList takes a copy because
                    // setting DialogResult closes the form and changes OpenForms.
                    foreach (var m in Application.OpenForms.Cast<Form>().Where(m => m.GetType().Name == "MessageBoxForm" && m.Visible).ToList())
                    {
                        texts.Add((string)m.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(m));
                        m.DialogResult = answer;
                    }
                };
                t.Start();
                action();
            }
            return texts;
        }

        /// <summary>Runs the test on a database of schema.sql and sample.sql, as the default provider.</summary>
        private void OnSample(System.Action test)
        {
            // A separate file beside the fixture's database keeps the sample rows apart from rows
            // that other tests insert.
            var path = db.DbPath + ".sample.mdb";
            MakeDb(path, "schema.sql", "sample.sql");
            var sample = WTDataProvider.WTDP = new WTOleDbDataProvider(path);
            try { test(); }
            finally
            {
                // The provider is restored first, in finally, so a failing test still leaves later
                // tests of the collection on the fixture's database.
                WTDataProvider.WTDP = db.Wtdp;
                sample.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void ToolSearchListsNarrowsAndHandsBackTheChosenTool() => OnSample(() =>
        {
            var f = new ToolSearch();
            object applied = null;
            // ValueAsInt is the key of the row that is current when OK is pressed.
            f.DataApplied += (s, e) => applied = e.ValueAsInt;
            f.Show();
            var grid = Find<DataGridView>(f, "dgv_Entities");
            int all = System.Convert.ToInt32(WTDataProvider.WTDP.ExecuteScalar("SELECT COUNT(*) FROM Tools"));
            Assert.Equal(all, grid.Rows.Count);
            Find<TextBox>(f, "txtFilter").Text = "drill";
            // Typing into the filter queries again at once; three sample tools match "drill".
            Assert.Equal(3, grid.Rows.Count);
            f.Classes.SelectedValue = 1;
            // Setting SelectedValue alone filters nothing. The criterion is set from it, and the
            // requery button applies it together with the text filter, which leaves no rows.
            f.Classes.Criterion.Set(f.Classes.SelectedValue);
            Find<Button>(f, "btnRequeryLbo").PerformClick();
            Assert.Equal(0, grid.Rows.Count);
            // Delete clears the criterion combo box.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f.Classes, new object[] { new KeyEventArgs(Keys.Delete) });
            Assert.Equal(-1, f.Classes.SelectedIndex);
            Find<TextBox>(f, "txtFilter").Text = "";
            Assert.Equal(all, grid.Rows.Count);
            grid.CurrentCell = grid.Rows[2].Cells[0];
            Find<Button>(f, "btnOK").PerformClick();
            // In the unfiltered sample list, the third row is tool 3.
            Assert.Equal(3, applied);
            f.Dispose();
        });
    

        [Fact]
        public void PlaceSearchListsThePlacesWithTheirCopiesNarrowsAndHandsBackThePlace() => OnSample(() =>
        {
            var f = new PlaceSearch();
            object applied = null;
            f.DataApplied += (s, e) => applied = e.ValueAsInt;
            f.Show();
            var grid = Find<DataGridView>(f, "dgv_Entities");
            // Each row reads the place, then "tool/copy" when the place holds a copy, or nothing
            // when that cell is DBNull. P-01 and P-02 are empty, and A-01 holds copy 2 of tool 1.
            Assert.Equal(new[] { "P-01 ", "P-02 ", "A-01 1/2", "A-02 1/3" }, grid.Rows.Cast<DataGridViewRow>().Select(r =>
                r.Cells["colPlace"].Value + " " + (r.Cells["colCurTool"].Value is System.DBNull ? "" : r.Cells["colCurTool"].Value + "/" + r.Cells["colNr"].Value)));
            Find<TextBox>(f, "txtFilter").Text = "shelf";
            // The filter "shelf" leaves two places, and choosing the second one hands back place
            // 2.
            Assert.Equal(2, grid.Rows.Count);
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Find<Button>(f, "btnOK").PerformClick();
            Assert.Equal(2, applied);
            f.Dispose();
        });

        [Fact]
        public void CriterionComboBoxesListTheRowsTheUserMayChoose()
        {
            string path = db.DbPath + ".combos.mdb";
            MakeDb(path, "schema.sql", "sample.sql");
            // The example program gets the database path as an argument and must end with exit
            // code 0.
            Assert.Equal(0, Example(out string output, "combos", path));
            File.Delete(path);
            // Each output line reads "BoxName: value text", one line per entry.
            var items = output.Trim().Split('\n');
            // Only licensed sites (one without a licence code), machines that keep tools, the NC types of the user's roles.
            Assert.Equal(new[] { "SitesComboBox: 1 Main plant" }, items.Where(i => i.StartsWith("Sites")));
            Assert.DoesNotContain("ToolsMachinesComboBox: 3 Old drill press", items);
            Assert.Contains("MachinesComboBox: 3 Old drill press", items);
            Assert.Equal(new[] { "NCObjectTypesComboBox: 1 NC program", "NCObjectTypesComboBox: 2 Tool list" }, items.Where(i => i.StartsWith("NCObjectTypes")));
            // MatClasses begins with an empty entry of value 0, then lists M1 before P1.
            Assert.Equal(new[] { "MatClassesComboBox: 0 ", "MatClassesComboBox: 2 M1 | Stainless steel | 200 HB", "MatClassesComboBox: 1 P1 | Steel up to 500 N/mm2 | 180 HB" },
                items.Where(i => i.StartsWith("MatClasses")));
            Assert.Equal(9, items.Select(i => i.Split(':')[0]).Distinct().Count());
        }

        [Fact]
        public void ToolCopySearchShowsPlaceAndTheJobsThatUseTheCopy() => OnSample(() =>
        {
            var f = new ToolDuploSearch();
            f.Show();
            var grid = Find<DataGridView>(f, "dgv_Entities");
            // Selecting the second row must show copy 11, whose location and place names the
            // joined query reads below.
            grid.CurrentCell = grid.Rows[1].Cells[0];
            // Jet SQL needs the first join in parentheses when two joins are chained.
            var copy = WTDataProvider.WTDP.OpenDataTable("SELECT L.Name, P.Name FROM (ToolDuplos D INNER JOIN Locations L ON L.LocationId = D.CurLoc) INNER JOIN LocationPlaces P ON P.Id = D.CurPlace WHERE D.ID = 11").Rows[0];
            Assert.Equal(new[] { copy[0], copy[1] }, new[] { grid.CurrentRow.Cells["colCurLocation"].Value, grid.CurrentRow.Cells["colCurPlace"].Value });
            var usages = f.Usages.wtDgvUsage;
            // The usage grid holds one row per JobDuplos row of copy 11, and the first row shows
            // order A-4711.
            Assert.Equal(System.Convert.ToInt32(WTDataProvider.WTDP.ExecuteScalar("SELECT COUNT(*) FROM JobDuplos WHERE DuploId = 11")), usages.Rows.Count);
            Assert.Equal("A-4711", usages.Rows[0].Cells["colOrderNo"].FormattedValue);
            // Mono draws no text in a row lower than its font
            Assert.True(usages.Rows[0].Height >= usages.RowsDefaultCellStyle.Font.Height + 4);
            f.Dispose();
        });
    
        [Fact]
        public void ExpertTilesOnePerOwnerWithAnExpertAndAClickStartsIt() => OnSample(() =>
        {
            var root = System.AppDomain.CurrentDomain.BaseDirectory;
            var log = Path.Combine(root, "WTExperts.log");
            File.Delete(log);
            var nr = System.Convert.ToInt32(WTDataProvider.WTDP.ExecuteScalar("SELECT MIN(Nr) FROM Owner WHERE Expert <> 0"));
            // The stub program is copied as WTE<nr>.exe, for the owner with the lowest Nr that has
            // an expert. Its log is deleted first, so only this run's output counts.
            File.Copy(Path.Combine(Repo(), "stubs", "WTExpert", "bin", "Debug", "net48", "WTExpert.exe"), Path.Combine(root, "WTE" + nr + ".exe"), true);
            WTLanguage.GetInstance("WTT", true);
            var f = GalviDex.Platform.ExpertSelectForm.GetInstance("Tool");
            f.Show();
            // Up to nine tiles exist. Only the visible ones count, and there must be one per owner
            // with a nonzero Expert.
            var tiles = System.Linq.Enumerable.Range(1, 9).Select(i => Find<Control>(f, "picBox" + i)).Where(p => p.Visible).ToList();
            Assert.Equal(System.Convert.ToInt32(WTDataProvider.WTDP.ExecuteScalar("SELECT COUNT(*) FROM Owner WHERE Expert <> 0")), tiles.Count);
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tiles[0], new object[] { System.EventArgs.Empty });
            // A click hides the form and must start the tile's program with /entity:Tool.
            Assert.False(f.Visible);
            // The program runs in its own process, so the log is polled every 100 ms for at most
            // 10 s.
            for (int i = 0; i < 100 && !File.Exists(log); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal("WTE" + nr + " /entity:Tool", File.ReadAllText(log).Trim());
            f.Dispose();
            File.Delete(Path.Combine(root, "WTE" + nr + ".exe"));
        });
    
        [Fact]
        public void MachineFormLoadsSavesMakesCopiesDeletesAndMovesThroughTheSearch() => OnSample(() =>
        {
            System.Func<string, object> scalar = sql => WTDataProvider.WTDP.ExecuteScalar(sql);
            var f = new MachineForm { MsgCreate = 0, MsgCopy = 0, MsgDelete = 0 };
            System.Action<string> click = name => Find<Button>(f, name).PerformClick();
            f.Show();
            // Once shown, the header spans the form's whole client width.
            Assert.Equal(f.ClientSize.Width, Find<Control>(f, "wtMasterDataHeader").Width);
            f.LoadData(2);
            f.PresetFileDef.Text = "lathe.cfg";
            // WriteValue pushes the text into the bound entity now. A binding may otherwise write
            // only when the control is validated, and the save would then store the old value.
            f.PresetFileDef.DataBindings[0].WriteValue();
            click("btnSave");
            Assert.Equal("lathe.cfg", scalar("SELECT PresetFileDef FROM Machines WHERE Nr = 2"));
            var machines = System.Convert.ToInt32(scalar("SELECT COUNT(*) FROM Machines"));
            click("btnCopy");
            // After Copy, the form shows the new copy's Nr, and that row carries the saved
            // lathe.cfg.
            Assert.Equal("lathe.cfg", WTDataProvider.WTDP.ExecuteScalar("SELECT PresetFileDef FROM Machines WHERE Nr = @Nr", new[] { "@Nr" }, new object[] { int.Parse(f.Nr.Text) }));
            click("btnNew");
            // Copy and New each add a row, so there are two more rows than before.
            Assert.Equal(machines + 2, System.Convert.ToInt32(scalar("SELECT COUNT(*) FROM Machines")));
            click("btnDelete");
            // Deleting the new, empty machine clears the form and leaves one row more than at the
            // start.
            Assert.Equal("", f.Nr.Text);
            Assert.Equal(machines + 1, System.Convert.ToInt32(scalar("SELECT COUNT(*) FROM Machines")));
            f.LoadData(1);
            var shown = Answering(DialogResult.OK, () => click("btnDelete"));
            // Machine 1 still has tools. The second message lists one line per tool after its
            // first line, so the line count minus one equals the tool count, and machine 1 stays
            // in the table.
            Assert.Equal(scalar("SELECT COUNT(*) FROM Tools WHERE MachineNr = 1"), shown[1].Split('\n').Length - 1);
            Assert.Equal(1, scalar("SELECT COUNT(*) FROM Machines WHERE Nr = 1"));
            var search = f.Search();
            var grid = Find<DataGridView>(search, "dgv_Entities");
            // Row 1 is chosen in the search. Next and Prev then step through the same grid order,
            // to row 2 and back to row 1.
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Find<Button>(search, "btnOK").PerformClick();
            click("btnNext");
            Assert.Equal(grid.Rows[2].Cells["colNr"].Value.ToString(), f.Nr.Text);
            click("btnPrev");
            Assert.Equal(grid.Rows[1].Cells["colNr"].Value.ToString(), f.Nr.Text);
            search.Dispose();
            f.Dispose();
        });
    }
}
