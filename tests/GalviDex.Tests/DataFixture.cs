using System;
using System.Diagnostics;
using System.IO;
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
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            using (var p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + DbPath + "\" \".read '" + Path.Combine(dir, "db", "schema.sql") + "'\"") { UseShellExecute = false }))
                p.WaitForExit();
            Wtdp = WTDataProvider.WTDP = new WTOleDbDataProvider(DbPath);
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
