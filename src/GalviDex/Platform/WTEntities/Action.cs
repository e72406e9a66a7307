/*
 * Maps rows of the Actions table to entity objects and adds table-wide operations on them.
 * ActionBase holds the stored columns, each setter raising a change notification, plus static
 * helpers that create, compress, close or clear actions through the default data provider. Action
 * and TransactionItem load extra joined columns through their meta descriptors, whose select and
 * update lists decide what is read and written back. TransactionList builds its WHERE clause from
 * write-only filter properties, which must be set before Load. ActionList runs whatever query its
 * Select field holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GalviDex.Base;
using GalviDex.WTControls;
using GalviDex.WTControls.WTLogistics;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("", "ID", TableName = "Actions", KeyName = "Nr")]
    public class ActionBase : WTEntity
    {
        #region DB wrapper
        private int _TID;
        private int _ActionTypeNr;
        private int _AccountNrTo;
        private int _AccountNrFrom;
        private int _PartID;
        private DateTime? _DateStart;
        private DateTime? _DateEnd;
        private string _UserName;
        private short _stateNr;
        private string _text;
        private int? _AddressNr;
        private int? _CommissionNr;
        private string _MID;
        private int _Value;
        private int _Debit;
        private float _Price;

        public ActionBase() : base(null, 0) { }

        public ActionBase(WTDataProvider wtdp = null, long nr = 0) : base(wtdp, nr) { }

        /// <summary>
        /// Uses the static WTDataProvider.WTDP, not the instance provider, so the highest TID
        /// always comes from that connection; GetNewInstance and Compress number new rows from this
        /// value.
        /// </summary>
        private static int GetMaxTID()
        {
            return WTDataProvider.WTDP.GetScalarAsInt("SELECT Max(TID) FROM Actions;", 0);
        }

        /// <summary>
        /// Every setter in this region follows one pattern: it stores and calls OnPropertyChanged
        /// only when the new value differs, so assigning an equal value raises no notification.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int TID
        {
            get { return _TID; }
            set
            {
                if (_TID != value)
                {
                    _TID = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt]
        public int ActionTypeNr
        {
            get { return _ActionTypeNr; }
            set
            {
                if (_ActionTypeNr != value)
                {
                    _ActionTypeNr = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Typed view over ActionTypeNr. The cast has no range check, so a number outside
        /// WTActionTypes yields an unnamed enum value rather than an error.
        /// </summary>
        public WTActionTypes ActionType
        {
            get { return (WTActionTypes)ActionTypeNr; }
            set { ActionTypeNr = (int)value; }
        }
        [DBFieldInt(DefaultValue=null)]
        public int AccountNrTo
        {
            get { return _AccountNrTo; }
            set
            {
                if (_AccountNrTo != value)
                {
                    _AccountNrTo = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt(DefaultValue = null)]
        public int AccountNrFrom
        {
            get { return _AccountNrFrom; }
            set
            {
                if (_AccountNrFrom != value)
                {
                    _AccountNrFrom = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt(DefaultValue = null)]
        public int PartID
        {
            get { return _PartID; }
            set
            {
                if (_PartID != value)
                {
                    _PartID = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateStart
        {
            get { return _DateStart; }
            set
            {
                if (_DateStart != value)
                {
                    _DateStart = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateEnd
        {
            get { return _DateEnd; }
            set
            {
                if (_DateEnd != value)
                {
                    _DateEnd = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldString(DefaultValue = null)]
        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Stored in the column named State; ActionState below is its enum view and casts to short
        /// on write.
        /// </summary>
        [DBFieldShort(DBFieldName = "State")]
        public short StateNr
        {
            get { return _stateNr; }
            set
            {
                if (_stateNr != value)
                {
                    _stateNr = value;
                    OnPropertyChanged();
                }
            }
        }
        public WTActionStates ActionState
        {
            get { return (WTActionStates)StateNr; }
            set { StateNr = (short)value; }
        }
        /// <summary>
        /// The column name is bracketed so that Text is read as an identifier in the generated SQL;
        /// Value below is handled the same way.
        /// </summary>
        [DBFieldString(DefaultValue = null, DBFieldName = "[Text]")]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt(DefaultValue = null)]
        public int? AddressNr
        {
            get { return _AddressNr; }
            set
            {
                if (_AddressNr != value)
                {
                    _AddressNr = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt(DefaultValue = null)]
        public int? CommissionNr
        {
            get { return _CommissionNr; }
            set
            {
                if (_CommissionNr != value)
                {
                    _CommissionNr = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldString(DefaultValue = null)]
        public string MID
        {
            get { return _MID; }
            set
            {
                if (_MID != value)
                {
                    _MID = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt(DBFieldName="[Value]")]
        public int Value
        {
            get { return _Value; }
            set
            {
                if (value != _Value)
                {
                    _Value = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldInt]
        public int Debit
        {
            get { return _Debit; }
            set
            {
                if (value != _Debit)
                {
                    _Debit = value;
                    OnPropertyChanged();
                }
            }
        }
        [DBFieldFloat]
        public float Price
        {
            get { return _Price; }
            set
            {
                if (value != _Price)
                {
                    _Price = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
        #region "Logic"
        /// <summary>
        /// Returns true only when the two accounts of this action give exactly two rows and their
        /// SiteNr values differ; it issues one query per call.
        /// </summary>
        public bool IsSiteToSite()
        {
            System.Data.DataTable dt = WTDP.OpenDataTable(@"SELECT SiteNr FROM Actions, Accounts WHERE Actions.Nr=@actionNr AND (Accounts.Nr=Actions.AccountNrFrom  OR Accounts.Nr=Actions.AccountNrTo)", new string[] { "@actionNr" }, new object[] { Nr });
            // One row per account. If both ends name the same account, the OR matches only one
            // account row, as it does when an account is missing; then it is no site-to-site action.
            return dt.Rows.Count > 1 && dt.Rows[0].Field<int>("SiteNr") != dt.Rows[1].Field<int>("SiteNr");
        }
        #endregion "Logic"

        /// <summary>
        /// Collect a group of actions and collapse them into one item each
        /// </summary>
        public static void Compress(DateTime StartDate, DateTime EndDate, string descr, System.ComponentModel.ProgressChangedEventHandler progressChangedCallback)
        {
            // Merges all actions with State 0 whose DateStart lies in [StartDate, EndDate] into
            // one new action per distinct combination of the grouped columns, summing Value and
            // Debit, then deletes the merged originals.
            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();
            System.Data.Common.DbCommand cmd = wtdp.GetCommand(@"SELECT Actions.ActionTypeNr, Actions.AccountNrTo, Actions.AccountNrFrom, Actions.PartID, Sum(Actions.Value) AS SumOfValue, Sum(Actions.Debit) AS SumOfDebit, Actions.UserName, Actions.State, Actions.AddressNr, Actions.MID, Actions.Price FROM Actions 
WHERE ((Actions.DateStart)>=@StartDate And (Actions.DateStart)<=@EndDate) 
GROUP BY Actions.ActionTypeNr, Actions.AccountNrTo, Actions.AccountNrFrom, Actions.PartID, Actions.UserName, Actions.State, Actions.AddressNr, Actions.MID, Actions.Price, Actions.State
HAVING (((Actions.State)=0));");
            cmd.Parameters.Add(wtdp.GetDbParameterOfDateTime("@StartDate", StartDate));
            cmd.Parameters.Add(wtdp.GetDbParameterOfDateTime("@EndDate", EndDate));


            System.Data.DataTable dt = wtdp.OpenDataset(cmd).DefaultTable;

            ActionBase newAction = new ActionBase(wtdp);

            // New rows take TIDs startTid+1, startTid+2 and so on. The delete below keeps only
            // TIDs above startTid, which protects these new rows even though they also have State
            // 0 and a DateStart inside the range.
            int startTid = GetMaxTID();
            int count = dt.Rows.Count;
            // With no matching groups nothing is inserted or deleted and no progress is reported,
            // not even the final 100.
            if (count == 0)
                return;

            int ind = 1;
            // Progress runs over count+2 steps. For count=3: 100/5=20 here, then 40, 60 and 80
            // after each insert, and 100 after the delete.
            progressChangedCallback(null, new System.ComponentModel.ProgressChangedEventArgs(PROGRESS_STEPS / (count + 2), null));
            foreach (System.Data.DataRow r in dt.Rows)
            {
                // The same newAction instance is refilled and inserted for every group.
                newAction.TID = startTid + ind;
                newAction.ActionTypeNr = r.Field<int>("ActionTypeNr");
                newAction.AccountNrTo = r.Field<int>("AccountNrTo");
                newAction.AccountNrFrom = r.Field<int>("AccountNrFrom");
                newAction.PartID = r.Field<int>("PartID");
                // Depending on the provider, Sum may come back as an integer or as a double. The
                // fallback converts the double with Convert.ToInt32, which rounds to the nearest
                // integer, ties to even.
                try
                {
                    newAction.Value = r.Field<int>("SumOfValue");
                }
                catch (InvalidCastException)
                {
                    newAction.Value = Convert.ToInt32(r.Field<double>("SumOfValue"));
                }
                try
                {
                    newAction.Debit = r.Field<int>("SumOfDebit");
                }
                catch (InvalidCastException)
                {
                    newAction.Debit = Convert.ToInt32(r.Field<double>("SumOfDebit"));
                }
                // The merged row is dated at EndDate, but never later than now. For example, an
                // EndDate of tomorrow gives DateTime.Now, and DateEnd is set equal to it.
                newAction.DateStart = EndDate > DateTime.Now ? DateTime.Now : EndDate;
                newAction.DateEnd = newAction.DateStart;  
                newAction.UserName = r.Field<string>("UserName");
                newAction.StateNr = r.Field<short>("State");
                // Every merged row gets the caller's descr as its Text instead of any original
                // text.
                newAction.Text = descr;
                // AddressNr is read as nullable because grouping keeps actions without an address
                // as their own group.
                newAction.AddressNr = r.Field<int?>("AddressNr");
                newAction.MID = r.Field<string>("MID");
                newAction.Price = r.Field<float>("Price");
                newAction.DBInsert();

                progressChangedCallback(null, new System.ComponentModel.ProgressChangedEventArgs((++ind) * PROGRESS_STEPS / (count + 2), null));
            }


            {
                // The condition repeats the date range and State=0 of the select and adds
                // TID<@NextTID, so only rows that existed before this run's inserts are removed.
                System.Data.Common.DbCommand cmdDel = wtdp.GetCommand(@"DELETE FROM Actions WHERE ((Actions.DateStart)>=@StartDate And (Actions.DateStart)<=@EndDate AND ((Actions.State)=0)) AND TID<@NextTID;");
                cmdDel.Parameters.Add(wtdp.GetDbParameterOfDateTime("@StartDate", StartDate));
                cmdDel.Parameters.Add(wtdp.GetDbParameterOfDateTime("@EndDate", EndDate));
                cmdDel.Parameters.Add(wtdp.GetDbParameter("@NextTID", startTid + 1));

                wtdp.ExecuteNonQuery(cmdDel);
                progressChangedCallback(null, new System.ComponentModel.ProgressChangedEventArgs(PROGRESS_STEPS, null));
            }
        }

        /// <summary>
        /// Full scale of the progress values passed to the callback in Compress.
        /// </summary>
        public const int PROGRESS_STEPS = 100;

        /// <summary>
        /// Builds an unsaved action dated now. When src is given, it copies TID, MID, Price and
        /// PartID from it; otherwise it uses max TID + 1, null MID and zero price and part.
        /// </summary>
        public static ActionBase GetNewInstance(
            int accountFrom, 
            int accountTo,
            int? addressNr,
            ActionBase src = null, 
            WTActionStates actionState = WTActionStates.Active, 
            string userName = null,
            WTActionTypes actionType = WTActionTypes.Cancel, 
            string text = null, 
            int value = 0, 
            int debit = 0)
        {
            ActionBase action = new ActionBase();
            // Outside professional licence mode, once the table holds 100 or more records a
            // message is shown and null is returned, so callers must handle a null result.
            if(WTKeyLicense.Professional != WTLicense.WTLicenseMode && action.RecordCount() >= 100)
            {
                WTForms.ShowInfoMessageBox(WTLanguage.GetDefaultInstance().GetMsgSafe(234, "Für die weitere Verwendung der LanriNor Lagerverwaltung brauchen Sie eine Professional-Lizenz"));
                return null;
            }
            action.AccountNrFrom = accountFrom;
            action.AccountNrTo = accountTo;
            action.DateStart = DateTime.Now;
            action.DateEnd = DateTime.Now;
            action.ActionState = actionState; 
            // A null userName falls back to the current application user's name.
            action.UserName = userName ?? ZendaViaApplication.appUser.Name;
            action.ActionType = actionType;
            action.Value = value;
            action.Text = text;
            action.Debit = debit;
            action.AddressNr = addressNr;
            // Reusing src.TID places the new action under the same TID as its source; without src,
            // a fresh number is computed by a separate query at the time of the call.
            action.TID = src?.TID ?? GetMaxTID() + 1;
            action.MID = src?.MID;
            action.Price = src?.Price ?? 0;
            action.PartID = src?.PartID ?? 0;
            return action;
        }

        /// <summary>
        /// SELECT TOP 1 1 returns a single value when at least one closed action with a positive
        /// Debit exists. ExecuteScalar gives null when the query returns no row, which maps to
        /// false.
        /// </summary>
        public static bool AnyClosedActionWithDebitExists()
        {
            return WTDataProvider.GetDefaultInstance().ExecuteScalar(
                string.Format("SELECT TOP 1 1 FROM Actions WHERE State={0} AND Debit>0", (int)WTActionStates.Closed)) 
                    != null;
        }

        /// <summary>
        /// Sets Debit to 0 on closed actions that still have a positive Debit and returns the
        /// result of ExecuteNonQuery; it pairs with the check above.
        /// </summary>
        public static int ClearDebitForClosedActions()
        {
            return WTDataProvider.GetDefaultInstance().ExecuteNonQuery(
                string.Format("UPDATE Actions SET Debit=0 WHERE State={0} AND Debit>0", (int)WTActionStates.Closed));
        }

        /// <summary>
        /// Shares openedSimpleActionWhere with CloseAllOpenedSimpleActions, so the check and the
        /// update always match the same rows.
        /// </summary>
        public static bool AnyOpenedSimpleActionExists()
        {
            return WTDataProvider.GetDefaultInstance().ExecuteScalar(
                "SELECT TOP 1 1 FROM Actions WHERE "
                    + openedSimpleActionWhere)
                    != null;
        }

        /// <summary>
        /// Moves every active action of the listed simple types to the closed state in one UPDATE.
        /// </summary>
        public static int CloseAllOpenedSimpleActions()
        {
            return WTDataProvider.GetDefaultInstance().ExecuteNonQuery(
                string.Format("UPDATE Actions SET State={0} WHERE ", (int)WTActionStates.Closed)
                + openedSimpleActionWhere);
        }

        /// <summary>
        /// Built once when the class is initialised: State equal to Active and ActionTypeNr equal
        /// to one of six types (Reject, Sale, Consumption, Extra, No_Delivery, Adjustment), with
        /// the OR list enclosed in parentheses so that the AND applies to all of them.
        /// </summary>
        private static readonly string openedSimpleActionWhere = 
            string.Format("State={0} AND (", (int)WTActionStates.Active)
            + string.Format("ActionTypeNr={0} OR ", (int)WTActionTypes.Reject)
            + string.Format("ActionTypeNr={0} OR ", (int)WTActionTypes.Sale)
            + string.Format("ActionTypeNr={0} OR ", (int)WTActionTypes.Consumption)
            + string.Format("ActionTypeNr={0} OR ", (int)WTActionTypes.Extra)
            + string.Format("ActionTypeNr={0} OR ", (int)WTActionTypes.No_Delivery)
            + string.Format("ActionTypeNr={0})", (int)WTActionTypes.Adjustment);
    }


    [DBMetaDescriptor(typeof(Action.ActionMetaDescriptor))]
    public class Action : ActionBase, ITempSettingBound, ISettingBound
    {
        #region DBFields      
        private string _Caption;
        private int? _UNr;

        /// <summary>
        /// Supplies the SQL used to load and update a single Action by its Nr.
        /// </summary>
        protected class ActionMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public ActionMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp){ }
            protected override string GetSelectQuery()
            {
                // The inner joins drop an action whose part, either account or action type has no
                // matching row. The right joins to Addresses and Commissions keep actions without
                // them, leaving Caption null.
                return "SELECT Commissions.Caption, Parts.UNr, Actions.TID, Actions.ActionTypeNr, Actions.AccountNrTo, Actions.AccountNrFrom, Actions.PartID, Actions.Value, Actions.Debit, Actions.DateStart, Actions.DateEnd, Actions.UserName, Actions.State, Actions.Text, Actions.AddressNr, Actions.CommissionNr, Actions.MID, Actions.Price FROM (Commissions RIGHT JOIN (Addresses RIGHT JOIN (ActionTypes INNER JOIN (Accounts AS Accounts_From INNER JOIN (Accounts AS Accounts_To INNER JOIN (Parts INNER JOIN Actions ON Parts.ID = Actions.PartID) ON Accounts_To.Nr = Actions.AccountNrTo) ON Accounts_From.Nr = Actions.AccountNrFrom) ON ActionTypes.Nr = Actions.ActionTypeNr) ON Addresses.Nr = Actions.AddressNr) ON Commissions.Nr = Actions.CommissionNr) WHERE Actions.Nr = @Nr";
            }

            protected override string[] GetSelectParamNames() { return GetFieldsAsArray("Nr"); }

            /// <summary>
            /// Lists the columns written back on update; fields not listed here, such as State or
            /// CommissionNr, are not written by this descriptor.
            /// </summary>
            protected override string GetUpdateFieldsList()
            {
                return "[Value], Debit, [Text], AddressNr, [MID], Price";
            }
        }
        #endregion

        public Action() :base() { }
        #region DB wrapper

        public Action(WTDataProvider wtdp = null, int nr = 0) : base(wtdp, nr) { }

        /// <summary>
        /// Filled from Commissions.Caption in the select query above, not from a column of Actions.
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string Caption
        {
            get { return _Caption; }
            set
            {
                if (_Caption != value)
                {
                    _Caption = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Filled from Parts.UNr through the PartID join.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? UNr
        {
            get { return _UNr; }
            set
            {
                if (_UNr != value)
                {
                    _UNr = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion 
        
        #region ITempSettingBound implementation

        /// <summary>
        /// Key under which the current action number is kept as a setting.
        /// </summary>
        public string SettingName()
        {
            return "ActiveActionNr";
        }

        #endregion
    }
    [DBMetaDescriptor(typeof(TransactionItemMetaDescriptor))]
    public class TransactionItem : Action
    {
        /// <summary>
        /// New items start selected.
        /// </summary>
        private bool _isSelected = true;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.SetField(ref _isSelected, value); }
        }

        public TransactionItem() : this(null, 0) { }
            

        public TransactionItem(WTDataProvider wtdp = null, int nr = 0) : base(wtdp, nr) { }


        /// <summary>
        /// Loads a TransactionItem through the shared Transactions query with a Nr condition, so
        /// the virtual fields below are filled in the same way as in a TransactionList.
        /// </summary>
        private class TransactionItemMetaDescriptor : Action.ActionMetaDescriptor
        {
            public TransactionItemMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp) { }
            protected override string GetSelectQuery()
            {
                return string.Format(LogisticsQueries.Transactions, "Actions.Nr = @Nr");
            }

            /// <summary>
            /// Extends the update list of Action with CommissionNr and State, so saving an item
            /// also writes those two columns.
            /// </summary>
            protected override string GetUpdateFieldsList()
            {
                return "[Value], Debit, [Text], AddressNr, [MID], Price, CommissionNr, State";
            }
        }

        #region Virtual DBFields

        /// <summary>
        /// These properties have no column in Actions; they are filled from the joined Transactions
        /// query.
        /// </summary>
        [DBFieldString]
        public string Descript { get; set; }

        [DBFieldString]
        public string Design { get; set; }
        
        [DBFieldString]
        public string UID { get; set; }

        [DBFieldString]
        public string Sort { get; set; }

        [DBFieldString]
        public string Keyword { get; set; }

        [DBFieldString]
        public string AddressesCaption { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? AddressesNr { get; set; }

        #endregion

        #region Derived info

        /// <summary>
        /// Compares the joined address number with the action's AddressNr. Two nulls compare equal
        /// and give false, while one null and one value give true.
        /// </summary>
        public bool AddressMismatch
        {
            get { return AddressesNr != AddressNr; }
        }

        /// <summary>
        /// Line total as a float, for example Value 3 and Price 2.5 give 7.5; TransactionList sums
        /// these values in PriceTotalAmount.
        /// </summary>
        public float PriceLine { get { return Value * Price; } }
        #endregion

        public override string ToString()
        {
            return $"{base.ToString()}, Part({PartID}, {UNr}, '{Keyword}', '{Descript}')";
        }

    }

    /// <summary>
    /// Each filter setter appends one condition. Setting the same property twice adds two
    /// conditions, and only Reset removes them.
    /// </summary>
    public class TransactionList : EntitiesList<TransactionItem>
    {
        private readonly System.Collections.Generic.List<string> Filters = new System.Collections.Generic.List<string>();
        public readonly TransactionListPropertyContainer Scalars = new TransactionListPropertyContainer();

        public bool Loaded;


        /// <summary>
        /// PriceTotalAmount is computed again on every read. It gives 0 until Load has set TL, and
        /// also when the list is empty.
        /// </summary>
        public class TransactionListPropertyContainer
        {
            internal TransactionList TL;
            public float PriceTotalAmount
            {
                get { return TL == null || TL.Count == 0 ? 0 : TL.Sum(item => item.PriceLine); }
            }
        }


        /// <summary>
        /// Joins the conditions with AND; for example, ActionState and then AddressNr=5 give
        /// "Actions.State=… AND Actions.AddressNr=5".
        /// </summary>
        private string Filter { get { return string.Join(" AND ", Filters.ToArray()); } }

        public TransactionList(WTDataProvider wtdp = null) : base(wtdp) { }
            

        public WTActionStates ActionState { set { Filters.Add("Actions.State=" + (int)value); } }

        public int AddressNr { set { Filters.Add("Actions.AddressNr=" + value); } }

        public int CommissionNr { set { Filters.Add("Actions.CommissionNr=" + value); } }

        public WTActionTypes ActionType { set { Filters.Add("Actions.ActionTypeNr=" + (int)value); } }

        /// <summary>
        /// Refers to the AccountsFrom alias, so it only works with a query that defines that alias.
        /// </summary>
        public int SiteNrFrom { set { Filters.Add("AccountsFrom.SiteNr=" + value); } }

        /// <summary>
        /// Clears the filters, the items and the Loaded flag, and returns this so that calls can be
        /// chained before new filters are set.
        /// </summary>
        public TransactionList Reset()
        {
            Filters.Clear();
            Clear();
            Loaded = false;
            return this;
        }

        /// <summary>
        /// Returns -1 when no loaded item has the given Nr.
        /// </summary>
        public int IndexByNr(int nr)
        {
            return this.FindIndex(item => item.Nr == nr);
        }

        /// <summary>
        /// Refuses an empty filter so that the Transactions query is never run without a WHERE
        /// condition.
        /// </summary>
        protected override string GetQuery()
        {
            if (Filters.Count == 0)
                throw new ArgumentException("Filter is not set");
            return string.Format(LogisticsQueries.Transactions, Filter);
        }

        /// <summary>
        /// Sets Loaded and links Scalars only after base.Load has returned, so a failed load leaves
        /// both unchanged.
        /// </summary>
        public override void Load()
        {
            base.Load();
            Loaded = true;
            Scalars.TL = this;
        }
    }

    /// <summary>
    /// Runs the raw SQL held in Select, which must be set before Load.
    /// </summary>
    public class ActionList : EntitiesList<ActionBase>
    {
        public string Select;
        public bool Loaded;

        public ActionList(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            return Select;
        }

        /// <summary>
        /// Loaded is set only after base.Load has returned.
        /// </summary>
        public override void Load()
        {
            base.Load();
            Loaded = true;
        }
    }

}
