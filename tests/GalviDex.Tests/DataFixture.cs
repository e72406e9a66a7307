using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GalviDex.Base;
using Xunit;

namespace GalviDex.Tests
{
    /// <summary>
    /// One database made from db/schema.sql with sqlite3, opened as the default provider through
    /// the stand-in Jet engine, for all tests of the "data" collection.
    /// </summary>
    public sealed class DataFixture : IDisposable
    {
        public readonly string DbPath = Path.Combine(Path.GetTempPath(), "galvidex-test-" + Guid.NewGuid().ToString("N") + ".mdb");
        public readonly WTDataProvider Wtdp;

        public DataFixture()
        {
            MakeDb(DbPath, "schema.sql");
            Wtdp = WTDataProvider.WTDP = new WTOleDbDataProvider(DbPath);
        }

        /// <summary>The repository's folder: the first one above the tests that holds db/schema.sql.</summary>
        public static string Repo()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        /// <summary>Makes the database file from the scripts of db/ with sqlite3, in their order.</summary>
        public static void MakeDb(string path, params string[] scripts)
        {
            foreach (string sql in scripts)
                using (var p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + path + "\" \".read '" + Path.Combine(Repo(), "db", sql) + "'\"") { UseShellExecute = false }))
                    p.WaitForExit();
        }

        /// <summary>Runs the example program with the arguments; gives its exit code and its output.</summary>
        public static int Example(out string output, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GalviDexExample.exe") + "\" \"" + string.Join("\" \"", args) + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public static T Find<T>(Control f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            Wtdp.Dispose();
            File.Delete(DbPath);
        }
    }

    [CollectionDefinition("data")]
    public class DataCollection : ICollectionFixture<DataFixture> { }
}
