/*
 * Maps one ToolList row, a tool placed at a position with a T-number in a numbered tool list, onto
 * a bindable entity whose setters notify only on real changes. Besides its mapped fields it offers
 * two checks that query the database on every read, and the name of the setting it is bound to.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    ///   d3ToolList
    /// </summary>
    [DBTable("ToolList", "ID", KeyName = "Nr")]
    [ChildRelation("CustomData", "ToolListNr", false, DeleteChild = true)]
    public class ToolListTool : WTEntity, ITempSettingBound, ISettingBound
    {
        /// <summary>
        /// Job Nummer
        /// </summary>
        private int _ToolListNr;
        /// <summary>
        /// Job Nummer
        /// </summary>
        [DBFieldLong]
        public int ToolListNr
        {
            get => this._ToolListNr;
            set
            {
                if (this._ToolListNr != value)
                {
                    this._ToolListNr = value;
                    this.OnPropertyChanged(nameof(ToolListNr));
                }
            }
        }

        /// <summary>
        /// Tool-Nummer
        /// </summary>
        private int _ToolNr;
        /// <summary>
        /// Tool-Nummer
        /// </summary>
        [DBFieldInt]
        public int ToolNr
        {
            get => this._ToolNr;
            set
            {
                if (this._ToolNr != value)
                {
                    this._ToolNr = value;
                    this.OnPropertyChanged(nameof(ToolNr));
                }
            }
        }
        /// <summary>
        /// T-Number
        /// </summary>
        private int _T;
        /// <summary>
        /// T-Number
        /// </summary>
        [DBFieldInt]
        public int T
        {
            get => this._T;
            set
            {
                if (this._T != value)
                {
                    this._T = value;
                    this.OnPropertyChanged(nameof(T));
                }
            }
        }

        /// <summary>
        /// Positionsnummer
        /// </summary>
        private int _Pos;
        /// <summary>
        /// Positionsnummer
        /// </summary>
        [DBFieldInt]
        public int Pos
        {
            get => this._Pos;
            set
            {
                if (value != this._Pos)
                {
                    this._Pos = value;
                    this.OnPropertyChanged(nameof(Pos));
                }
            }
        }

        #region loadings
        /// <summary>
        /// A call with no arguments binds to this constructor, not to the one with optional
        /// parameters.
        /// </summary>
        public ToolListTool() : base(null, 0) { }
        public ToolListTool(WTDataProvider _wtdp = null, long _activeNr = 0)
            : base(_wtdp, _activeNr)
        {
        }
        #endregion

        /// <summary>
        /// True when a ToolList row with this entry's Nr still holds this ToolNr; the values are
        /// concatenated into the SQL.
        /// </summary>
        public bool ToolExists => WTDP.ExecuteScalar("SELECT TOP 1 Nr FROM ToolList WHERE Nr=" + this.Nr + " AND ToolNr=" + this.ToolNr) != null;

        /// <summary>
        /// True when at least one JobDuplos row refers to this entry's Nr; this is queried afresh
        /// on every read.
        /// </summary>
        public bool IsReferencedInJobs => WTDP.ExecuteScalar(@"SELECT TOP 1 1 FROM JobDuplos WHERE ToolListTool=" + this.Nr) != null;

        public override string ToString()
        {
            return $"{GetType().Name} instance: Nr={this.Nr}, ToolListNr='{this.ToolListNr}', ToolNr={this.ToolNr}, T={this.T}";
        }

        /// <summary>
        /// The same fixed setting name is returned for every entry.
        /// </summary>
        public string SettingName() => "ActiveToolListEntryNr";
    }
}
