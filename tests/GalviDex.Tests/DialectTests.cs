/*
 * Checks that the default provider's query builder gives Jet SQL that runs on the test database,
 * and that WTMSSQLDataProvider builds SQL Server text. Rows are inserted directly, with Jet's -1
 * for true, and data paths above Nr 100 are removed at the end.
 */
using System.Data;
using System.Linq;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class DialectTests
    {
        private readonly WTDataProvider wtdp;

        public DialectTests(DataFixture f)
        {
            wtdp = f.Wtdp;
        }

        [Fact]
        public void JetQueriesRunOnTheStandInAndSqlServerTextIsBuilt()
        {
            // Top2 and Local have no parent; Temp and Export hang under Local for workstations 7
            // and 8.
            wtdp.ExecuteNonQuery("INSERT INTO DataPaths (Nr, UpNr, Pos, DPName, IsDataPath, DataPath, WorkstationId) VALUES (101, NULL, 2, 'Top2', 0, 'a', NULL)");
            wtdp.ExecuteNonQuery("INSERT INTO DataPaths (Nr, UpNr, Pos, DPName, IsDataPath, DataPath, WorkstationId) VALUES (102, NULL, 1, 'Local', 0, 'b', NULL)");
            wtdp.ExecuteNonQuery("INSERT INTO DataPaths (Nr, UpNr, Pos, DPName, IsDataPath, DataPath, WorkstationId) VALUES (103, 102, 1, 'Temp', -1, 'c', 7)");
            wtdp.ExecuteNonQuery("INSERT INTO DataPaths (Nr, UpNr, Pos, DPName, IsDataPath, DataPath, WorkstationId) VALUES (104, 102, 2, 'Export', -1, 'd', 8)");
            wtdp.ExecuteNonQuery("INSERT INTO Owner (Nr, OName, Expert) VALUES (1, 'OWN', 0)");
            wtdp.ExecuteNonQuery("INSERT INTO Owner (Nr, OName, Expert) VALUES (2, 'DRX', -1)");
            wtdp.ExecuteNonQuery("INSERT INTO Locations (LocationId, Name, UpLocationId) VALUES (1, 'Store', NULL)");
            wtdp.ExecuteNonQuery("INSERT INTO Locations (LocationId, Name, UpLocationId) VALUES (2, 'Shelf', 1)");

            var dps = wtdp.OpenDataTable(wtdp.GetQuery.S_DataPaths(7)).Rows.Cast<DataRow>().Select(r => r["DPName"]).ToArray();
            // Export, of workstation 8, is left out for workstation 7. Local (Pos 1) comes with
            // its child Temp before Top2 (Pos 2).
            Assert.Equal(new object[] { "Local", "Temp", "Top2" }, dps);
            var experts = wtdp.OpenDataTable(wtdp.GetQuery.S_ExpertSelectForm());
            // Only DRX has a nonzero Expert flag, so exactly one row comes back.
            Assert.Equal("DRX", experts.Rows.Cast<DataRow>().Single()["OName"]);
            var tree = wtdp.OpenDataTable(wtdp.GetQuery.S_LocationsTreeView()).Rows.Cast<DataRow>();
            // Shelf's parent is 1, while Store has no parent and must come back as 0 rather than
            // null.
            Assert.Equal(new[] { 1, 0 }, tree.Select(r => System.Convert.ToInt32(r["UpLocId"])).ToArray());
            Assert.Contains(new DataPaths(wtdp).GetRandomKey(), new[] { 101, 102, 103, 104 });

            using (var sql = new WTMSSQLDataProvider("Server=none"))
            {
                // Only the built query text is compared; no query is run through the "Server=none"
                // connection string.
                Assert.Equal("SELECT TOP 1 Nr FROM DataPaths ORDER BY NEWID()", sql.GetQuery.S_RandomKeyValue("DataPaths", "Nr"));
                Assert.Contains("ISNULL(UpLocationId, 0) AS UpLocId", sql.GetQuery.S_LocationsTreeView());
            }
            wtdp.ExecuteNonQuery("DELETE FROM DataPaths WHERE Nr > 100");
        }
    }
}
