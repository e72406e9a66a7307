/*
 * Maps one ToolDuplos row, a numbered copy of a tool, onto a bindable entity whose setters raise
 * change notifications only when a value really changes. Setting ToolNr, PrevLoc, PrevPlace or
 * CurPlace also loads the matching Tool, Location or LocationPlace through WTDP, and the display
 * properties read from those loaded objects, falling back to empty text or zero when none is
 * loaded. New duplos come from GetNewInstance or PrepareThisForCopy, which set the tool first and
 * then derive tool life, stamps, T-number, the next free duplo number and a tool crib location
 * from it. DuploNr keeps the first number it was given, and on save the tool list entries still
 * using that number are moved to the current one before the row itself is written.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    ///   d3ToolDuplo
    /// </summary>
    [DBTable("ToolDuplos", "ID")]
    public class ToolDuplo : WTEntity
    {
        /// <summary>
        /// ID and IDAsInt both read and write the inherited Nr, so they always agree.
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public long ID
        {
            get => this.Nr;
            set => this.Nr = value;
        }

        public int IDAsInt
        {
            // Convert.ToInt32 throws an OverflowException when Nr is outside the int range.
            get => Convert.ToInt32(this.Nr);
            set => this.Nr = value;
        }

        /// <summary>
        /// Eindeutiger Nummerncode des aktuellen Tools
        /// </summary>
        private int _ToolNr;

        /// <summary>
        /// Tool zu der Nummer
        /// </summary>
        private Tool tool;
        /// <summary>
        /// Eindeutige Tool Nummmer
        /// </summary>
        [DBFieldInt]
        public int ToolNr
        {
            get => this._ToolNr;
            // The notification fires only on a real change, but the tool is reloaded on every
            // assignment of a positive number, including the same one; zero or a negative number
            // clears the loaded tool.
            set
            {
                if (value != this._ToolNr)
                {
                    this._ToolNr = value;
                    this.OnPropertyChanged(nameof(ToolNr));
                }

                //neuen Inhalt setzen
                if (this._ToolNr > 0)
                {
                    // Loaded quietly through this object's WTDP, so the provider must be set
                    // before ToolNr is assigned.
                    this.tool = new Tool(this.WTDP, value);
                    this.tool.FillData(true);
                }
                else
                {
                    //Tool loeschen, wenn ToolNr==0
                    this.tool = null;
                }
            }
        }

        /// <summary>
        /// Combines the loaded tool's description and design, for example "Drill, HSS"; empty when
        /// no tool is loaded.
        /// </summary>
        public string ToolText => this.tool != null ? $"{this.tool.Descript}, {this.tool.Design}" : "";

        /// <summary>
        /// Reads through the loaded tool, so it needs a positive ToolNr to have been set first.
        /// </summary>
        public string ToolsToolLife => this.tool.ToolLifeString;

        private int _DuploNr;

        /// <summary>
        /// The baseline duplo number that CheckAndUpdateDuploNrInLists compares against; null or 0
        /// means no baseline yet.
        /// </summary>
        private int? prevDuploNr;
        /// <summary>
        /// Eindeutige Tool Nummmer
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public int DuploNr
        {
            get => this._DuploNr;
            set
            {
                // The baseline is taken from the first assignment and kept, and it is replaced
                // again only while it is still 0. Example: loading gives 3, so the baseline is 3;
                // a user then sets 5 and the baseline stays 3 until the next save.
                if (this.prevDuploNr == null || this.prevDuploNr == 0)
                    this.prevDuploNr = value;

                if (value != this._DuploNr)
                {
                    this._DuploNr = value;
                    this.OnPropertyChanged(nameof(DuploNr));
                }
            }
        }

        /// <summary>
        /// previous location
        /// </summary>
        private int? _PrevLoc;
        /// <summary>
        /// previous location
        /// </summary>
        [DBFieldInt(DefaultValue = null, Copyable = false)]
        public int? PrevLoc
        {
            get => this._PrevLoc;
            set
            {
                if (value != this._PrevLoc)
                {
                    this._PrevLoc = value;
                    this.OnPropertyChanged(nameof(PrevLoc));
                }
                // Every assignment rebuilds the related location, even when the value is
                // unchanged; null clears it.
                if (value == null)
                {
                    this.PrevLocation = null;
                }
                else
                {
                    // Unlike the tool, this location is filled with FillData(false).
                    this.PrevLocation = new Location(this.WTDP, Convert.ToInt64(value));
                    this.PrevLocation.FillData(false);
                }
            }
        }
        /// <summary>
        /// Empty when no previous location is set.
        /// </summary>
        public string PrevLocName => this.PrevLocation != null ? this.PrevLocation.Name : "";

        private Location PrevLocation;

        /// <summary>
        ///   previous place
        /// </summary>
        private int? _PrevPlace;
        /// <summary>
        ///   previous place
        /// </summary>
        [DBFieldInt(DefaultValue = null, Copyable = false)]
        public int? PrevPlace
        {
            get => this._PrevPlace;
            set
            {
                if (value != this._PrevPlace)
                {
                    this._PrevPlace = value;
                    this.OnPropertyChanged(nameof(PrevPlace));
                }
                if (value == null)
                {
                    this.PrevLocationPlace = null;
                }
                else
                {
                    this.PrevLocationPlace = new LocationPlace(this.WTDP, Convert.ToInt64(value));
                    this.PrevLocationPlace.FillData(false);
                }
            }
        }
        /// <summary>
        /// The previous place's dimensions and name read as 0 or empty text when no previous place
        /// is set.
        /// </summary>
        public int PPlaceD1 => this.PrevLocationPlace != null ? this.PrevLocationPlace.Dim1 : 0;
        public int PPlaceD2 => this.PrevLocationPlace != null ? this.PrevLocationPlace.Dim2 : 0;
        public int PPlaceD3 => this.PrevLocationPlace != null ? this.PrevLocationPlace.Dim3 : 0;

        public string PPlaceName => this.PrevLocationPlace != null ? this.PrevLocationPlace.Name : "";

        private LocationPlace PrevLocationPlace;

        /// <summary>
        /// current location
        /// </summary>
        private long _CurLoc;
        /// <summary>
        /// current location
        /// </summary>
        [DBFieldLong(Copyable = false)]
        public long CurLoc
        {
            // Only the id is stored here; unlike PrevLoc and CurPlace, no Location object is
            // loaded.
            get => this._CurLoc;
            set
            {
                if (value != this._CurLoc)
                {
                    this._CurLoc = value;
                    this.OnPropertyChanged(nameof(CurLoc));
                }
            }
        }

        /// <summary>
        ///   current place
        /// </summary>
        private int? _CurPlace;
        /// <summary>
        ///   current place
        /// </summary>
        [DBFieldInt(DefaultValue = null, Copyable = false)]
        public int? CurPlace
        {
            get => this._CurPlace;
            set
            {
                if (value != this._CurPlace)
                {
                    this._CurPlace = value;
                    this.OnPropertyChanged(nameof(CurPlace));
                }
                // Like PrevPlace, each assignment reloads the current place, and null clears it.
                if (value == null)
                {
                    this.CurLocationPlace = null;
                }
                else
                {
                    this.CurLocationPlace = new LocationPlace(this.WTDP, Convert.ToInt64(value));
                    this.CurLocationPlace.FillData(false);
                }
            }
        }
        /// <summary>
        /// Current place dimensions and name, 0 or empty when no current place is loaded.
        /// </summary>
        public int CPlaceD1 => this.CurLocationPlace != null ? this.CurLocationPlace.Dim1 : 0;
        public int CPlaceD2 => this.CurLocationPlace != null ? this.CurLocationPlace.Dim2 : 0;
        public int CPlaceD3 => this.CurLocationPlace != null ? this.CurLocationPlace.Dim3 : 0;

        public string CPlaceName => this.CurLocationPlace != null ? this.CurLocationPlace.Name : "";

        private LocationPlace CurLocationPlace;

        /// <summary>
        /// Default place
        /// </summary>
        private int? _DefPlace;
        /// <summary>
        /// Default place
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? DefPlace
        {
            get => this._DefPlace;
            set
            {
                // Stored and notified only; no place object is loaded for the default place.
                if (value != this._DefPlace)
                {
                    this._DefPlace = value;
                    this.OnPropertyChanged(nameof(DefPlace));
                }
            }
        }

        /// <summary>
        /// Station
        /// </summary>
        private int _Station;
        /// <summary>
        /// Station
        /// </summary>
        [DBFieldInt]
        public int Station
        {
            get => this._Station;
            set
            {
                if (value != this._Station)
                {
                    this._Station = value;
                    this.OnPropertyChanged(nameof(Station));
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
                if (value != this._T)
                {
                    this._T = value;
                    this.OnPropertyChanged(nameof(T));
                }
            }
        }

        /// <summary>
        /// Werkzeugstandzeit
        /// </summary>
        private TimeSpan _ToolLife;
        /// <summary>
        /// Werkzeugstandzeit
        /// </summary>
        [DBFieldTimeSpan(DefaultValue = null, Copyable = false)]
        public TimeSpan ToolLife
        {
            get => this._ToolLife;
            set
            {
                if (value != this._ToolLife)
                {
                    this._ToolLife = value;
                    this.OnPropertyChanged(nameof(ToolLife));
                }
            }
        }

        /// <summary>
        /// Shows ToolLife in the "s" display format.
        /// </summary>
        public string ToolLifeString
        {
            get => this.ToolLife.ToDisplayString("s");
            set
            {
                // Text that cannot be parsed with the same format is ignored and ToolLife keeps
                // its value.
                if (WTTimeSpanFormatter.TryParse(value, "s", out var ts))
                {
                    this.ToolLife = ts;
                }
            }
        }

        /// <summary>
        /// Dimensionsnummer 1
        /// </summary>
        private int _D1;
        /// <summary>
        /// Dimensionsnummer 1
        /// </summary>
        [DBFieldInt]
        public int D1
        {
            get => this._D1;
            set
            {
                if (value != this._D1)
                {
                    this._D1 = value;
                    this.OnPropertyChanged(nameof(D1));
                }
            }
        }

        /// <summary>
        /// Dimensionswert 1
        /// </summary>
        private double _D1val;
        /// <summary>
        /// Dimensionswert 1
        /// </summary>
        [DBFieldFloat]
        public double D1val
        {
            get => this._D1val;
            set
            {
                if (value != this._D1val)
                {
                    this._D1val = value;
                    this.OnPropertyChanged(nameof(D1val));
                }
            }
        }

        /// <summary>
        /// Dimensionsnummer 1
        /// </summary>
        private int _H1;
        /// <summary>
        /// Dimensionsnummer 1
        /// </summary>
        [DBFieldInt]
        public int H1
        {
            get => this._H1;
            set
            {
                if (value != this._H1)
                {
                    this._H1 = value;
                    this.OnPropertyChanged(nameof(H1));
                }
            }
        }

        /// <summary>
        /// Dimensionswert 1
        /// </summary>
        private double _H1val;
        /// <summary>
        /// Dimensionswert 1
        /// </summary>
        [DBFieldFloat]
        public double H1val
        {
            get => this._H1val;
            set
            {
                if (value != this._H1val)
                {
                    this._H1val = value;
                    this.OnPropertyChanged(nameof(H1val));
                }
            }
        }

        /// <summary>
        /// Dimensionsnummer 2
        /// </summary>
        private int _D2;
        /// <summary>
        /// Dimensionsnummer 2
        /// </summary>
        [DBFieldInt]
        public int D2
        {
            get => this._D2;
            set
            {
                if (value != this._D2)
                {
                    this._D2 = value;
                    this.OnPropertyChanged(nameof(D2));
                }
            }
        }

        /// <summary>
        /// Dimensionswert 2
        /// </summary>
        private double _D2val;
        /// <summary>
        /// Dimensionswert 2
        /// </summary>
        [DBFieldFloat]
        public double D2val
        {
            get => this._D2val;
            set
            {
                if (value != this._D2val)
                {
                    this._D2val = value;
                    this.OnPropertyChanged(nameof(D2val));
                }
            }
        }

        /// <summary>
        /// Länge 2
        /// </summary>
        private int _H2;
        /// <summary>
        /// Länge 2
        /// </summary>
        [DBFieldInt]
        public int H2
        {
            get => this._H2;
            set
            {
                if (value != this._H2)
                {
                    this._H2 = value;
                    this.OnPropertyChanged(nameof(H2));
                }
            }
        }

        /// <summary>
        /// Länge 2
        /// </summary>
        private double _H2val;
        /// <summary>
        /// Länge 2
        /// </summary>
        [DBFieldFloat]
        public double H2val
        {
            get => this._H2val;
            set
            {
                if (value != this._H2val)
                {
                    this._H2val = value;
                    this.OnPropertyChanged(nameof(H2val));
                }
            }
        }

        /// <summary>
        /// Dimensionsnummer 3
        /// </summary>
        private int _D3;
        /// <summary>
        /// Dimensionsnummer 3
        /// </summary>
        [DBFieldInt]
        public int D3
        {
            get => this._D3;
            set
            {
                if (value != this._D3)
                {
                    this._D3 = value;
                    this.OnPropertyChanged(nameof(D3));
                }
            }
        }

        /// <summary>
        /// Dimensionswert 3
        /// </summary>
        private double _D3val;
        /// <summary>
        /// Dimensionswert 3
        /// </summary>
        [DBFieldFloat]
        public double D3val
        {
            get => this._D3val;
            set
            {
                if (value != this._D3val)
                {
                    this._D3val = value;
                    this.OnPropertyChanged(nameof(D3val));
                }
            }
        }

        /// <summary>
        /// Länge 3
        /// </summary>
        private int _H3;
        /// <summary>
        /// Länge 3
        /// </summary>
        [DBFieldInt]
        public int H3
        {
            get => this._H3;
            set
            {
                if (value != this._H3)
                {
                    this._H3 = value;
                    this.OnPropertyChanged(nameof(H3));
                }
            }
        }

        /// <summary>
        /// Länge 3
        /// </summary>
        private double _H3val;
        /// <summary>
        /// Länge 3
        /// </summary>
        [DBFieldFloat]
        public double H3val
        {
            get => this._H3val;
            set
            {
                if (value != this._H3val)
                {
                    this._H3val = value;
                    this.OnPropertyChanged(nameof(H3val));
                }
            }
        }

        /// <summary>
        /// Gemessen
        /// </summary>
        private DateTime? _Measured;
        /// <summary>
        /// Gemessen
        /// </summary>
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? Measured
        {
            get => this._Measured;
            set
            {
                if (value != this._Measured)
                {
                    this._Measured = value;
                    this.OnPropertyChanged(nameof(Measured));
                }
            }
        }

        /// <summary>
        /// Letzter Einsatz
        /// </summary>
        private DateTime? _LastUsed;
        /// <summary>
        /// Letzter Einsatz
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? LastUsed
        {
            get => this._LastUsed;
            set
            {
                if (value != this._LastUsed)
                {
                    this._LastUsed = value;
                    this.OnPropertyChanged(nameof(LastUsed));
                }
            }
        }

        /// <summary>
        /// Locked
        /// </summary>
        private bool _Locked;
        /// <summary>
        /// Locked
        /// </summary>
        [DBFieldBool(Copyable = false)]
        public bool Locked
        {
            get => this._Locked;
            set
            {
                if (value != this._Locked)
                {
                    this._Locked = value;
                    this.OnPropertyChanged(nameof(Locked));
                }
            }
        }

        /// <summary>
        /// Generation Date
        /// </summary>
        private DateTime _GDate;
        /// <summary>
        /// Generation Date
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime GDate { get => this._GDate; set => this._GDate = value; }

        /// <summary>
        /// Generation User
        /// </summary>
        private string _GUser;
        /// <summary>
        /// Generation User
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string GUser { get => this._GUser; set => this._GUser = value; }

        /// <summary>
        /// Modification Date
        /// </summary>
        private DateTime _MDate;
        /// <summary>
        /// Modification Date
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime MDate { get => this._MDate; set => this._MDate = value; }

        /// <summary>
        /// Modification User
        /// </summary>
        private string _MUser;
        /// <summary>
        /// Modification User
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string MUser { get => this._MUser; set => this._MUser = value; }

        /// <summary>
        /// Shows the last modifying user only while the duplo is locked, otherwise empty text;
        /// assignments are discarded.
        /// </summary>
        public string LUser { get => !this.Locked ? "" : this.MUser; set { } }

        /// <summary>
        /// OriginId to determine the replaced duplo
        /// </summary>
        private int? _OriginId;
        /// <summary>
        /// OriginId to determine the replaced duplo
        /// </summary>
        [DBFieldInt(DefaultValue = null, Copyable = false)]
        public int? OriginId
        {
            get => this._OriginId;
            set
            {
                if (value != this._OriginId)
                {
                    this._OriginId = value;
                    this.OnPropertyChanged(nameof(OriginId));
                }
            }
        }

        /// <summary>
        /// OriginState provides additional information, how the algorithm works.
        /// </summary>
        private short? _OriginState;
        /// <summary>
        /// OriginState provides additional information, how the algorithm works.
        /// </summary>
        [DBFieldNullableShort(Copyable = false)]
        public short? OriginState
        {
            get => this._OriginState;
            set
            {
                if (value != this._OriginState)
                {
                    this._OriginState = value;
                    this.OnPropertyChanged(nameof(OriginState));
                }
            }
        }

        /// <summary>
        /// How has the DataSource been changed
        /// </summary>
        private string _How;

        /// <summary>
        /// How has the DataSource been changed
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string How { get => this._How; set => this._How = value; }

        /// <summary>
        /// Builds an entity with no data provider and number 0; ToolNr, PrevLoc, PrevPlace and
        /// CurPlace load their related objects through WTDP, so that provider must be set before
        /// those are assigned.
        /// </summary>
        public ToolDuplo() : base(null, 0) { }

        public ToolDuplo(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        public override string ToString()
        {
            return $"{this.GetType().Name}: Id={this.ID}, ToolNr='{this.ToolNr}', DuploNr={this.DuploNr}, MDate={this.MDate}";
        }

        /// <summary>
        /// After the base copy preparation, the copy gets a fresh duplo number, tool life, creation
        /// stamps and tool crib location for the same tool. The original's number is forgotten, so
        /// saving the copy leaves the original's tool list entries alone.
        /// </summary>
        public override void PrepareThisForCopy()
        {
            base.PrepareThisForCopy();
            // Clearing the baseline lets the DuploNr assignment in UpdateNewInstance become the
            // new baseline, so the next save sees no renumbering and leaves the original's tool
            // list entries alone.
            this.prevDuploNr = null;
            this.UpdateNewInstance(this.ToolNr);
        }

        /// <summary>
        /// The tool number must be positive, because UpdateNewInstance reads tool life and T-number
        /// from the tool that assigning ToolNr loads.
        /// </summary>
        public static ToolDuplo GetNewInstance(WTDataProvider wtdp, int toolNr)
        {
            var toolDuplo = new ToolDuplo(wtdp, 0);
            toolDuplo.UpdateNewInstance(toolNr);
            return toolDuplo;
        }

        public static object GetDuploIdByToolNr(WTDataProvider wtdp, int toolNr)
        {
            // Returns the first value the query yields; when a tool has several duplos, the query
            // does not say which of their ids comes back.
            return wtdp.ExecuteScalar("SELECT Id FROM ToolDuplos WHERE ToolNr=@toolNr",
                new[] {"@toolNr"},
                new object[] {toolNr});
        }

        private void UpdateNewInstance(int toolNr)
        {
            // Has to come first: assigning ToolNr loads the tool that the following steps read
            // from.
            this.ToolNr = toolNr;
            this.UpdateToolAndDate();
            // Next free number for this tool, for example existing duplos 1 to 3 give 4, none gives 1.
            this.DuploNr = ToolDuplo.GetMaxDuploNr(toolNr) + 1;
            // T is copied from the loaded tool's TNumber.
            this.T = this.tool.TNumber;
            // Places the new duplo in the tool crib location with the lowest id.
            this.CurLoc = Location.GetMinLocationIdOfLocationType(null, LocationType.ToolCrib);
        }

        public void UpdateToolAndDate()
        {
            this.ToolLife = this.tool.ToolLife;
            // Creator and modifier get the same user and the same timestamp, so a new duplo starts
            // out unmodified.
            this.MUser = this.GUser = ZendaViaApplication.appUser.Name;
            this.MDate = this.GDate = DateTime.Now;
        }

        /// <summary>
        /// The tool number is formatted into the SQL as an integer, and the query runs on the
        /// shared WTDataProvider.WTDP rather than on this object's WTDP.
        /// </summary>
        private static int GetMaxDuploNr(int toolNr = 0)
            => WTDataProvider.WTDP.GetScalarAsInt($"SELECT MAX(ToolDuplos.DuploNr) FROM ToolDuplos WHERE ToolNr = {toolNr};",
                0);

        /// <summary>
        /// Stamps only the modification time and user; the generation stamps stay as they are.
        /// </summary>
        public void UpdateModified()
        {
            this.MDate = DateTime.Now;
            this.MUser = ZendaViaApplication.appUser.Name;
        }

        public override int DBUpdate()
        {
            // Tool list entries are renumbered before the duplo row is written, in both save
            // paths.
            this.CheckAndUpdateDuploNrInLists();
            return base.DBUpdate();
        }

        public override int DBUpdateOrInsert()
        {
            this.CheckAndUpdateDuploNrInLists();
            return base.DBUpdateOrInsert();
        }

        private void CheckAndUpdateDuploNrInLists()
        {
            // Nothing is renumbered when there is no baseline yet or the number did not change.
            if (this.prevDuploNr != null && this.prevDuploNr != this.DuploNr)
            {
                // Loads the tool list entries that still point to this tool with the old duplo
                // number.
                var lst = new ToolListToolExtByToolAndDuploNr(this.ToolNr, (int)this.prevDuploNr);
                lst.Load();
                foreach (var toolEntry in lst)
                {
                    // Each entry gets the new duplo number in S and is saved on its own; a failure
                    // partway leaves the earlier entries already saved.
                    toolEntry.S = this.DuploNr;
                    toolEntry.DBUpdate();
                }
            }

            // The current number becomes the baseline, so saving again without a change renumbers
            // nothing.
            this.prevDuploNr = this.DuploNr;
        }
    }
}
