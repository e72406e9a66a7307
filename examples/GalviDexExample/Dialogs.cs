using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform;
using GalviDex.Platform.Controls;
using GalviDex.Platform.Controls.WTProcess;
using GalviDex.Platform.WTEntities;

namespace GalviDexExample
{
    /// <summary>Tools: filter text over description, design and key word; a tool class combo box.</summary>
    public class ToolSearch : WTGenericSearchForm
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new WTToolsDataGridView { CriteriaSet = new ToolSelectionCriteriaSet(), ValueMember = "ID" };
        }

        public ClassesComboBox Classes = new ClassesComboBox { Location = new Point(260, 33), Width = 150, Name = "cbxClasses" };

        public ToolSearch()
        {
            Controls.Add(Classes);
            AddCriterion(new Criterion("Text", "Descript", "Design", "KeyWord"), txtFilter);
            AddCriterion(new Criterion("ClassNr", "ClassNr"), Classes);
        }
    }

    /// <summary>Parts: filter text over description, design and MID; the match code of the Variables.</summary>
    public class PartSearch : WTGenericSearchForm
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new WTPartsDataGridView { CriteriaSet = new PartSelectionCriteriaSet(), ValueMember = "ID" };
        }

        public PartSearch(bool byMatchCode)
        {
            AddCriterion(new Criterion("Text", "Descript", "Design", "Parts.MID"), txtFilter);
            if (byMatchCode)
            {
                var matchCode = new MatchCodeCriterion("MatchCode");
                matchCode.Set(null);
                AddCriterion(matchCode);
            }
        }
    }

    /// <summary>Tool lists: filter text over ident and description; a machine combo box.</summary>
    public class ToolListSearch : WTGenericSearchForm
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new WTToolListsDataGridView { CriteriaSet = new ToolListSelectionCriteriaSet(), ValueMember = "ID" };
        }

        public ToolListsMachinesComboBox Machines = new ToolListsMachinesComboBox { Location = new Point(260, 33), Width = 150, Name = "cbxMachines" };

        public ToolListSearch()
        {
            Controls.Add(Machines);
            AddCriterion(new Criterion("Text", "Ident", "ToolLists.Descript"), txtFilter);
            AddCriterion(new Criterion("MachineNr", "ToolLists.MachineNr"), Machines);
        }
    }

    /// <summary>Machines: filter text over name and remark.</summary>
    public class MachineSearch : GridSearch<WTMachinesDataGridView>
    {
        public MachineSearch() : base("Nr", null, "Name", "Rem") { }
    }

    /// <summary>NC folders the user's roles may see: filter text over name and descriptions; a folder state combo box.</summary>
    public class NCFolderSearch : WTGenericSearchForm
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new NCFoldersDataGridView { CriteriaSet = new NCFolderSearchCriteriaSet(), ValueMember = "Nr" };
        }

        public NCFolderStatesComboBox States = new NCFolderStatesComboBox { Location = new Point(260, 33), Width = 150, Name = "cbxStates" };

        public NCFolderSearch()
        {
            Controls.Add(States);
            AddCriterion(new Criterion("Text", "NCFolders.Name", "NCFolders.Descript1"), txtFilter);
            AddCriterion(new Criterion("State", "NCFolders.NCFolderStatusNr"), States);
        }
    }

    /// <summary>Tool copies with their location and place; below, the jobs that use the current copy.</summary>
    public class ToolDuploSearch : WTGenericSearchForm
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new WTDGVMultiQueryDataGridView { CriteriaSet = new FindToolDuploCriteriaSet(false) { QueryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_FindToolDuplo() }, ValueMember = "Id" };
        }

        public ToolDuploUsagesDGVControl Usages = new ToolDuploUsagesDGVControl { Name = "usages" };
        private readonly Criterion duplo = new Criterion("Duplo", "JobDuplos.DuploId");

        public ToolDuploSearch()
        {
            AddCriterion(new Criterion("Text", "Tools.Descript"), txtFilter);
            dgv_Entities.Height -= 170;
            Usages.Location = new Point(12, dgv_Entities.Bottom + 4);
            Usages.Width = dgv_Entities.Width;
            Usages.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(Usages);
            Usages.wtDgvUsage.DGVCriteriaSet.Add(duplo);
            dgv_Entities.CurrentCellChanged += (s, e) => ShowUsages();
        }

        /// <summary>Lists the jobs that use the current copy.</summary>
        public void ShowUsages()
        {
            duplo.Set(dgv_Entities.IsItemSelected ? dgv_Entities.SelectedValue : -1);
            Usages.wtDgvUsage.Filter();
        }
    }

    /// <summary>The search dialog over one of the platform's grids, with the filter text over the given columns.</summary>
    public class GridSearch<TGrid> : WTGenericSearchForm where TGrid : WTDGVCriteriaSetDataGridView, new()
    {
        protected override WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new TGrid();
        }

        public GridSearch(string valueMember, DGVQueryBaseCriteriaSet criteriaSet, params string[] filterFields)
        {
            dgv_Entities.ValueMember = valueMember;
            ((TGrid)dgv_Entities).CriteriaSet = criteriaSet;
            AddCriterion(new Criterion("Text", filterFields), txtFilter);
        }
    }

    /// <summary>Location places, each with the tool copy kept there: filter text over place and location names.</summary>
    public class PlaceSearch : GridSearch<FindLocationPlaceDataGridView>
    {
        private const string PlacesQuery = "SELECT LocationPlaces.ID, Locations.Name AS Location, LocationPlaces.Name AS Place, ToolDuplos.ToolNr AS CurTool,"
            + " ToolDuplos.DuploNr AS Nr, Tools.Descript AS ToolDescript, Tools.[Size] AS ToolSize FROM ((LocationPlaces INNER JOIN Locations"
            + " ON Locations.LocationId = LocationPlaces.LocationId) LEFT JOIN ToolDuplos ON ToolDuplos.CurPlace = LocationPlaces.ID)"
            + " LEFT JOIN Tools ON Tools.Nr = ToolDuplos.ToolNr{0} ORDER BY Locations.Name, LocationPlaces.Name;";

        public PlaceSearch() : base("ID", new DGVQueryCriteriaSet(false) { QueryTemplate = PlacesQuery }, "LocationPlaces.Name", "Locations.Name") { }
    }

    /// <summary>The machine record's own form: its preset file and whether it shows feeds and speeds.</summary>
    public class MachineForm : WTEntityForm
    {
        public TextBox PresetFileDef = new TextBox { Location = new Point(120, 60), Width = 200, Name = "txtPresetFileDef" };
        public CheckBox ShowFS = new CheckBox { Location = new Point(120, 90), Text = "ShowFS", Name = "chkShowFS" };
        public Label Nr = new Label { Location = new Point(12, 63), Width = 100, Name = "lblNr" };

        public MachineForm()
        {
            pnlRCStatusColor.Controls.AddRange(new Control[] { Nr, PresetFileDef, ShowFS });
            BindingFormats = new[] { new BindingFormat(PresetFileDef, "PresetFileDef"), new BindingFormat(ShowFS, "ShowFS", "Checked"), new BindingFormat(Nr, "Nr") };
        }

        protected override WTDataBound GetEntityInstance(int id)
        {
            return new Machine(WTDP, id);
        }

        /// <summary>A machine that tools are kept for is not deleted.</summary>
        protected override void DeleteData()
        {
            if (CheckBeforeDelete("Tools", "MachineNr", ((Machine)CurrentEntity).Nr, "Descript", 0, 0)) base.DeleteData();
        }

        /// <summary>Opens the machine search, to load a machine and move through them.</summary>
        public WTSearchForm Search()
        {
            return CallSearchForm(new MachineSearch());
        }
    }

    /// <summary>The platform dialogs on a database.</summary>
    static class Dialogs
    {
        private static WTDataProvider Open(string db)
        {
            var wtdp = Data.Open(db);
            LocalSettings.GetInstance().ReRead(wtdp, 0);
            WTApplication.Initialize(Environment.UserName, "LanriNor", "WT");
            ZendaViaApplication.appUser = new AppUser(wtdp, 1);
            ZendaViaApplication.appUser.FillData(true);
            GalviDex.Platform.WTProcess.Base.InitializeStandardTexts();
            Application.EnableVisualStyles();
            return wtdp;
        }

        /// <summary>search tools|parts|matchparts|toollists|machines|ncfolders|duplos|classes|groups|matchcodes|partpics|places DB [FILTER]:
        /// the search dialog; prints the chosen key.</summary>
        public static int Search(string[] args)
        {
            Open(args[2]);
            WTGenericSearchForm f;
            switch (args[1])
            {
                case "tools": f = new ToolSearch(); break;
                case "parts": f = new PartSearch(false); break;
                case "matchparts":
                    Variables.GetInstance().ToolMatchM1 = 7;
                    f = new PartSearch(true);
                    break;
                case "toollists": f = new ToolListSearch(); break;
                case "machines": f = new MachineSearch(); break;
                case "ncfolders": f = new NCFolderSearch(); break;
                case "duplos": f = new ToolDuploSearch(); break;
                case "classes": f = new GridSearch<WTClassesDataGridView>("Nr", null, "Name", "Comment"); break;
                case "groups": f = new GridSearch<WTGroupsDataGridView>("ID", null, "Name1", "Name2", "OName"); break;
                case "matchcodes": f = new GridSearch<WTMatchCodesDataGridView>("ID", null, "Code", "[Text]", "OName"); break;
                case "partpics": f = new GridSearch<WTPartPicsDataGridView>("ID", null, "Name1", "Name2", "OName"); break;
                case "places": f = new PlaceSearch(); break;
                default: Console.Error.WriteLine("unknown search: " + args[1]); return 1;
            }
            if (args.Length > 3) f.InitializeFilter(args[3]);
            if (f.ShowDialog() != DialogResult.OK) return 1;
            Console.WriteLine("chosen: {0}", f.SelectedValue);
            return 0;
        }

        /// <summary>combos DB: each criterion combo box of the search dialogs, loaded as a dialog loads it, with its items.</summary>
        public static int Combos(string[] args)
        {
            var wtdp = Open(args[1]);
            var combos = new ComboBox[] { new StatesComboBox(), new NCMachinesComboBox(), new NCObjectTypesComboBox(), new CatalogsComboBox(), new AccountsComboBox(),
                new SitesComboBox(), new MatClassesComboBox(), new MachinesComboBox(), new ToolsMachinesComboBox() };
            // A combo box lists the rows of its data source through the binding context of its form.
            using (var form = new Form())
            {
                form.Controls.AddRange(combos);
                foreach (var combo in combos)
                {
                    if (combo is CriterionComboBox)
                        ((CriterionComboBox)combo).LoadAndClear(wtdp);
                    else
                        ((MatClassesComboBox)combo).InitializeDataSource(wtdp);
                    foreach (var item in combo.Items)
                        Console.WriteLine("{0}: {1} {2}", combo.GetType().Name, TypeDescriptor.GetProperties(item)[combo.ValueMember].GetValue(item), combo.GetItemText(item));
                }
            }
            return 0;
        }

        /// <summary>experts DB [Tool|Part]: the expert tiles of the owners; a click starts the owner's WTE&lt;n&gt;.exe.</summary>
        public static int Experts(string[] args)
        {
            Open(args[1]);
            RunUntilHidden(ExpertSelectForm.GetInstance(args.Length > 2 ? args[2] : "Tool"));
            return 0;
        }

        /// <summary>machine DB NR: the machine form with machine NR and the machine search for moving through them.</summary>
        public static int Machine(string[] args)
        {
            Open(args[1]);
            var f = new MachineForm();
            f.LoadData(int.Parse(args[2]));
            f.Shown += (s, e) => f.Search();
            RunUntilHidden(f);
            return 0;
        }

        /// <summary>Runs the form until it is closed or hidden: the platform's forms hide themselves to be used again.</summary>
        private static void RunUntilHidden(Form f)
        {
            f.VisibleChanged += (s, e) => { if (!f.Visible) Application.ExitThread(); };
            Application.Run(f);
        }
    }
}
