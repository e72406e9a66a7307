/*
 * ToolListToolExt is one row of a tool list, with its own editable values plus read-only values
 * taken from the matching Tools record. Each editable setter stores the value and raises a change
 * notice only when the value differs. Three loaders read the same column list from ToolList
 * inner-joined to Tools: the nested meta descriptor fetches one row by ToolList.Nr,
 * ToolListToolExtList fetches every row of one tool list, and ToolListToolExtByToolAndDuploNr
 * fetches rows for one tool across job tool lists. The column list is written out in all three
 * queries, so a new mapped column must be added to each of them.
 */
using System;
using System.ComponentModel;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    #region ToolListToolExt

    /// <summary>
    /// The attribute ties this entity to the nested ToolListToolExtMetaDescriptor, so loading a
    /// single row uses its GetSelectQuery rather than a plain table select.
    /// </summary>
    [DBMetaDescriptor(typeof (ToolListToolExtMetaDescriptor))]
    public class ToolListToolExt : ToolListTool
    {
        #region Konstruktoren

        public ToolListToolExt()
        {
        }

        /// <summary>
        /// Both arguments go unchanged to ToolListTool. The defaults let callers pass no provider
        /// and active number 0.
        /// </summary>
        public ToolListToolExt(WTDataProvider _wtdp = null, long _activeNr = 0L) : base(_wtdp, _activeNr)
        {
        }

        #endregion

        /// <summary>
        /// Backing fields like this one hold the values that the setters compare against, so
        /// assigning an unchanged value raises nothing.
        /// </summary>
        private int _S;

        [DBFieldInt]
        public int S
        {
            get { return _S; }
            set
            {
                // Returning early on an equal value means rebinding or reloading identical data
                // raises no PropertyChanged. Every editable property in this class follows the
                // same pattern.
                if (value == _S)
                    return;
                _S = value;
                OnPropertyChanged("S");
            }
        }

        private int _Revolver;

        [DBFieldInt]
        public int Revolver
        {
            get { return _Revolver; }
            set
            {
                if (value == _Revolver)
                    return;
                _Revolver = value;
                OnPropertyChanged("Revolver");
            }
        }

        private int _Speed;

        [DBFieldInt]
        public int Speed
        {
            get { return _Speed; }
            set
            {
                if (value == _Speed)
                    return;
                _Speed = value;
                OnPropertyChanged("Speed");
            }
        }

        /// <summary>
        /// D through H3, Station and Orientation are nullable, so a database null can be kept.
        /// Comparing int? with == treats null == null as equal, so assigning null to a null field
        /// raises no notice.
        /// </summary>
        private int? _D;

        [DBFieldInt]
        public int? D
        {
            get { return _D; }
            set
            {
                if (value == _D)
                    return;
                _D = value;
                OnPropertyChanged("D");
            }
        }

        private int? _H;

        [DBFieldInt]
        public int? H
        {
            get { return _H; }
            set
            {
                if (value == _H)
                    return;
                _H = value;
                OnPropertyChanged("H");
            }
        }

        private int? _D2;

        [DBFieldInt]
        public int? D2
        {
            get { return _D2; }
            set
            {
                if (value == _D2)
                    return;
                _D2 = value;
                OnPropertyChanged("D2");
            }
        }

        private int? _H2;

        [DBFieldInt]
        public int? H2
        {
            get { return _H2; }
            set
            {
                if (value == _H2)
                    return;
                _H2 = value;
                OnPropertyChanged("H2");
            }
        }

        private int? _D3;

        [DBFieldInt]
        public int? D3
        {
            get { return _D3; }
            set
            {
                if (value == _D3)
                    return;
                _D3 = value;
                OnPropertyChanged("D3");
            }
        }

        private int? _H3;

        [DBFieldInt]
        public int? H3
        {
            get { return _H3; }
            set
            {
                if (value == _H3)
                    return;
                _H3 = value;
                OnPropertyChanged("H3");
            }
        }

        private int? _Station;

        [DBFieldInt]
        public int? Station
        {
            get { return _Station; }
            set
            {
                if (value == _Station)
                    return;
                _Station = value;
                OnPropertyChanged("Station");
            }
        }

        private int? _Orientation;

        [DBFieldInt]
        public int? Orientation
        {
            get { return _Orientation; }
            set
            {
                if (value == _Orientation)
                    return;
                _Orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        private string _Rem;

        /// <summary>
        /// The mapped field name is written in brackets, in the same style the select uses for
        /// ToolList.[Size].
        /// </summary>
        [DBFieldString(DBFieldName = "[Rem]")]
        public string Rem
        {
            get { return _Rem; }
            set
            {
                if (value == _Rem)
                    return;
                _Rem = value;
                OnPropertyChanged("Rem");
            }
        }

        private string _How;

        [DBFieldString]
        public string How
        {
            get { return _How; }
            set
            {
                if (value == _How)
                    return;
                _How = value;
                OnPropertyChanged("How");
            }
        }

        private TimeSpan _Time;

        /// <summary>
        /// Time and OperatingTime keep their values as TimeSpan. The two string properties below
        /// are the text forms used for display and entry.
        /// </summary>
        [DBFieldTimeSpan(DefaultValue = null, DBFieldName = "[Time]")]
        public TimeSpan Time
        {
            get { return _Time; }
            set
            {
                if (value == _Time)
                    return;
                _Time = value;
                OnPropertyChanged("Time");
            }
        }

        public string TimeString
        {
            // The text comes from ToDisplayString with the "s" format, the same format the setter
            // parses.
            get { return Time.ToDisplayString("s"); }
            set
            {
                TimeSpan ts;
                // Input that does not parse is dropped silently, so Time keeps its old value and
                // no notice is raised. Parsed input goes through the Time setter, so the notice is
                // raised under "Time" and only if the value changed.
                if (WTTimeSpanFormatter.TryParse(value, "s", out ts))
                {
                    Time = ts;
                }
            }
        }

        private float _Size;

        /// <summary>
        /// Groesse in mm
        /// </summary>
        [DBFieldFloat(DBFieldName = "[Size]")]
        public float Size
        {
            get { return _Size; }
            set
            {
                if (value == _Size)
                    return;
                _Size = value;
                OnPropertyChanged("Size");
            }
        }

        private float _ToolQuantity;

        [DBFieldFloat]
        public float ToolQuantity
        {
            get { return _ToolQuantity; }
            set
            {
                if (value == _ToolQuantity)
                    return;
                _ToolQuantity = value;
                OnPropertyChanged("ToolQuantity");
            }
        }

        private TimeSpan _OperatingTime;

        [DBFieldTimeSpan(DefaultValue = null)]
        public TimeSpan OperatingTime
        {
            get { return _OperatingTime; }
            set
            {
                if (value == _OperatingTime)
                    return;
                _OperatingTime = value;
                OnPropertyChanged("OperatingTime");
            }
        }

        public string OperatingTimeString
        {
            // OperatingTime's text form works like TimeString: it formats and parses with "s", and
            // input that fails to parse leaves OperatingTime unchanged.
            get { return OperatingTime.ToDisplayString("s"); }
            set
            {
                TimeSpan ts;
                if (WTTimeSpanFormatter.TryParse(value, "s", out ts))
                {
                    OperatingTime = ts;
                }
            }
        }

        private float? _Feed;

        [DBFieldFloat]
        public float? Feed
        {
            get { return _Feed; }
            set
            {
                if (value == _Feed)
                    return;
                _Feed = value;
                OnPropertyChanged("Feed");
            }
        }

        /// <summary>
        /// Werkzeugzeichnung PDF
        /// </summary>
        [DBFieldBLOB(ReadOnly = true)]
        public byte[] Drawing { get; set; }

        /// <summary>
        /// The ReadOnly-mapped properties are filled from the Tools columns of the join, each under
        /// its aliased name (DMC, CLength, CRadius, CMainArc, Design, Descript, Sort, Drawing).
        /// They are plain auto-properties and raise no change notices.
        /// </summary>
        [DBFieldFloat(ReadOnly = true)]
        public float DMC { get; set; }

        [DBFieldFloat(ReadOnly = true)]
        public float CLength { get; set; }

        [DBFieldFloat(ReadOnly = true)]
        public float CRadius { get; set; }

        [DBFieldFloat(ReadOnly = true)]
        public float CMainArc { get; set; }

        [DBFieldString(ReadOnly = true)]
        public string Design { get; set; }

        [DBFieldString(ReadOnly = true)]
        public string Descript { get; set; }

        [DBFieldString(ReadOnly = true)]
        public string Sort { get; set; }

        #region Meta-Beschreiber

        /// <summary>
        /// This descriptor is private and is reached only through the DBMetaDescriptor attribute on
        /// the class.
        /// </summary>
        private class ToolListToolExtMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public ToolListToolExtMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp)
            {
            }

            #region Overrides of WTDataBoundMetaDescriptor

            protected override string GetSelectQuery()
            {
                // Nr is aliased from ToolList.Nr because both tables have an Nr column. Because of
                // the inner join, a ToolList row whose ToolNr has no Tools row returns nothing.
                // @Nr is a parameter, filled in by the descriptor's base class.
                string query = "SELECT ToolList.Nr AS Nr, ToolNr, ToolListNr, Pos, T, S, Revolver, Speed, ToolList.[Size], D, H, D2, H2, D3, " +
                               "H3, Station, ToolList.Orientation, ToolList.Rem, How, Time, OperatingTime, Feed, ToolQuantity, " +
                               "Tools.[Size] AS TSize, Tools.Descript AS Descript, Tools.Design AS Design, Tools.DMC AS DMC, Tools.Sort AS Sort, " +
                               "Tools.CLength AS CLength, Tools.CRadius AS CRadius, Tools.CMainArc AS CMainArc, Tools.Drawing AS Drawing " +
                               "FROM (ToolList INNER JOIN Tools ON ToolList.ToolNr = Tools.Nr) WHERE ToolList.Nr = @Nr";
                return query;
            }

            #endregion
        }

        #endregion
    }
    #endregion


    /// <summary>
    ///   Erweitert um Felder aus Tools
    /// </summary>
    public class ToolListToolExtList : EntitiesList<ToolListToolExt>
    {
        /// <summary>
        /// Stays at 0 when no list number is given; the filter then selects rows whose ToolListNr
        /// is 0.
        /// </summary>
        private readonly int toolListNr;

        #region Konstruktoren

        public ToolListToolExtList(WTDataProvider wtdp = null, int _toolListNr = 0) : base(wtdp)
        {
            toolListNr = _toolListNr;
        }

        #endregion

        /// <summary>
        /// Gets the query.
        /// </summary>
        protected override string GetQuery()
        {
            // The list number is formatted straight into the SQL. For example, toolListNr 12
            // appends " WHERE ToolListNr = 12 ORDER BY Pos, T;", which sorts rows by position and
            // then by T within the same position.
            return QueryBase +
                   string.Format(" WHERE ToolListNr = {0} ORDER BY Pos, T;", toolListNr);
        }

        /// <summary>
        /// This is the shared select without a WHERE clause, and GetQuery appends its filter to it.
        /// It is internal, so other code in this assembly can build its own filters on it.
        /// </summary>
        internal const string QueryBase =
            "SELECT ToolList.Nr AS Nr, ToolNr, ToolListNr, Pos, T, S, Revolver, Speed, ToolList.[Size], D, H, D2, H2, D3, " +
            "H3, Station, ToolList.Orientation, ToolList.Rem, How, Time, OperatingTime, Feed, ToolQuantity, " +
            "Tools.[Size] AS TSize, Tools.Descript AS Descript, Tools.Design AS Design, Tools.DMC AS DMC, Tools.Sort AS Sort, " +
            "Tools.CLength AS CLength, Tools.CRadius AS CRadius, Tools.CMainArc AS CMainArc, Tools.Drawing AS Drawing " +
            "FROM (ToolList INNER JOIN Tools ON ToolList.ToolNr = Tools.Nr)";
    }

    /// <summary>
    /// Alle verwendeten Werkzeuge mit den Messwerkzeugen des Dupelns
    /// </summary>
    public class ToolListToolExtByToolAndDuploNr : ToolListToolExtList
    {
        private readonly int _duploNr;
        private readonly int _toolNr;

        /// <summary>
        /// Passes no provider and list number 0 to the base. GetQuery is overridden here, so the
        /// base list number never reaches the query.
        /// </summary>
        public ToolListToolExtByToolAndDuploNr(int toolNr, int duploNr) : base(null, 0)
        {
            _duploNr = duploNr;
            _toolNr = toolNr;
        }

        protected override string GetQuery()
        {
            // Adds a second inner join, to ToolLists, which keeps only rows from lists where
            // IsJobToolList is nonzero. The filter matches ToolNr to the tool and S to duploNr.
            // For example, toolNr 5 and duploNr 2 give "WHERE NOT (IsJobToolList = 0) AND ToolNr =
            // 5 AND S = 2". The query has no ORDER BY, so the row order is whatever the database
            // returns.
            string query =
                "SELECT ToolList.Nr AS Nr, ToolNr, ToolListNr, Pos, T, S, Revolver, Speed, ToolList.[Size], D, H, D2, H2, D3, " +
                "H3, Station, ToolList.Orientation, ToolList.Rem, How, Time, OperatingTime, Feed, ToolQuantity, " +
                "Tools.[Size] AS TSize, Tools.Descript AS Descript, Tools.Design AS Design, Tools.DMC AS DMC, Tools.Sort AS Sort, " +
                "Tools.CLength AS CLength, Tools.CRadius AS CRadius, Tools.CMainArc AS CMainArc, Tools.Drawing AS Drawing " +
                "FROM (ToolList INNER JOIN Tools ON ToolList.ToolNr = Tools.Nr) INNER JOIN ToolLists ON ToolLists.Nr = ToolList.ToolListNr " +
                string.Format("WHERE NOT (IsJobToolList = 0) AND ToolNr = {0} AND S = {1}", _toolNr, _duploNr);

                return query;
        }
    }
}
