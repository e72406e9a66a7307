using System;
using System.Data;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("ToolLists", "ID", KeyName = "Nr")]
    public class ToolListBase : RevisionedEntity
    {
        private string _Ident;
        private string _Descript;
        private int? _MatClassNr, _MaterialNr;
        private MatClass _matClass;
        private string _MatClassName, _MaterialName;
        private int? _MachineNr;
        private Machine machine;

        [DBFieldString(Copyable = false)]
        public string Ident
        {
            get { return _Ident; }
            set { if (value != _Ident) { _Ident = value; OnPropertyChanged("Ident"); } }
        }

        [DBFieldString]
        public string Descript
        {
            get { return _Descript; }
            set { if (value != _Descript) { _Descript = value; OnPropertyChanged("Descript"); } }
        }

        [DBFieldInt(DefaultValue = null)]
        public int? MatClassNr
        {
            get { return _MatClassNr; }
            set
            {
                // Assigning null to MatClassName recomputes it, because its setter ignores the
                // given value and rebuilds the name from MatClassNr.
                if (SetField(ref _MatClassNr, value, "MatClassNr"))
                    MatClassName = null;
            }
        }

        [DBFieldInt(DefaultValue = null)]
        public int? MaterialNr
        {
            get { return _MaterialNr; }
            set
            {
                if (SetField(ref _MaterialNr, value, "MaterialNr"))
                    MaterialName = null;
            }
        }


        private MatClass matClass { get { return GetForeignRelation(WTDP, MatClassNr, ref _matClass); } }

        public string MatClassName
        {
            get { return _MatClassName; }
            set
            {
                // Any failure, such as a missing material class, leaves the name empty.
                string tValue = "";
                try { tValue = matClass.Description + " / " + matClass.Quality; }
                catch { }
                SetField(ref _MatClassName, tValue, "MatClassName");
            }
        }

        public string MaterialName
        {
            get { return _MaterialName; }
            set
            {
                string tValue = "";
                // The column read is the one named by the MaterialField1 setting. A missing
                // material makes ToString throw, and the name stays empty.
                try { tValue = WTDP.ExecuteScalar(string.Format("SELECT {0} AS MF1 FROM Materials WHERE Nr = {1}", AppUserSettings.GetInstance().MaterialField1, MaterialNr)).ToString(); }
                catch { }
                SetField(ref _MaterialName, tValue, "MaterialName");
            }
        }

        [DBFieldInt(DefaultValue = null)]
        public int? MachineNr
        {
            get { return _MachineNr; }
            // Changing the number drops the cached Machine, so the next read loads the new one.
            set { if (value != _MachineNr) { machine = null; _MachineNr = value; OnPropertyChanged("MachineNr"); } }
        }

        public Machine Machine
        {
            get
            {
                // A machine assigned through the setter is kept only while its Nr matches
                // MachineNr. Otherwise it is reloaded.
                if (MachineNr == null)
                    machine = null;
                else if (machine == null || machine.Nr != MachineNr)
                {
                    machine = new Machine(WTDP, MachineNr ?? 0);
                    machine.FillData(false);
                }
                return machine;
            }
            set { machine = value; }
        }

        public bool ShowFS { get { return Machine != null && Machine.ShowFS; } }

        /// <summary>
        /// Empty when there is no machine or it has no preset definition.
        /// </summary>
        public string PresetFileDef { get { return Machine == null ? "" : Machine.PresetFileDef ?? ""; } }

        public ToolListBase() { }

        public ToolListBase(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { EntityName = "ToolList"; }

        public override string RevisionEntityName { get { return "ToolList"; } }
        public override string RevisionEntityDescription { get { return Ident + "   " + Descript; } }
        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp = null, int nr = 0) { return new ToolListRevision(wtdp, nr); }
        public override string RevisionsTableName { get { return "RCToolLists"; } }
        public override string RevisionEntityFieldName { get { return "ToolListsNr"; } }

        public override bool HasCascaded()
        {
            // True when at least one tool on this list has no row in RCTools.
            using (WTDataSet ds = WTDP.OpenDataset("SELECT TOP 1 Tools.Nr, RCTools.Revision FROM (Tools INNER JOIN ToolList ON Tools.Nr = ToolList.ToolNr) LEFT JOIN RCTools ON Tools.Nr = RCTools.ToolsNr WHERE ToolList.ToolListNr=" + Nr + " AND RCTools.Revision IS NULL ORDER BY RCTools.Revision;"))
                return !ds.IsEmpty();
        }

        public override DbCommand GetCascadedCommand()
        {
            // One row per tool on the list, with its highest revision, or a null revision when it
            // has none. MaxRev supplies each tool's maximum revision.
            DbCommand cmd = WTDP.GetCommand("SELECT RCTools.ID, ToolList.ToolNr, Tools.Descript, MaxRev.MaxRevision AS Revision, RCTools.ChangeToState AS State FROM (RCTools RIGHT JOIN Tools ON RCTools.ToolsNr = Tools.Nr) INNER JOIN (ToolList LEFT JOIN (SELECT RCTools.ToolsNr AS ToolNr, Max(RCTools.Revision) AS MaxRevision FROM RCTools GROUP BY RCTools.ToolsNr) AS MaxRev ON ToolList.ToolNr = MaxRev.ToolNr) " +
                    "ON Tools.Nr = ToolList.ToolNr WHERE (((RCTools.Revision)=[MaxRev].[MaxRevision] OR (RCTools.Revision) Is Null) AND (ToolList.ToolListNr=@ToolListNr)) ORDER BY RCTools.ToolsNr;");
            DbParameter pTNr = WTDP.GetDbParameter("ToolListNr", DbType.Int32, 0, "ToolListNr");
            pTNr.Value = Nr;
            cmd.Parameters.Add(pTNr);
            return cmd;
        }

        public override int DBUpdate()
        {
            // Ident is trimmed before saving, and a null Ident throws here.
            Ident = Ident.Trim();
            return base.DBUpdate();
        }
    }
}
