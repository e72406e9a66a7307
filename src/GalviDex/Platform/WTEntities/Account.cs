/*
 * Maps one row of the Accounts table, keyed by Nr, to an entity whose setters raise a change
 * notification only when the value actually differs. Static helpers query the database to propose
 * a free default caption and to look up an account's site. A site number still at the
 * Int32.MaxValue marker is resolved at insert time. The booking info classes at the end are plain
 * holders of stock figures with readable ToString output.
 */
using System;
using System.Data;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("", "ID", TableName = "Accounts", KeyName = "Nr")]
    public class Account : WTEntity, IAppUserSelectionBound
    {
        #region members
        private int _accountTypeNr;
        private string _caption;
        /// <summary>
        /// Holds Int32.MaxValue when the second constructor runs without a siteNr; DBInsert
        /// replaces that marker. The parameterless constructor leaves it at 0, which DBInsert
        /// keeps.
        /// </summary>
        private int _siteNr;
        #endregion
        #region constructors
        /// <summary>
        /// Initialisiert eine neue Instanz der Account-Klasse.
        /// </summary>
        public Account()
            : base() { }

        /// <summary>
        /// Initialisiert eine neue Instanz der Account-Klasse.
        /// </summary>
        /// <param name="wtdp">Der WTDataProvider</param>
        /// <param name="siteNr">Die Kennnummer des Standortes, an dem das Konto geführt wird</param>
        public Account(WTDataProvider wtdp = null, int siteNr = Int32.MaxValue)
            : base(wtdp)
        {
            // Goes through the setter, so a change notification for SiteNr is raised whenever the
            // value differs from the initial 0.
            this.SiteNr = siteNr;
        }
        #endregion
        /// <summary>
        /// Generiert einen aktuellen Vorschlag für die Bezeichnung des Datensatztyps.
        /// </summary>
        public static string NewDefaultCaption()
        {
            string defaultAccountCaption = GalviDex.Base.WTApplication.WTLang.GetMsg((int)FondisMessageId.NewItem);
            var wtdp = WTDataProvider.GetDefaultInstance();
            // The quotes in the caption are doubled so they stay inside the SQL literal. The
            // ascending sort puts the alphabetically greatest matching caption in the last row.
            var dt = wtdp.OpenDataTable("SELECT Caption FROM Accounts WHERE Caption LIKE '" + (defaultAccountCaption ?? String.Empty).Replace("'", "''") + "%' ORDER BY Caption");
            // No caption starts with the default text yet, so the bare default is free.
            if (dt.Rows.Count == 0) return defaultAccountCaption;
            else
            {
                string previousSibling = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");
                // Only the bare default exists, so numbering starts at " 01".
                if (previousSibling == defaultAccountCaption) return defaultAccountCaption + " 01";
                else
                {
                    int lastCaptionNr;
                    // The last two characters are parsed as the previous counter. For example,
                    // with a default of "Item", a last row of "Item 07" gives 7, so the result is
                    // "Item 08". If they are not digits, the suffix becomes MAX(Nr)+1 from the
                    // table.
                    if (Int32.TryParse(previousSibling.Length >= 2 ? previousSibling.Substring(previousSibling.Length - 2) : "", out lastCaptionNr))
                        return defaultAccountCaption + " " + (lastCaptionNr + 1).ToString("00");
                    else
                        return defaultAccountCaption + " " + (Convert.ToInt32(wtdp.ExecuteScalar("SELECT MAX(Nr) FROM Accounts")) + 1);
                }
            }
        }
        #region properties
        [DBFieldInt]
        public int AccountTypeNr
        {
            set
            {
                if (value != _accountTypeNr)
                {
                    _accountTypeNr = value;
                    this.OnPropertyChanged("AccountTypeNr");
                }
            }
            get
            {
                return _accountTypeNr;
            }
        }
        /// <summary>
        /// This enum view of AccountTypeNr has no field attribute of its own. Setting it goes
        /// through AccountTypeNr, so the notification is raised under that name.
        /// </summary>
        public WTAccountTypes AccountType
        {
            get { return (WTAccountTypes)AccountTypeNr; }
            set { AccountTypeNr = (int)value; }
        }
        [DBFieldString]
        public string Caption
        {
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
            get
            {
                return _caption;
            }
        }
        [DBFieldInt]
        public int SiteNr
        {
            set
            {
                if (_siteNr != value)
                {
                    _siteNr = value;
                    this.OnPropertyChanged("SiteNr");
                }
            }
            get
            {
                return _siteNr;
            }
        }
        #endregion
        /// <summary>
        /// Uses the application-wide provider rather than an instance's. The scalar result is
        /// unboxed directly to int, so it has to be a boxed Int32.
        /// </summary>
        public static int GetSiteNr(int accountNr)
        {
            return (int)WTApplication.WTDP.ExecuteScalar("SELECT SiteNr FROM Accounts WHERE Nr=@nr", new String[] { "@nr" }, new object[] { accountNr }, null, null, false);
        }
        public override int DBInsert()
        {
            // The site number is still the constructor's marker, so the current site is filled in
            // before the base insert writes the row.
            if (SiteNr == Int32.MaxValue)
            {
                SiteNr = Site.CurrentNr;
            }
            return base.DBInsert();
        }
        public override string ToString()
        {
            // Placeholder 4 is the enum name and 2 the raw number, so the type prints as name
            // followed by the number in parentheses.
            return String.Format("{0}, SiteNr={1}, AccountTypeNr={4}({2}), Caption='{3}'", base.ToString(), this.SiteNr, this.AccountTypeNr, this.Caption, this.AccountType);
        }
        /// <summary>
        /// Gibt den dem Objektschlüssel dieser Instanz zugeordneten Sitzungsvariablennamen zurück.
        /// </summary>
        /// <returns>Der entsprechende Name der Sitzungsvariable</returns>
        public string SelectionName()
        {
            return "SelAccountNr";
        }
        public bool IsCaptionUnique(string caption = null)
        {
            // The method returns true when no other row, one with a different Nr, has this
            // caption. A null argument checks the instance's own Caption. Excluding the own Nr
            // lets a saved record keep its caption.
            return WTDP.ExecuteScalar("SELECT TOP 1 1 FROM Accounts WHERE Caption=@caption AND NOT Nr=@nr", 
                new string[] { "@caption", "@nr" }, new object[] { caption ?? Caption, Nr }, null, null, false) == null;
        }
    }
    public class BookingInfoBase
    {
        public Int16 Stock { get; set; }
        /// <summary>
        /// Nullable, so an unknown availability prints as empty in ToString.
        /// </summary>
        public Int16? Available { get; set; }
        public Int32 Ordered { get; set; }
        public override string ToString()
        {
            // GetType().Name reports the runtime class, so BookingInfo and ActionInfo print their
            // own name. ActionInfo adds no ToString, so its extra fields do not appear in the
            // output.
            return String.Format("{0}: Stock={1}, Available={2}, Ordered={3}", this.GetType().Name, Stock, Available, Ordered);
        }
    }
    public class BookingInfo : BookingInfoBase
    {
        public Int32 SortOrder { get; set; }
        public String SiteName { get; set; }
        public Int32 SiteNr { get; set; }
        public override string ToString()
        {
            return String.Format("{0}, Site={1}/'{2}', SortOrder={3}", base.ToString(), SiteNr, SiteName, SortOrder);
        }
    }
    public class ActionInfo : BookingInfoBase
    {
        public Int16 OrderMin { get; set; }
        public Int16 Missing { get; set; }
        public Int16 OrderQuant { get; set; }
        public Int16 Suggest { get; set; }
    }
}
