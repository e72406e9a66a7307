/*
 * Runs catalog entities against DB from the command line: tool lists and their copies, the parts
 * of a tool, cut data, part defaults, part rules and owners. Every command first goes through
 * Open, which sets a bare application user and the default data provider. ToolList and Owners
 * insert rows with DBInsert, and the other commands call no insert. Rules puts a small evaluator
 * into the platform's global evaluator slot and returns 2 when any rule refuses; every other
 * command returns 0.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.Validation;
using GalviDex.Platform.WTEntities;

namespace GalviDexExample
{
    /// <summary>Tool lists, tool parts, cut data, part defaults and rules, owners, on the database file DB.</summary>
    static class EntitiesB
    {
        /// <summary>
        /// No user record is read: the application user is a new AppUser that holds only the
        /// process's account name.
        /// </summary>
        private static WTDataProvider Open(string[] args)
        {
            ZendaViaApplication.appUser = new AppUser { Name = Environment.UserName };
            return Data.Open(args[1]);
        }

        /// <summary>toollist DB: a tool list with two entries and an add-on, copied under a unique ident with its
        /// positions renumbered.</summary>
        public static int ToolList(string[] args)
        {
            var wtdp = Open(args);
            // The list is inserted before its entries and add-ons, which take its number through
            // NrAsInt.
            var tl = new ToolList(wtdp, 0) { Ident = "TL-100", Descript = "Housing", MachineNr = 1 };
            tl.UpdateCreationTimestamp();
            tl.DBInsert();
            // The entries go in with positions 5 and 9; the copy renumbers its own positions
            // through OrderPos below, and the original keeps them.
            new ToolListTool(wtdp) { ToolListNr = tl.NrAsInt, ToolNr = 2, T = 2, Pos = 5 }.DBInsert();
            new ToolListTool(wtdp) { ToolListNr = tl.NrAsInt, ToolNr = 1, T = 1, Pos = 9 }.DBInsert();
            foreach (var partId in new[] { 4, 2 })
            {
                var addOn = new ToolListAddOn(wtdp) { ToolListNr = tl.NrAsInt, APartID = partId, Nbr = 1 };
                // Each add-on takes the highest position so far plus one, and the first is
                // inserted before the second asks, so the second gets the next number.
                addOn.Pos = (short)(addOn.GetMaxPos() + 1);
                addOn.DBInsert();
            }

            var copy = new ToolList(wtdp, 0);
            copy.CopyFrom(tl);
            copy.PrepareThisForCopy();
            // The ident left by PrepareThisForCopy is tried first; while it is empty or taken, the
            // suffix counts up from the original ident, giving TL-100-1, then TL-100-2, never
            // TL-100-1-2.
            for (int i = 1; string.IsNullOrEmpty(copy.Ident) || GalviDex.Platform.WTEntities.ToolList.IdentExists(copy.Ident); i++)
                copy.Ident = tl.Ident + "-" + i;
            // The copy gets its row and number before list tl's entries and add-ons are copied
            // onto it and renumbered by OrderPos.
            copy.DBInsert();
            copy.CopyToolListToolsFrom(tl.NrAsInt);
            copy.CopyToolListAddOnsFrom(tl.NrAsInt);
            copy.OrderPos();

            foreach (var list in new[] { tl, copy })
            {
                Console.WriteLine("Tool list {0} '{1}' {2} (machine shows feeds: {3}), created by {4}", list.Nr, list.Ident, list.Descript, list.ShowFS, list.GSign);
                // Entries and add-ons are reread for both lists, so the printout shows what was
                // stored.
                var entries = new ToolListToolExtList(wtdp, list.NrAsInt);
                entries.Load();
                foreach (var e in entries)
                    Console.WriteLine("  Pos {0}  T{1}  {2} ({3})", e.Pos, e.T, e.Descript, e.Design);
                var addOns = new ToolListAddOnList(wtdp, list.NrAsInt);
                addOns.Load();
                foreach (var a in addOns)
                    Console.WriteLine("  add-on Pos {0}  {1} x {2} {3}", a.Pos, a.Nbr, a.UNr, a.Descript);
            }
            return 0;
        }

        /// <summary>toolparts DB TOOLNR [SITENR]: the parts of a tool with their prices at the site, and the parts of
        /// the tools sharing one.</summary>
        public static int ToolParts(string[] args)
        {
            var wtdp = Open(args);
            // The site is set in the in-memory local settings before the list loads; without a
            // fourth argument it is site 1.
            LocalSettings.GetInstance().SiteNr = args.Length > 3 ? int.Parse(args[3]) : 1;
            var parts = new BindingToolPartList(wtdp, int.Parse(args[2]));
            parts.Load();
            foreach (var tp in parts)
                Console.WriteLine("Pos {0}  {1} x {2,-5} {3,-22} owner {4,-5} price {5,6:0.00} place '{6}' weight {7:0.00}{8}",
                    tp.Pos, tp.Nbr, tp.UNr, tp.Descript, tp.Owner, tp.ActualPrice, tp.Place, tp.Weight, tp.IsInsert ? "  insert" : "");
            var used = new UsedToolPartList(wtdp, int.Parse(args[2]));
            used.Load();
            // Each tool part prints as tool/position:part; for example, 12/3:40 is part 40 at
            // position 3 of tool 12.
            Console.WriteLine("Parts of the tools sharing a part: " + string.Join(", ", used.ConvertAll(tp => tp.ToolNr + "/" + tp.Pos + ":" + tp.PartID)));
            return 0;
        }

        /// <summary>cutdata DB PARTID: the part's cut data, speed and feed recalculated, then in inch.</summary>
        public static int CutData(string[] args)
        {
            var wtdp = Open(args);
            var part = new PartData(wtdp, int.Parse(args[2]));
            part.FillData();
            // The same cut data object is changed step by step, so each printout shows the state
            // left by the step before: recalculated from Vc, then switched to inch, then Vc set to
            // 800 and recalculated.
            foreach (var cd in part.CutDataList10)
            {
                Console.WriteLine(cd);
                cd.Calc("Vc");
                Print("metric", cd);
                cd.IsMetric = false;
                Print("inch", cd);
                cd.Vc = 800;
                cd.Calc("Vc");
                Print("inch, Vc 800", cd);
            }
            return 0;
        }

        private static void Print(string title, CutData cd)
        {
            Console.WriteLine("  {0,-13} DM {1,8:0.###}  Vc {2,8:0.##}  fz {3,7:0.####}  Teeth {4}  S {5,6}  F {6,8:0.##}  ap {7:0.###}  {8} {9}, {10}",
                title, cd.DM, cd.Vc, cd.fz, cd.Teeth, cd.S, cd.F, cd.ap, cd.MatDescription, cd.MatQuality, cd.CoolentTypeName);
        }

        /// <summary>partdefaults DB: the best default of a part field at part, mask and submask level.</summary>
        public static int PartDefaults(string[] args)
        {
            Open(args);
            var cache = PartsDefaultsCache.GetInstance();
            Console.WriteLine("Fields with defaults: " + string.Join(", ", cache.GetAvailableFields()));
            // Each pair is mask and submask: none for the part level, then mask 1, mask 1 with
            // submask 1, and mask 2 alone.
            foreach (var level in new[] { new short?[] { null, null }, new short?[] { 1, null }, new short?[] { 1, 1 }, new short?[] { 2, null } })
            {
                var pd = cache.GetBestValueMatch("DMC", level[0], level[1]);
                // A virtual result means that no default matched, and "none" is printed in place
                // of a tree level.
                Console.WriteLine("DMC for mask {0}, submask {1}: {2} (from {3})", level[0], level[1], pd.Value<double?>(), pd.IsVirtual ? "none" : pd.TreeLevel.ToString());
            }
            Console.WriteLine("InfoLink2 hidden: {0}", cache.GetBestHiddenMatch("InfoLink2", 1, 1).Hidden);
            return 0;
        }

        /// <summary>The evaluator the hosting program hands in, at its shortest: each [Field] of a rule gets the part's
        /// value, and DataTable.Compute works the expression out.</summary>
        class RuleEvaluator : IEvaluatorFabric
        {
            public object Evaluate(string expression, IEvaluatableEntity entity)
            {
                // Each [Field] with a name made only of word characters becomes its value: NULL
                // when missing, a number in invariant form when it parses under the current
                // culture, and otherwise a quoted string with single quotes doubled. For example,
                // [DMC] > 5 with a value of 12.5 becomes 12.5 > 5.
                string filled = Regex.Replace(expression, @"\[(\w+)\]", m =>
                {
                    string value = entity.GetPropertyValueForEvaluation(m.Groups[1].Value);
                    return value == null ? "NULL" : double.TryParse(value, out double d) ? d.ToString(CultureInfo.InvariantCulture) : "'" + value.Replace("'", "''") + "'";
                });
                // A new DataTable serves only as the expression engine; for a comparison, Compute
                // returns a bool.
                return new DataTable().Compute(filled, null);
            }
        }

        /// <summary>rules DB PARTID FIELD: the part rules that apply to the field of the part, and each one's result.</summary>
        public static int Rules(string[] args)
        {
            var wtdp = Open(args);
            // The evaluator goes into the global slot before the validators cache is built from
            // it.
            ZendaViaApplication.WTEvaluatorFabric = new RuleEvaluator();
            var part = new Part_allData(wtdp, int.Parse(args[2]));
            part.FillData();
            int refused = 0;
            foreach (var rule in new PartValidatorsCache(ZendaViaApplication.WTEvaluatorFabric).GetValidators(args[3], part))
            {
                // A rule counts as refused only when Validate returns an Exception; any other
                // result, null included, counts as valid.
                var result = rule.Validate(part) as Exception;
                Console.WriteLine("{0,-7} {1,-20} {2}", rule.Scope, rule.partsValidation.VRule, result == null ? "valid" : "refused: " + result.Message);
                refused += result == null ? 0 : 1;
            }
            return refused == 0 ? 0 : 2;
        }

        /// <summary>owners DB: owners, price definitions, and owner-partitioned keys of new catalog rows.</summary>
        public static int Owners(string[] args)
        {
            var wtdp = Open(args);
            var owners = new AllOwners(wtdp);
            owners.Load();
            Console.WriteLine("Owners: " + string.Join(", ", owners.ConvertAll(o => o.Nr + " " + o.OName)));
            owners.RemoveGalviDex();
            Console.WriteLine("Without GalviDex's own: " + string.Join(", ", owners.ConvertAll(o => o.Nr + " " + o.OName)));
            var forCatalogs = new OwnersForCatalogs(wtdp);
            forCatalogs.Load();
            Console.WriteLine("Owners with catalogs: " + string.Join(", ", forCatalogs.ConvertAll(o => o.Nr + " " + o.OName)));
            foreach (var nr in new[] { 1, 2 })
            {
                var prices = new OwnersPricesDefinition(wtdp, nr);
                prices.FillData();
                Console.WriteLine("Price definition {0}: {1}, {2:d}, {3}", nr, prices.Description, prices.PriceDate, prices.Currency);
            }
            var catalogPrices = new OwnersPricesDefinitionExt(wtdp, 3);
            catalogPrices.FillData();
            Console.WriteLine("Owner 3 prices: {0:d} {1}", catalogPrices.PriceDate, catalogPrices.Currency);

            var settings = AppUserSettings.GetInstance();
            var master = settings.MasterOwnerNr;
            // Owner 1 comes twice, so two groups of the same owner print one after another, then
            // one group of owner 2; each printed line shows the OwnerNr the new group got.
            foreach (short ownerNr in new short[] { 1, 1, 2 })
            {
                settings.MasterOwnerNr = ownerNr;
                var g = new CatalogGroup(wtdp);
                g.DBInsert();
                // By the product in the text, owner 2 with Nr 1 gives ID 2 * 65536 + 1 = 131073.
                Console.WriteLine("New group of owner {0} ({1}): ID {2} = {0} * 65536 + Nr {3}, name '{4}'", g.OwnerNr, g.OName, g.ID, g.Nr, g.Name);
            }
            // The master owner is put back, so the settings singleton keeps its earlier value for
            // anything that runs later in the process.
            settings.MasterOwnerNr = master;
            return 0;
        }

        /// <summary>A catalog group (table Groups), numbered per owner.</summary>
        [DBTable("Groups", "ID", KeyName = "ID")]
        class CatalogGroup : FKOwner
        {
            public CatalogGroup(WTDataProvider wtdp) : base(wtdp) { }

            /// <summary>
            /// Name is stored in column Name1 of table Groups.
            /// </summary>
            [DBFieldString(DBFieldName = "Name1")]
            public override string Name { get; set; }
        }
    }
}
