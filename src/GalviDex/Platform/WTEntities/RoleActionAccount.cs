using System;
using System.Collections.Generic;
using System.Linq;
using GalviDex.Base;
using System.Data;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Maps onto the RoleActionAccounts table with Nr as key; each row grants one user role one
    /// action type between a from-account and a to-account.
    /// </summary>
    [DBTable("", "ID", TableName = "RoleActionAccounts", KeyName = "Nr")]
    public class RoleActionAccount : WTEntity, ITempSettingBound
    {
        #region members
        private WTLanguage wtl;
        private int _ActionTypeNr;
        private int _UserRoleId;
        private int _AccountNrTo;
        private int _AccountNrFrom;
        private string _Caption;
        #endregion
        #region optims
        /// <summary>
        /// Public cache for FromAccount; it is built from AccountNrFrom and rebuilt when
        /// AccountNrFrom changes.
        /// </summary>
        public Account _FromAccount;
        #endregion
        #region constructors
        public RoleActionAccount()
            : base()
        {
        }
        public RoleActionAccount(WTDataProvider wtdp = null)
            : base(wtdp)
        {
        }
        #endregion
        #region properties
        [DBFieldInt]
        public int ActionTypeNr
        {
            set
            {
                // Raises the change notification only on a real change, so assigning the same
                // value leaves the entity unmodified.
                if (_ActionTypeNr != value)
                {
                    _ActionTypeNr = value;
                    OnPropertyChanged("ActionTypeNr");
                }
            }
            get { return _ActionTypeNr; }
        }
        /// <summary>
        /// Typed view of ActionTypeNr; a number with no matching enum member still casts without
        /// error.
        /// </summary>
        public WTActionTypes ActionType
        {
            get { return (WTActionTypes)ActionTypeNr; }
            set { ActionTypeNr = (int)value; }
        }
        [DBFieldInt]
        public int UserRoleId
        {
            set
            {
                if (_UserRoleId != value)
                {
                    _UserRoleId = value;
                    OnPropertyChanged("UserRoleId");
                }
            }
            get { return _UserRoleId; }
        }
        [DBFieldInt]
        public int AccountNrTo
        {
            set
            {
                if (_AccountNrTo != value)
                {
                    _AccountNrTo = value;
                    OnPropertyChanged("AccountNrTo");
                }
            }
            get { return _AccountNrTo; }
        }
        [DBFieldInt]
        public int AccountNrFrom
        {
            set
            {
                if (_AccountNrFrom != value)
                {
                    _AccountNrFrom = value;
                    OnPropertyChanged("AccountNrFrom");
                }
            }
            get { return _AccountNrFrom; }
        }
        [DBFieldString]
        public string Caption
        {
            set
            {
                if (_Caption != value)
                {
                    _Caption = value;
                    OnPropertyChanged("Caption");
                }
            }
            get { return _Caption; }
        }
        #endregion
        /// <summary>
        /// Gibt den Inhalt der Membervariablen als formatierte Zeichenkette zurück.
        /// </summary>
        /// <returns>Die formatierte Zeichenkette mit den Membervariablen</returns>
        public override string ToString()
        {
            // Prints the numeric ActionTypeNr first with the enum name in brackets, e.g.
            // "ActionTypeNr=3(Receive)".
            return base.ToString() + string.Format(", ActionTypeNr={4}({0}), UserRoleId={1}, AccountNrFrom={2}, AccountNrTo={3}"
                , ActionType, UserRoleId, AccountNrFrom, AccountNrTo, ActionTypeNr);
        }
        /// <summary>
        /// Gibt den Namen für die Sitzungsvariable für den Objektschlüssel dieser Instanz zurück.
        /// </summary>
        /// <returns>Der Name der Sitzungsvariable</returns>
        public string SettingName()
        {
            return "ActiveRoleActionAccountNr";
        }
        public bool Loaded;
        /// <summary>
        /// Ruft das Objekt der bezogenen Eigenschaft ab.
        /// </summary>
        public Account FromAccount
        {
            get
            {
                // The account object is created lazily, and again when AccountNrFrom changed, with
                // Nr taken from AccountNrFrom.
                if (_FromAccount == null || _FromAccount.Nr != AccountNrFrom)
                {
                    _FromAccount = new Account(this.WTDP);
                    _FromAccount.Nr = AccountNrFrom;
                }
                if (_FromAccount != null)
                {
                    // Reloads the account from the database on every get, so each read costs one
                    // query.
                    _FromAccount.FillData();
                }
                return _FromAccount;
            }
        }
        /// <summary>
        /// Prüft, ob die aktuelle Instanz von RoleActionAccount noch von einem Action-Datensatz referenziert wird und ob sie dem
        /// übergebenen Benutzerkonto unterstellt ist, so dass sie auch von diesem gelöscht werden darf.
        /// </summary>
        /// <param name="appUser">Das Benutzerkonto, dessen Berechtigung geprüft werden soll</param>
        /// <returns>Der Wahrheitswert, der angibt, ob der Datensatz gelöscht werden darf</returns>
        public bool CanBeDeleted(AppUser appUser)
        {
            // Actions are matched by the same action type, from-account and to-account triple as
            // this permission, not by its Nr.
            using (DataTable dtActions = WTDP.OpenDataTable(
                    string.Format("SELECT Actions.Nr FROM Actions WHERE (ActionTypeNr={0}) AND (AccountNrTo={1}) AND (AccountNrFrom={2})", ActionTypeNr, AccountNrTo, AccountNrFrom)
                    ))
            {
                // With no action using this triple, the permission can always be deleted.
                if (dtActions.Rows.Count > 0) // noch von Aktionen referenziert
                {
                    // Builds one "(UserRoleId=n)" term per role of the user, to be joined with OR.
                    System.Collections.Generic.IEnumerable<string> roleConditions = from au in appUser.AppUserRoles
                                                                                  select String.Format("(UserRoleId={0})", au.UserRoleId);
                    using (DataTable dtRolesOk = WTDP.OpenDataTable(
                        string.Format("SELECT RoleActionAccounts.Nr FROM RoleActionAccounts WHERE (ActionTypeNr={0}) AND (AccountNrTo={1}) AND (AccountNrFrom={2}) AND ({3})"
                            , ActionTypeNr, AccountNrTo, AccountNrFrom
                            , String.Join(" OR ", roleConditions.ToArray()))
                        ))
                    {
                        // Deletion is refused only when exactly one permission for the triple
                        // falls under the user's roles; with two or more matches, removing this
                        // one leaves another in place.
                        if (dtRolesOk.Rows.Count == 1) // kann nicht mehr vom Anwender gelöscht werden
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached both when no action refers to the triple and when the user's roles hold a
            // count other than one.
            return true;
        }
        /// <summary>
        /// Generiert einen aktuellen Vorschlag für die Bezeichnung des Datensatztyps.
        /// </summary>
        public string NewDefaultCaption()
        {
            wtl = GalviDex.Base.WTApplication.WTLang;
            // The base caption comes from the language table, so suggestions follow the current UI
            // language.
            string defaultCaption = wtl.GetMsg((int)FondisMessageId.NewItem);
            try
            {
                DataTable dt = WTDP.OpenDataTable(
                    "SELECT Nr, Caption FROM RoleActionAccounts WHERE Caption LIKE '" + (defaultCaption ?? String.Empty).Replace("'", "''") + "%' ORDER BY Caption");
                if (dt.Rows.Count == 0) return defaultCaption;
                // Takes the last row of the caption-sorted result as the highest suffix; this
                // relies on the two-digit suffixes sorting in text order.
                string previousSibling = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");
                // When only the bare caption exists, numbering starts at " 01".
                if (previousSibling == defaultCaption) return defaultCaption + " 01";
                int lastCaptionNr;
                // Reads the last two characters as the counter, e.g. "New item 07" gives "New item
                // 08"; 99 becomes "100", which no longer ends in two digits that follow on.
                if (Int32.TryParse(previousSibling.Length >= 2 ? previousSibling.Substring(previousSibling.Length - 2) : "", out lastCaptionNr))
                    return defaultCaption + " " + (lastCaptionNr + 1).ToString("00");
                // If the last caption has no numeric end, MAX(Nr)+1 is used as the suffix instead.
                return defaultCaption + " " + (WTDP.OpenDataTable(
                    "SELECT MAX(Nr) AS MaxNr FROM RoleActionAccounts").Rows[0].Field<int>("MaxNr") + 1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public override void FillData(bool beQuiet = false)
        {
            base.FillData(beQuiet);
            // Marks that a database load has run; set only after the base load returns without
            // throwing.
            this.Loaded = true;
        }
    }
}
