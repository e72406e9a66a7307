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
            Assert.Equal(1, dp.DBInsert());

            var loaded = DataPaths.GetDataPathByName(wtdp, "B3Path");
            Assert.Equal(dp.Nr, loaded.Nr);
            Assert.Equal("/tmp/b3", loaded.DataPath);
            Assert.True(loaded.IsDataPath);
            Assert.Null(loaded.UpNr);
            Assert.False(loaded.Changed);

            loaded.DataPath = "/tmp/b3new";
            loaded.UpNr = 9;
            Assert.Equal(1, loaded.DBUpdate());
            Assert.Equal("/tmp/b3new", WTDataPaths.GetRegistry("B3Path"));
            var again = new DataPaths(wtdp, loaded.NrAsInt);
            again.FillData();
            Assert.Equal("/tmp/b3new", again.DataPath);
            Assert.Equal(9, again.UpNr);

            var copy = new DataPaths(wtdp);
            copy.CopyFrom(again);
            Assert.Equal(1, copy.DBInsert());
            Assert.Equal(again.Nr + 1, copy.Nr);
            Assert.True(copy.Exists());
            Assert.Equal("/tmp/b3new", copy.DataPath);

            Assert.Equal(1, again.DBDelete());
            Assert.Equal(1, copy.DBDelete());
            Assert.False(new DataPaths(wtdp, loaded.NrAsInt).Exists());
            Assert.Null(DataPaths.GetDataPathByName(wtdp, "B3Path"));
        }
    }
}
