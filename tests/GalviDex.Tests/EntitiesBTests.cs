/*
 * Checks tool lists, cut data, part field defaults, catalog keys, price definitions and tool parts
 * on the shared database. Part rules are checked through the example program on a sample database.
 * The constructor makes "tester" the current user, and a copied tool list then records that name
 * as its GSign.
 */
using System.IO;
using System.Linq;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class EntitiesBTests
    {
        private readonly WTDataProvider wtdp;
        private readonly string dbPath;

        public EntitiesBTests(DataFixture f)
        {
            wtdp = f.Wtdp;
            dbPath = f.DbPath;
            ZendaViaApplication.appUser = new AppUser { Name = "tester" };
        }

        [Fact]
        public void AToolListIsCopiedWithItsEntriesRenumberedAndAUniqueIdent()
        {
            // The tools are inserted first, so their Nr values can be linked as list entries.
            var tools = new[] { new Tool(wtdp) { Descript = "Mill" }, new Tool(wtdp) { Descript = "Drill" } };
            foreach (var t in tools) t.DBInsert();
            var tl = new ToolList(wtdp, 0) { Ident = "P3" };
            tl.DBInsert();
            new ToolListTool(wtdp) { ToolListNr = tl.NrAsInt, ToolNr = tools[1].NrAsInt, T = 7, Pos = 4 }.DBInsert();
            // Drill enters at Pos 4 as T7, and Mill at Pos 9 as T3.
            new ToolListTool(wtdp) { ToolListNr = tl.NrAsInt, ToolNr = tools[0].NrAsInt, T = 3, Pos = 9 }.DBInsert();
            foreach (var partId in new[] { 11, 12 })
            {
                var addOn = new ToolListAddOn(wtdp) { ToolListNr = tl.NrAsInt, APartID = partId };
                // Each add-on takes the position after the highest so far: 1 for part 11, then 2
                // for part 12.
                addOn.Pos = (short)(addOn.GetMaxPos() + 1);
                addOn.DBInsert();
            }

            // The list's highest entry position is 9, from Mill.
            Assert.Equal(9, tl.GetMaxPos());
            var copy = new ToolList(wtdp, 0);
            copy.CopyFrom(tl);
            // PrepareThisForCopy empties the copied Ident. IdentExists given tl's own Nr leaves tl
            // out, so P3 is not found anywhere else.
            copy.PrepareThisForCopy();
            Assert.Equal("", copy.Ident);
            Assert.True(ToolList.IdentExists("P3"));
            Assert.False(ToolList.IdentExists("P3", tl.NrAsInt));
            copy.Ident = "P3-1";
            copy.DBInsert();
            copy.CopyToolListToolsFrom(tl.NrAsInt);
            copy.CopyToolListAddOnsFrom(tl.NrAsInt);
            // OrderPos renumbers from 1: Mill (T3) becomes 1 and Drill (T7) becomes 2, so the new
            // order follows T, not the old positions 9 and 4.
            copy.OrderPos();

            Assert.Equal(copy.NrAsInt, ToolList.GetNrByIdent("P3-1"));
            Assert.Equal("tester", copy.GSign);
            var entries = new ToolListToolExtList(wtdp, copy.NrAsInt);
            entries.Load();
            Assert.Equal(new[] { "1 T3 Mill", "2 T7 Drill" }, entries.Select(e => e.Pos + " T" + e.T + " " + e.Descript));
            var addOns = new ToolListAddOnList(wtdp, copy.NrAsInt);
            addOns.Load();
            Assert.Equal(new[] { "1:11", "2:12" }, addOns.Select(a => a.Pos + ":" + a.APartID));
        }

        [Fact]
        public void CutDataSpeedAndFeedFollowTheirInputsAndConvertBetweenMetricAndInch()
        {
            // Vc 200 m/min on a 50 mm tool gives S = 200 * 1000 / (π * 50) ≈ 1273 rpm, and F =
            // 1273 * 4 teeth * 0.1 = 509.2 mm/min.
            var cd = new PartCutData(wtdp) { Vc = 200, DM = 50, Teeth = 4, fz = 0.1f, ap = 2, L = 100 };
            cd.Calc("Vc");
            Assert.Equal(1273, cd.S);
            Assert.Equal(509.2, cd.F, 1);

            // Switching to inch converts the stored values but keeps S. 50 mm becomes 1.9685 in,
            // 200 m/min becomes 656.17 ft/min, and 509.2 mm/min becomes 20.05 in/min.
            cd.IsMetric = false;
            Assert.Equal(50 / 25.4, cd.DM, 4);
            Assert.Equal(100 / 25.4, cd.L, 4);
            Assert.Equal(656.17, cd.Vc, 1);
            Assert.Equal(20.05, cd.F, 2);
            Assert.Equal(1273, cd.S);
            cd.Vc = 800;
            // In inch units, 800 ft/min on 1.9685 in gives 800 * 12 / (π * 1.9685) ≈ 1552 rpm.
            cd.Calc("Vc");
            Assert.Equal(1552, cd.S);

            cd.IsMetric = true;
            // Back in metric, the lengths return to 50 and 100 within rounding.
            Assert.Equal(50, cd.DM, 3);
            Assert.Equal(100, cd.L, 3);

            cd.SAsSingle = 1000;
            // Calculating from S instead, 1000 rpm on 50 mm gives Vc = π * 50 * 1000 / 1000 ≈
            // 157.08, and fz becomes F / (1000 * 4 teeth).
            cd.Calc(CutData.S_DataMemberName);
            Assert.Equal(157.08, cd.Vc, 2);
            Assert.Equal(cd.F / 4000, cd.fz, 5);

            wtdp.ExecuteNonQuery("INSERT INTO Materials (Nr) VALUES (@nr)", new[] { "@nr" }, new object[] { 951 });
            cd.MaterialNr = 951;
            // A material with no norm gives an empty MatNorm1. Setting it writes the Material
            // field named by MatNorm1Name.
            Assert.Equal("", cd.MatNorm1);
            cd.MatNorm1 = "1.0503";
            Assert.Equal("1.0503", cd.Material.GetFieldOrPropertyValueByName(cd.MatNorm1Name));
        }

        [Fact]
        public void APartsCutDataAreLoadedWithAndWithoutATypeOfCut()
        {
            var cd = new PartCutData(wtdp) { PartId = 901, Metric = true, Vc = 120 };
            // DBAdd saves the entry for part 901, and PartData then finds it in both of its lists.
            new PartCutDataList(wtdp, 901).DBAdd(cd);
            var part = new PartData(wtdp, 901);
            Assert.Equal(120, part.CutDataList.Single().Vc, 3);
            Assert.True(part.CutDataList10.Single().Metric);
            // No type of cut was set, so its name comes back empty.
            Assert.Equal("", part.CutDataList10.Single().TypeOfCutName);
        }

        [Fact]
        public void APartFieldDefaultFallsBackFromSubmaskToMaskToPart()
        {
            // Submask 8 belongs to mask 7. For P8, the part level holds 10, mask 7 holds 20, and
            // submask 8 inherits.
            wtdp.ExecuteNonQuery("INSERT INTO MasksSub (Nr, MaskNr) VALUES (@nr, @mask)", new[] { "@nr", "@mask" }, new object[] { 8, 7 });
            new PartsDefaults { FieldName = "P8", ValF = 10, InheritValues = false }.DBInsert();
            new PartsDefaults { FieldName = "P8", MaskNr = 7, ValF = 20, InheritValues = false }.DBInsert();
            new PartsDefaults { FieldName = "P8", MasksSubNr = 8, InheritValues = true }.DBInsert();
            new PartsDefaults { FieldName = "P9", MaskNr = 7, Hidden = true, InheritValues = true }.DBInsert();
            new PartsDefaults { FieldName = "P9", MasksSubNr = 8, InheritValues = true }.DBInsert();

            var cache = PartsDefaultsCache.GetInstance();
            // The best match is the most specific row, the submask. The value match passes the
            // inheriting submask up to mask 7's 20. For mask 5, which has no row, it falls back to
            // the part's 10, and an unknown field gives DefaultPD.
            Assert.Equal(PDTREE_LEVEL.SUBMASK, cache.GetBestMatch("P8", 7, 8).TreeLevel);
            Assert.Equal(20, cache.GetBestValueMatch("P8", 7, 8).Value<double>());
            Assert.Equal(10, cache.GetBestValueMatch("P8", 5).Value<double>());
            Assert.Same(PartsDefaultsCache.DefaultPD, cache.GetBestValueMatch("none"));
            // P9's submask inherits mask 7's hidden flag, while P8 has no hidden row.
            Assert.True(cache.GetBestHiddenMatch("P9", 7, 8).Hidden);
            Assert.False(cache.GetBestHiddenMatch("P8", 7, 8).Hidden);

            // This default for mask 5 goes into the cache only, yet it appears in the tree built
            // below.
            cache.Add(new PartsDefaults { FieldName = "P8", MaskNr = 5, ValF = 30, InheritValues = false });
            var tree = new PartsDefaultsTree();
            tree.LoadData();
            var nodes = new System.Collections.Generic.List<string>();
            tree.Traverse(pd => nodes.Add(pd.TreeLevel + " " + pd.FieldName + pd.MaskNr + (pd.IsVirtual ? "?" : "")));
            // ROOT and P9's part node are virtual ("?"), since P9 has no part-level row. A field's
            // masks come in number order, 5 before 7.
            Assert.Equal(new[] { "ROOT ?", "PART P8", "MASK P85", "MASK P87", "SUBMASK P87", "PART P9?", "MASK P97", "SUBMASK P97" }, nodes);
        }

        /// <summary>
        /// A Groups row keyed by ID, whose IDs the test below shows partitioned by MasterOwnerNr.
        /// </summary>
        [DBTable("Groups", "ID", KeyName = "ID")]
        class CatalogGroup : FKOwner
        {
            public CatalogGroup(WTDataProvider wtdp) : base(wtdp) { }
        }

        [Fact]
        public void PartRulesApplyToAPartByTheirScopeAndRefuseWithTheirMessage()
        {
            string path = dbPath + ".rules.mdb";
            DataFixture.MakeDb(path, "schema.sql", "sample.sql");
            // For part 1 and field UNr, three rules apply and Direct refuses, so the run ends with
            // code 2. Part 3 meets only Generic and ends with 0. Runs of spaces are collapsed so
            // lines compare without padding.
            Assert.Equal(2, DataFixture.Example(out string output, "rules", path, "1", "UNr"));
            Assert.Equal(new[] { "Generic [UNr] >= 1000 valid", "Loose [UNr] < 2000 valid", "Direct [UNr] >= 1100 refused: Shell mill bodies are numbered from 1100." },
                output.Trim().Split('\n').Select(l => System.Text.RegularExpressions.Regex.Replace(l, " +", " ")));
            Assert.Equal(0, DataFixture.Example(out output, "rules", path, "3", "UNr"));
            Assert.Equal("Generic [UNr] >= 1000 valid", System.Text.RegularExpressions.Regex.Replace(output.Trim(), " +", " "));
            File.Delete(path);
        }

        [Fact]
        public void CatalogKeysArePartitionedByOwnerAndPriceDefinitionsReadByNr()
        {
            wtdp.ExecuteNonQuery("INSERT INTO Owner (Nr, OName) VALUES (@nr, @name)", new[] { "@nr", "@name" }, new object[] { 41, "A" });
            wtdp.ExecuteNonQuery("INSERT INTO Owner (Nr, OName) VALUES (@nr, @name)", new[] { "@nr", "@name" }, new object[] { 42, "B" });
            var settings = AppUserSettings.GetInstance();
            var ids = new short[] { 41, 41, 42 }.Select(owner =>
            {
                // Each group is inserted under the owner set here.
                settings.MasterOwnerNr = owner;
                var g = new CatalogGroup(wtdp);
                g.DBInsert();
                Assert.True(FKOwner.AreOwnerKeysConsistent(g));
                Assert.Equal(owner, FKOwner.GetOwnerNrByID(g));
                return g.ID;
            }).ToList();
            settings.MasterOwnerNr = null;
            // Keys are the owner times 65536, counting up from -32768 for each owner. Owner 41
            // gives 2654208, then 2654209, and owner 42 starts again at 42 * 65536 - 32768.
            Assert.Equal(new[] { 41 * 65536 - 32768, 41 * 65536 - 32767, 42 * 65536 - 32768 }, ids);

            foreach (var nr in new[] { 1, 2 })
                wtdp.ExecuteNonQuery("INSERT INTO OwnerPrices (Nr, [Currency]) VALUES (@nr, @c)", new[] { "@nr", "@c" }, new object[] { nr, "C" + nr });
            var prices = new OwnersPricesDefinition(wtdp, 2);
            // FillData reads row 2 only, so its currency is C2.
            prices.FillData();
            Assert.Equal("C2", prices.Currency);
        }

        [Fact]
        public void AToolsPartsComeWithTheirPricesAtTheCurrentSiteOrOfTheirOwner()
        {
            var tool = new Tool(wtdp) { Descript = "P4" };
            tool.DBInsert();
            wtdp.ExecuteNonQuery("INSERT INTO Owner (Nr, OName) VALUES (43, 'CAT')");
            wtdp.ExecuteNonQuery("INSERT INTO Parts (ID, UNr, Descript, OwnerNr, OPrice, Weight) VALUES (801, 8001, 'Arbor', 0, 0, 2), (802, 8002, 'Insert', 43, 7.5, 0.01)");
            wtdp.ExecuteNonQuery("INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (@t, 1, 801, 1), (@t, 2, 802, 4)", new[] { "@t" }, new object[] { tool.NrAsInt });
            // Arbor has prices at sites 1 and 2, while Insert has no site row and is priced
            // through its owner CAT.
            wtdp.ExecuteNonQuery("INSERT INTO SiteParts (PartID, SiteNr, Price, Place, PSUsed) VALUES (801, 1, 80, 'A-02', -1), (801, 2, 99, 'B', -1)");
            LocalSettings.GetInstance().SiteNr = 1;

            var parts = new BindingToolPartList(wtdp, tool.NrAsInt);
            parts.Load();
            // Arbor takes site 1's price of 80, place A-02 and weight 2 * 1. Insert gives its
            // owner price 7.5 * 4 = 30, owner name CAT in place of a place, and weight 0.01 * 4 =
            // 0.04. InvariantCulture keeps the decimal point.
            Assert.Equal(new[] { "1 Arbor 80 A-02 2", "2 Insert 30 CAT 0.04" },
                parts.Select(tp => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}",
                    tp.Pos, tp.Descript, tp.ActualPrice, tp.Owner + tp.Place, tp.Weight)));
        }
    }
}
