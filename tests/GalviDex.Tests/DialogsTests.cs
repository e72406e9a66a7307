using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDexExample;
using Xunit;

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

        private static T Find<T>(Control f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        /// <summary>Runs the test on a database of schema.sql and sample.sql, as the default provider.</summary>
        private void OnSample(System.Action test)
        {
            var dir = System.AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "sample.sql")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            var path = db.DbPath + ".sample.mdb";
            foreach (var sql in new[] { "schema.sql", "sample.sql" })
                using (var p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + path + "\" \".read '" + Path.Combine(dir, "db", sql) + "'\"") { UseShellExecute = false }))
                    p.WaitForExit();
            var sample = WTDataProvider.WTDP = new WTOleDbDataProvider(path);
            try { test(); }
            finally
            {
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
            f.DataApplied += (s, e) => applied = e.ValueAsInt;
            f.Show();
            var grid = Find<DataGridView>(f, "dgv_Entities");
            int all = System.Convert.ToInt32(WTDataProvider.WTDP.ExecuteScalar("SELECT COUNT(*) FROM Tools"));
            Assert.Equal(all, grid.Rows.Count);
            Find<TextBox>(f, "txtFilter").Text = "drill";
            Assert.Equal(3, grid.Rows.Count);
            f.Classes.SelectedValue = 1;
            f.Classes.Criterion.Set(f.Classes.SelectedValue);
            Find<Button>(f, "btnRequeryLbo").PerformClick();
            Assert.Equal(0, grid.Rows.Count);
            f.Classes.Criterion.Set(null);
            Find<TextBox>(f, "txtFilter").Text = "";
            Assert.Equal(all, grid.Rows.Count);
            grid.CurrentCell = grid.Rows[2].Cells[0];
            Find<Button>(f, "btnOK").PerformClick();
            Assert.Equal(3, applied);
            f.Dispose();
        });
    }
}
