/*
 * Holds one row of the Jobs table as a bindable object. Most column setters store the new value
 * and raise a change notification only when it differs. The location, tool list and NC folder key
 * setters also load the referenced record as soon as the key changes. The key ID has to be
 * supplied by the caller. Loading a row goes through FillDataFromSource, which clears Changed
 * afterwards. Inserting goes through DBInsert, which fills the creation date and user when they
 * are still empty.
 */
using System;
using System.Data;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// ID carries no Autonumber flag, unlike the keys of the other entities beside it, so a new job
    /// gets its key from the caller, normally through the constructor's id argument.
    /// </summary>
    [DBTable("Jobs", "ID", KeyName = "ID")]
    public class Job : WTDataBoundWithNumNoAutoKey
    {
        #region database columns

        [DBFieldLong]
        public long ID
        {
            // Unlike most column setters here, this one raises no change notification, so bindings
            // on ID are not refreshed when it is reassigned.
            get { return _ID; }
            set { _ID = value; }
        }
        public int IDAsInt
        {
            // Convert.ToInt32 throws OverflowException once ID exceeds int.MaxValue. The setter
            // only widens an int to long, so every int value round-trips.
            get { return Convert.ToInt32(ID); }
            set { ID = value; }
        }

        private long _ID;

        /// <summary>
        /// Auftrags-Nummer
        /// </summary>
        [DBFieldString]
        public string OrderNo
        {
            get
            { return _OrderNo; }
            set
            {
                // The equality check keeps a repeated assignment of the same order number from
                // raising PropertyChanged. The other notifying setters below use the same guard.
                if (value != _OrderNo)
                {
                    _OrderNo = value;
                    OnPropertyChanged("OrderNo");
                }
            }
        }
        private string _OrderNo;

        /// <summary>
        /// nullable Reference to field ID of table Location
        /// </summary>
        [DBFieldNullableLong]
        public int? MLocationId
        {
            get
            { return _MLocationId; }
            set
            {
                if (value != _MLocationId)
                {
                    _MLocationId = value;
                    // A non-null key loads the referenced Location from the database at once via
                    // FillData(true), so each change of the key costs a read. Clearing the key
                    // sets MLocation to null. The notification is raised only after MLocation
                    // matches the new key.
                    if (_MLocationId != null)
                    {
                        MLocation = new Location(WTDP, (long)MLocationId);
                        MLocation.FillData(true);
                    }
                    else
                        MLocation = null;
                    OnPropertyChanged("MLocationId");
                }
            }
        }
        private int? _MLocationId;
        /// <summary>
        /// Public field that the MLocationId setter keeps in step with the key. Assigning it
        /// directly does not change MLocationId.
        /// </summary>
        public Location MLocation;

        /// <summary>
        /// Vorbereitungs-Datum
        /// </summary>
        [DBFieldDateTime]
        public DateTime PrepDate
        {
            get
            { return _PrepDate.Date; }
            set
            {
                // Only the date part is stored and returned. The comparison runs on the
                // untruncated value. So assigning the stored day at 14:30 differs from the stored
                // midnight value, stores the same date again and still raises PropertyChanged.
                if (value != _PrepDate)
                {
                    _PrepDate = value.Date;
                    OnPropertyChanged("PrepDate");
                }
            }
        }
        private DateTime _PrepDate;

        /// <summary>
        /// Fertigstellungs-Datum
        /// </summary>
        [DBFieldDateTime]
        public DateTime EndDate
        {
            get
            { return _EndDate.Date; }
            set
            {
                // Same date-only storage and comparison as PrepDate.
                if (value != _EndDate)
                {
                    _EndDate = value.Date;
                    OnPropertyChanged("EndDate");
                }
            }
        }
        private DateTime _EndDate;

        /// <summary>
        /// Bemerkung
        /// </summary>
        [DBFieldString]
        public string Rem
        {
            get
            { return _Rem; }
            set
            {
                if (value != _Rem)
                {
                    _Rem = value;
                    OnPropertyChanged("Rem");
                }
            }
        }
        private string _Rem;

        /// <summary>
        /// Datum der letzten Änderung
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime MDate { get; set; }

        /// <summary>
        /// Benutzer der letzten Änderung
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string MUser { get; set; }

        /// <summary>
        /// Auftrags-Menge
        /// </summary>
        [DBFieldInt]
        public int Qty
        {
            get
            { return _Qty; }
            set
            {
                if (value != _Qty)
                {
                    _Qty = value;
                    OnPropertyChanged("Qty");
                }
            }
        }
        private int _Qty;


        [DBFieldDateTime(Copyable = false)]
        public DateTime GDate
        {
            // Creation timestamp. DBInsert fills it with the current time only while it still
            // equals default(DateTime), so a value set before inserting is kept.
            get { return _GDate; }
            set
            {
                if (value != _GDate)
                {
                    _GDate = value;
                    OnPropertyChanged("GDate");
                }
            }
        }
        private DateTime _GDate;

        [DBFieldString(Copyable = false)]
        public string GUser
        {
            // Creating user. DBInsert fills it only while it is null or empty.
            get { return _GUser; }
            set
            {
                if (value != _GUser)
                {
                    _GUser = value;
                    OnPropertyChanged("GUser");
                }
            }
        }
        private string _GUser;


        [DBFieldInt(Copyable = false)]
        public int Status
        {
            // Plain int starting at DefaultStatus. Nothing in this class checks it against the
            // step lists of JobStepType or ties it to the S00 to S80 columns.
            get { return _Status; }
            set
            {
                if (value != _Status)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }
        private int _Status;
        public const int DefaultStatus = 0;


        /// <summary>
        /// nullable Reference to field ID of table ToolList
        /// </summary>
        [DBFieldNullableLong]
        public int? ToolListNr
        {
            get { return _ToolListNr; }
            set
            {
                if (value != _ToolListNr)
                {
                    _ToolListNr = value;
                    // Clearing the key leaves an unloaded ToolListBase with id 0 instead of null,
                    // so ToolListIdent and ToolListDescript then read that placeholder's values.
                    if (_ToolListNr == null)
                        toolList = new ToolListBase(WTDP, 0);
                    else
                    {
                        // A non-null key builds the tool list for that id and loads it from the
                        // database straight away.
                        toolList = new ToolListBase(WTDP, (long)_ToolListNr);
                        toolList.FillData(true);
                    }
                    OnPropertyChanged("ToolListNr");
                }
            }
        }
        private int? _ToolListNr;
        /// <summary>
        /// Public field that the ToolListNr setter keeps in step with the key. Assigning it
        /// directly does not change ToolListNr.
        /// </summary>
        public ToolListBase toolList;
        /// <summary>
        /// The null guard matters because toolList stays null until ToolListNr first changes.
        /// Assigning null while the key is already null is no change, so toolList stays unset.
        /// </summary>
        public string ToolListIdent { get { return toolList == null ? string.Empty : toolList.Ident; } }
        public string ToolListDescript { get { return toolList == null ? string.Empty : toolList.Descript; } }

        /// <summary>
        /// nullable Reference to field ID of table ToolList
        /// </summary>
        [DBFieldNullableLong(Copyable=false)]
        public int? PSToolListNr
        {
            get { return _PSToolListNr; }
            set
            {
                if (value != _PSToolListNr)
                {
                    // Unlike ToolListNr, this key only stores the number and loads no tool list.
                    _PSToolListNr = value;
                    OnPropertyChanged("PSToolListNr");
                }
            }
        }
        private int? _PSToolListNr;

        /// <summary>
        /// nullable Reference to field ID of table NCFolder
        /// </summary>
        [DBFieldNullableLong]
        public int? NCFolderNr
        {
            get { return _NCFolderNr; }
            set
            {
                if (value != _NCFolderNr)
                {
                    _NCFolderNr = value;
                    // Same handling as ToolListNr: a cleared key yields an unloaded NCFolder with
                    // id 0, and any other key loads that folder.
                    if (_NCFolderNr == null)
                        ncFolder = new NCFolder(WTDP, 0);
                    else
                    {
                        ncFolder = new NCFolder(WTDP, (long)_NCFolderNr);
                        ncFolder.FillData(true);
                    }
                    OnPropertyChanged("NCFolderNr");
                }
            }
        }
        private int? _NCFolderNr;
        private NCFolder ncFolder;
        /// <summary>
        /// These getters read ncFolder without a null check. They rely on ncFolder being set by the
        /// two-argument constructor or by the NCFolderNr setter.
        /// </summary>
        public string NCFolderName { get { return ncFolder.Name; } }
        public string NCFolderDescript1 { get { return ncFolder.Descript1; } }
        public int NCFolderNCMachineNr { get { return ncFolder.NCMachineNr; } }
        /// <summary>
        /// Summe aller Duplo-Zeiten und manuell addierten Zeiten
        /// </summary>
        [DBFieldLong]
        public double Effort
        {
            get
            { return _Effort; }
            set
            {
                if (value != _Effort)
                {
                    _Effort = value;
                    OnPropertyChanged("Effort");
                }
            }
        }
        private double _Effort;

        #region Auftragsschritte
        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 0
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S00Date
        {
            get
            { return _S00Date; }
            set
            {
                if (value != _S00Date)
                {
                    _S00Date = value;
                    OnPropertyChanged("S00Date");
                }
            }
        }
        /// <summary>
        /// The nine S..Date/S..User pairs cover the values 0 to 80 in steps of 10, the same values
        /// as JobStepType.AllJobStepsList. All pairs use the same guarded setter. A null date here
        /// is the column default. Like GDate and GUser, they are marked Copyable = false.
        /// </summary>
        private DateTime? _S00Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 0
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S00User
        {
            get { return _S00User; }
            set
            {
                if (value != _S00User)
                {
                    _S00User = value;
                    OnPropertyChanged("S00User");
                }
            }
        }
        private string _S00User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 10
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S10Date
        {
            get
            { return _S10Date; }
            set
            {
                if (value != _S10Date)
                {
                    _S10Date = value;
                    OnPropertyChanged("S10Date");
                }
            }
        }
        private DateTime? _S10Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 10
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S10User
        {
            get { return _S10User; }
            set
            {
                if (value != _S10User)
                {
                    _S10User = value;
                    OnPropertyChanged("S10User");
                }
            }
        }
        private string _S10User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 20
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S20Date
        {
            get
            { return _S20Date; }
            set
            {
                if (value != _S20Date)
                {
                    _S20Date = value;
                    OnPropertyChanged("S20Date");
                }
            }
        }
        private DateTime? _S20Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 20
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S20User
        {
            get { return _S20User; }
            set
            {
                if (value != _S20User)
                {
                    _S20User = value;
                    OnPropertyChanged("S20User");
                }
            }
        }
        private string _S20User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 30
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S30Date
        {
            get
            { return _S30Date; }
            set
            {
                if (value != _S30Date)
                {
                    _S30Date = value;
                    OnPropertyChanged("S30Date");
                }
            }
        }
        private DateTime? _S30Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 30
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S30User
        {
            get { return _S30User; }
            set
            {
                if (value != _S30User)
                {
                    _S30User = value;
                    OnPropertyChanged("S30User");
                }
            }
        }
        private string _S30User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 40
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S40Date
        {
            get
            { return _S40Date; }
            set
            {
                if (value != _S40Date)
                {
                    _S40Date = value;
                    OnPropertyChanged("S40Date");
                }
            }
        }
        private DateTime? _S40Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 40
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S40User
        {
            get { return _S40User; }
            set
            {
                if (value != _S40User)
                {
                    _S40User = value;
                    OnPropertyChanged("S40User");
                }
            }
        }
        private string _S40User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 50
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S50Date
        {
            get
            { return _S50Date; }
            set
            {
                if (value != _S50Date)
                {
                    _S50Date = value;
                    OnPropertyChanged("S50Date");
                }
            }
        }
        private DateTime? _S50Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 50
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S50User
        {
            get { return _S50User; }
            set
            {
                if (value != _S50User)
                {
                    _S50User = value;
                    OnPropertyChanged("S50User");
                }
            }
        }
        private string _S50User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 60
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S60Date
        {
            get
            { return _S60Date; }
            set
            {
                if (value != _S60Date)
                {
                    _S60Date = value;
                    OnPropertyChanged("S60Date");
                }
            }
        }
        private DateTime? _S60Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 60
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S60User
        {
            get { return _S60User; }
            set
            {
                if (value != _S60User)
                {
                    _S60User = value;
                    OnPropertyChanged("S60User");
                }
            }
        }
        private string _S60User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 70
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S70Date
        {
            get
            { return _S70Date; }
            set
            {
                if (value != _S70Date)
                {
                    _S70Date = value;
                    OnPropertyChanged("S70Date");
                }
            }
        }
        private DateTime? _S70Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 70
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S70User
        {
            get { return _S70User; }
            set
            {
                if (value != _S70User)
                {
                    _S70User = value;
                    OnPropertyChanged("S70User");
                }
            }
        }
        private string _S70User;

        /// <summary>
        /// Zeitpunkt der letzten Änderung Hauptstatus 80
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S80Date
        {
            get
            { return _S80Date; }
            set
            {
                if (value != _S80Date)
                {
                    _S80Date = value;
                    OnPropertyChanged("S80Date");
                }
            }
        }
        private DateTime? _S80Date;

        /// <summary>
        /// User der letzten Änderung Hauptstatus 80
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S80User
        {
            get { return _S80User; }
            set
            {
                if (value != _S80User)
                {
                    _S80User = value;
                    OnPropertyChanged("S80User");
                }
            }
        }
        private string _S80User;
        #endregion
        #endregion
        #region konstruktoren
        public Job()
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above, not to this one.
        /// So the NCFolder placeholder and the Status assignment happen only when a provider or id
        /// is passed.
        /// </summary>
        public Job(WTDataProvider _wtdp = null, long id = 0)
            : base(_wtdp)
        {
            ID = id;
            // The placeholder folder with id 0 gives the NCFolder getters an object before any
            // NCFolderNr is assigned.
            ncFolder = new NCFolder(WTDP, 0);
            // _Status is already 0, so with DefaultStatus 0 the setter's guard raises no
            // notification here.
            Status = DefaultStatus;
        }
        #endregion
        //// override methods ////

        public override void FillDataFromSource(System.Data.DataRow dr)
        {
            base.FillDataFromSource(dr);
            // Applying the row runs the notifying setters. Clearing Changed afterwards lets a
            // freshly loaded job start out unchanged.
            Changed = false;
        }

        public override int DBInsert()
        {
            // Creation data is filled only when missing, and before the base insert writes the
            // row, so the defaults are stored with it.
            if (GDate == default(DateTime))
                GDate = DateTime.Now;
            // Falls back to an empty string when there is no application user or the user has no
            // Name.
            if (string.IsNullOrEmpty(GUser))
                GUser = ZendaViaApplication.appUser?.Name ?? "";
            return base.DBInsert();
        }

        public override string ToString()
        {
            // A null MLocationId formats as empty between the quotes. toolList is formatted
            // through its own ToString.
            return String.Format("{0} instance: Id={1}, MLocationId='{2}', ToolList={3}...", GetType().Name, ID, MLocationId, toolList);
        }
    }

}
