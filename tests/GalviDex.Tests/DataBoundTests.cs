/*
 * Tests the data-bound entity layer against the shared "data" database. A DataPaths row goes
 * through insert, load by name, update, copy and delete. A nested entity with a text key also
 * deletes its matching CustomData rows, and an entity with a two-part key is checked for
 * existence. Each test removes the rows it adds, so the one database stays usable by the tests
 * that follow.
 */
using System;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class DataBoundTests
    {
        private readonly WTDataProvider wtdp;

        public DataBoundTests(DataFixture f)
        {
            wtdp = f.Wtdp;
        }

        [Fact]
        public void ADataPathIsInsertedLoadedUpdatedCopiedAndDeleted()
        {
            var dp = new DataPaths(wtdp) { Pos = 4, DPName = "B3Path", IsDataPath = true, DataPath = "/tmp/b3", UpNr = null };
            // DBInsert returns the count of rows written, here 1, and gives dp the Nr that the
            // load by name must match.
            Assert.Equal(1, dp.DBInsert());

            var loaded = DataPaths.GetDataPathByName(wtdp, "B3Path");
            Assert.Equal(dp.Nr, loaded.Nr);
            Assert.Equal("/tmp/b3", loaded.DataPath);
            Assert.True(loaded.IsDataPath);
            Assert.Null(loaded.UpNr);
            // A freshly loaded entity starts unchanged; only the setters below mark it for update.
            Assert.False(loaded.Changed);

            loaded.DataPath = "/tmp/b3new";
            loaded.UpNr = 9;
            Assert.Equal(1, loaded.DBUpdate());
            // The update also reaches the registry that WTDataPaths reads by name.
            Assert.Equal("/tmp/b3new", WTDataPaths.GetRegistry("B3Path"));
            var again = new DataPaths(wtdp, loaded.NrAsInt);
            again.FillData();
            Assert.Equal("/tmp/b3new", again.DataPath);
            Assert.Equal(9, again.UpNr);

            var copy = new DataPaths(wtdp);
            copy.CopyFrom(again);
            Assert.Equal(1, copy.DBInsert());
            // The copy takes the next key after the row it was copied from: with again.Nr at n,
            // copy.Nr is n + 1.
            Assert.Equal(again.Nr + 1, copy.Nr);
            Assert.True(copy.Exists());
            Assert.Equal("/tmp/b3new", copy.DataPath);

            Assert.Equal(1, again.DBDelete());
            Assert.Equal(1, copy.DBDelete());
            Assert.False(new DataPaths(wtdp, loaded.NrAsInt).Exists());
            Assert.Null(DataPaths.GetDataPathByName(wtdp, "B3Path"));
        }

        /// <summary>A setting of table AppSettings keyed by its name, with its notes in CustomData.</summary>
        [DBTable("AppSettings", "Setting")]
        [ChildRelation("CustomData", "CName", true)]
        private class NamedSetting : WTDataBoundWithNoAutoKey
        {
            public NamedSetting(WTDataProvider wtdp) : base(wtdp) { }

            [DBFieldString]
            public string Setting { get; set; }

            [DBFieldTimeSpan("ValL")]
            public TimeSpan Wait { get; set; }
        }

        [Fact]
        public void AnEntityWithATextKeyIsFoundAndDeletedWithItsChildren()
        {
            // The key holds an apostrophe, yet it must still insert, match and delete like any
            // other text key.
            var s = new NamedSetting(wtdp) { Setting = "Operator's list" };
            // Wait is stored in column ValL and is zero before anything is read.
            Assert.Equal(TimeSpan.Zero, s.Wait);
            Assert.False(s.Exists(false));
            Assert.Equal(1, s.DBInsert());
            Assert.True(s.Exists(false));
            wtdp.ExecuteNonQuery("INSERT INTO CustomData (Nr, CName) VALUES (@A, @B), (@C, @D)", new[] { "@A", "@B", "@C", "@D" }, new object[] { 951, s.Setting, 952, "Other" });

            // The child relation on CName deletes the CustomData rows whose CName equals the
            // setting. Row 951 goes and row 952 ("Other") stays, so the count below is 1.
            Assert.Equal(1, s.DBDelete());
            Assert.False(s.Exists(false));
            Assert.Equal(1, Convert.ToInt32(wtdp.ExecuteScalar("SELECT COUNT(*) FROM CustomData WHERE Nr IN (@A, @B)", new[] { "@A", "@B" }, new object[] { 951, 952 })));
            // Removes the unrelated child row that the delete kept.
            wtdp.ExecuteNonQuery("DELETE FROM CustomData WHERE Nr = @A", new[] { "@A" }, new object[] { 952 });
        }

        [Fact]
        public void ACompoundKeyEntityIsCheckedWithoutLoading()
        {
            wtdp.ExecuteNonQuery("INSERT INTO ToolParts (ToolNr, Pos, PartID) VALUES (@T, @P, @I)", new[] { "@T", "@P", "@I" }, new object[] { 951, 3, 7 });
            var tp = new ToolPartBase(wtdp, 951, 3);
            Assert.True(tp.Exists(false));
            // Exists(false) finds the row, yet PartID stays 0 although the row holds 7, so the
            // check fills no fields.
            Assert.Equal(0, tp.PartID);
            Assert.False(new ToolPartBase(wtdp, 951, 4).Exists(false));
            Assert.Equal(1, tp.DBDelete());
        }
    }
}
