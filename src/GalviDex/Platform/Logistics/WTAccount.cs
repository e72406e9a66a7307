/*
 * Books stock movements for parts as "actions" between accounts, and reads counts back from them.
 * WTActions builds a SELECT over the Actions table joined to Accounts, always limited to the
 * current site, and loads or sums the rows. TransStart opens a transaction and TransEnd books
 * follow-ups against it; both adjust the part's Available and Stock counters. A transaction is
 * closed when its TID nets to zero, or at once for inventory corrections and transfers. WTPart,
 * WTActionType and WTRoleActionAccounts load the part, action type and permitted role/account
 * routes that feed these calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;


namespace GalviDex.Platform.Logistics
{
    public class WTAccount
    {
        /// <summary>
        /// The account that Balance reads its type and number from; it is created with int.MaxValue
        /// as its number until the caller fills it.
        /// </summary>
        public Account CurrentAccount;
        public WTAccount()
        {
            this.CurrentAccount = new Account(WTApplication.WTDP, int.MaxValue);
        }

        /// <summary>
        /// ermittelt Anzahl Teile auf dem Lager
        /// </summary>
        /// <param name="AccountNr"></param>
        /// <param name="PartID"></param>
        public static int PartsAvailableInAccount(int AccountNr, int PartID)
        {

            WTActions TransactionsTo = new WTActions(ActionDirection.ToAccount);
            TransactionsTo.ConditionAdd("AccountNrTo=" + AccountNr);
            TransactionsTo.ConditionAdd("PartID=" + PartID);
            int sumTo = TransactionsTo.Sum("Value");

            WTActions TransactionsFrom = new WTActions(ActionDirection.FromAccount);
            TransactionsFrom.ConditionAdd("AccountNrFrom=" + AccountNr);
            TransactionsFrom.ConditionAdd("PartID=" + PartID);
            int sumFrom = TransactionsFrom.Sum("Value");


            return sumTo - sumFrom;
        }

        public int Balance(int PartID)
        {
            // InStock accounts use the in-minus-out count. InUse accounts sum the open Debit of
            // still-active actions targeting the account, so settled quantities drop out.
            switch (CurrentAccount.AccountType)
            {
                case WTAccountTypes.InStock: return PartsAvailableInAccount(Convert.ToInt32(CurrentAccount.Nr), PartID);
                case WTAccountTypes.InUse:
                    WTActions TransactionsInUse = new WTActions(ActionDirection.FromAccount);
                    TransactionsInUse.ConditionAdd("AccountNrTo=" + CurrentAccount.Nr);
                    TransactionsInUse.ConditionAdd("State=" + (int)WTActionStates.Active);
                    TransactionsInUse.ConditionAdd("PartID=" + PartID);
                    return TransactionsInUse.Sum("Debit");
            }

            // Any other account type reaches this throw.
            throw new NotImplementedException("Balance is available for Stock/InUse account types only");
        }

        /// <summary>
        /// Returns true if at least one action on the current site uses the account as source or as
        /// target. Both directions are loaded in full, with no short-circuit after the first hit.
        /// </summary>
        public static bool AccountHasActions(int AccountNr)
        {
            WTActions TransactionsFrom = new WTActions(ActionDirection.FromAccount);
            TransactionsFrom.ConditionAdd("AccountNrFrom=" + AccountNr);
            TransactionsFrom.Load();
            bool hasActionsFrom = !(TransactionsFrom.Empty);
            WTActions TransactionsTo = new WTActions(ActionDirection.ToAccount);
            TransactionsTo.ConditionAdd("AccountNrTo=" + AccountNr);
            TransactionsTo.Load();
            bool hasActionsTo = !(TransactionsTo.Empty);
            return (hasActionsFrom || hasActionsTo);
        }
    }

    /// <summary>
    /// Query builder over the Actions table: collects SQL conditions, loads the matching actions
    /// into an ActionList and offers sums and first-item access.
    /// </summary>
    public class WTActions
    {
        /// <summary>
        /// Holds the rows from the last Load; its Loaded flag drives lazy loading in Sum.
        /// </summary>
        private readonly ActionList actionList;
        /// <summary>
        /// WHERE fragments joined with AND; the first entry is always the current-site restriction.
        /// </summary>
        private readonly List<string> mConditions;
        /// <summary>
        /// Column of Actions that is joined to Accounts.Nr, chosen by the direction. This decides
        /// which account's site the site condition filters on.
        /// </summary>
        private readonly string AccountField;

        public WTActions(ActionDirection actionDirection = ActionDirection.FromAccount)
        {
            actionList = new ActionList(WTApplication.WTDP);
            mConditions = new List<string>();
            ConditionAdd_CurrentSite();
            AccountField = (actionDirection == ActionDirection.FromAccount) ? "AccountNrFrom" : "AccountNrTo";
        }


        public ActionBase this[int i]
        {
            get
            {
                return actionList[i];
            }
        }
        public LogisticsSortOrder OrderBy { private get; set; }
        /// <summary>
        /// Site.CurrentSiteSQLWhere is called with false here, the same as for the "frm_acc."
        /// prefixed condition in WTRoleActionAccounts.
        /// </summary>
        private void ConditionAdd_CurrentSite()
        {
            mConditions.Add(Site.CurrentSiteSQLWhere(false));
        }

        public void ConditionAdd(string Condition)
        {
            mConditions.Add(Condition);
        }

        /// <summary>
        /// Re-adds the site condition so a cleared builder is still site-limited. It marks the list
        /// unloaded so the next Sum queries again instead of reusing stale rows.
        /// </summary>
        public void ConditionsRemoveAll()
        {
            mConditions.Clear();
            ConditionAdd_CurrentSite();
            if (actionList != null) actionList.Loaded = false;
        }

        private string SQL()
        {
            string select = "SELECT Actions.* FROM Actions INNER JOIN Accounts ON Actions." + AccountField + "=Accounts.Nr";
            // Each condition is wrapped in parentheses before joining, so an OR inside one
            // condition cannot leak into the others.
            string where = " WHERE " + string.Join(" AND ", mConditions.Select(c => "(" + c + ")").ToArray());
            return select + where + OrderSQL();
        }

        private string OrderSQL()
        {
            switch (OrderBy)
            {
                case LogisticsSortOrder.ID: return " Order by Actions.Nr";
                case LogisticsSortOrder.Caption: return " Order by Actions.Text";
                case LogisticsSortOrder.ID_Desc: return " ORDER BY Actions.Nr DESC";
                // Values not matched above, including DateStart, sort by start date.
                case LogisticsSortOrder.DateStart: default: return " Order by Actions.DateStart";
            }
        }

        public ActionBase FirstItem
        {
            // Returns null rather than throwing when nothing is loaded or the result is empty.
            get { return !Empty ? actionList[0] : null; }
        }

        public void Load()
        {
            actionList.Select = this.SQL();
            actionList.Load();
        }

        private bool Loaded
        {
            get
            {
                return actionList != null && actionList.Loaded;
            }
        }

        /// <summary>
        /// True also when Load has not run yet, so callers must load before testing for emptiness.
        /// </summary>
        public bool Empty
        {
            get
            {
                return (!Loaded || actionList.Count == 0);
            }
        }

        /// <summary>
        /// summiert über eine spezifizierte Spalte 
        /// </summary>
        /// <param name="fieldName">Name des Zielfelds in der Action</param>
        /// <returns></returns>
        public int Sum(string fieldName)
        {
            // Loads lazily only on first use; conditions added after a load are ignored until
            // ConditionsRemoveAll resets the flag or Load is called again.
            if (!Loaded) Load();
            // Reads the named property from each action by reflection and converts it to int. An
            // empty or unloaded result yields 0.
            return !Empty ? actionList.Sum(action => Convert.ToInt32(Reflection.GetPropertyValue(action, fieldName))) : 0;
        }
        /// <summary>
        /// Opens a transaction: inserts one action for the role/account route, then applies its
        /// effect to the part's counters. Only Issue, Purchase, IncreaseInventory, ReduceInventory
        /// and Transfer are accepted; any other type shows a message and returns null. Returns the
        /// inserted action, or null if no instance could be created.
        /// </summary>
        public static ActionBase TransStart(WTRoleActionAccount RoleActionAccount, ActionPart Part, int Value, string Text, float? Price = null, int? AddressNr = null, string PartMID = null)
        {
            ActionBase action = null;

            RoleActionAccount RAA = RoleActionAccount.CurrentRoleActionAccount;

            Part.FillData(false); //Daten vom Part holen
            switch (RAA.ActionType)
            {
                case WTActionTypes.Issue:
                case WTActionTypes.Purchase:
                case WTActionTypes.IncreaseInventory:
                case WTActionTypes.ReduceInventory:
                case WTActionTypes.Transfer:
                    // Only Purchase and Issue carry an open Debit equal to Value; TransEnd later
                    // reduces it as goods are received or returned. The other types are complete
                    // at once, so their debit is 0.
                    int debit = (RAA.ActionType == WTActionTypes.Purchase) || (RAA.ActionType == WTActionTypes.Issue) ? Value : 0;
                    action = ActionBase.GetNewInstance(RAA.AccountNrFrom, RAA.AccountNrTo, AddressNr, null, WTActionStates.Active, null, RAA.ActionType, Text, Value, debit);
                    if (action == null) return null;
                    action.PartID = Part.ID;
                    // An explicit price overrides the part's current price.
                    action.Price = Price ?? Part.Price;
                    if (!string.IsNullOrEmpty(PartMID)) action.MID = PartMID; //falls die Storage-Action eine MID speichern soll
                    action.DBInsert();
                    break;
                default:
                    WTForms.ShowInfoMessageBox("Invalid ActionType");
                    return null;
            }
            //hier action.ActionState == Active
            int siteNrTo = Account.GetSiteNr(RAA.AccountNrTo);
            int siteNrFrom = Account.GetSiteNr(RAA.AccountNrFrom);
            bool isSiteTransfer = (siteNrTo != siteNrFrom);
            // Deltas come from the inserted action's type. Example for Value 5: Issue gives
            // Available -5 and Stock 0; ReduceInventory gives -5 and -5; Purchase gives 0 and 0.
            // Convert.ToInt16 throws OverflowException when a delta is outside the short range.
            short deltaStock = Convert.ToInt16(DeltaStock(action));
            short deltaAvailable = Convert.ToInt16(DeltaAvailable(action));
            Part.Available += deltaAvailable;
            Part.Stock += deltaStock;
            if (RAA.ActionTypeNr != (int)WTActionTypes.Cancel && !(RAA.ActionTypeNr == (int)WTActionTypes.Transfer && isSiteTransfer))
                Part.PSUsed = true; /* PartSite flag on Part */
            Part.DBUpdate();
            WTEntityChangeObserver.GetInstance().NotifyPartLogisticsDataChange(Part, Part.PartID, UpdateMode.ById, EntityState.Modified);

            if (RAA.ActionTypeNr == (int)WTActionTypes.Transfer) 
            {
                // For a transfer, the target site's part record is fetched or created from the
                // source part. It then receives the negated deltas, so a site-to-site transfer of
                // 5 lowers the source by 5 and raises the target by 5.
                var currentSitePart = Part.GetPart(false).GetSitePart(siteNrTo, false, false) ?? Part.GetPart(false).CreateNewSitePart(Part /*is source*/, siteNrTo);
                currentSitePart.Available -= deltaAvailable;
                currentSitePart.Stock -= deltaStock;
                currentSitePart.PSUsed = true; /* PartSite flag on SitePart */
                currentSitePart.DBUpdate();
                WTEntityChangeObserver.GetInstance().NotifyPartLogisticsDataChange(currentSitePart, currentSitePart.PartID, UpdateMode.ById, EntityState.Modified);
            }

            //und Status fertig?
            switch ((WTActionTypes)RAA.ActionTypeNr)
            {
                case WTActionTypes.IncreaseInventory:
                case WTActionTypes.ReduceInventory:
                case WTActionTypes.Transfer:
                    TransDone(action.TID);
                    break;
            }
            return action;
        }

        /// <summary>
        /// Books a follow-up against an open action. Return and Receive insert a new action linked
        /// to Action with no debit. Purchase is accepted only with Value 0, which closes a purchase
        /// without booking anything. Returns the new action, or null for a pure purchase end or a
        /// rejected type.
        /// </summary>
        public static ActionBase TransEnd(WTRoleActionAccount RoleActionAccount, ActionBase Action, ActionPart Part, int Value = 0, string Text = "") /*End a transaktion*/
        {
            ActionBase action = null;

            RoleActionAccount RAA = RoleActionAccount.CurrentRoleActionAccount;
            Part.FillData(false); //Daten vom Part holen
            // A follow-up Value of 0 marks the end of a purchase; a purchase type is accepted only
            // in that case and books no new action.
            bool isPurchaseEnd = Value == 0;
            switch (RAA.ActionType)
            {
                case WTActionTypes.Purchase: if (!isPurchaseEnd) { WTForms.ShowInfoMessageBox("Unzulässiger ActionType"); return null; } break;
                case WTActionTypes.Return:
                case WTActionTypes.Receive:
                    action = ActionBase.GetNewInstance(RAA.AccountNrFrom, RAA.AccountNrTo, Action.AddressNr, Action, WTActionStates.Active, null, RAA.ActionType, Text, Value, 0);
                    if (action == null) return null;
                    action.CommissionNr = Action.CommissionNr;
                    action.DBInsert();
                    break;
                default: WTForms.ShowInfoMessageBox("Unzulässiger ActionType"); return null;
            }

            // The part takes the price recorded on the original action.
            Part.Price = Action.Price;

            // With Value 0 the original debit and the part counters stay unchanged. Otherwise the
            // open debit shrinks by Value. Example: a purchase with Debit 10 and a Receive of 4
            // leaves Debit 6 and raises Available and Stock by 4 each; a Return of 4 raises only
            // Available.
            if (!isPurchaseEnd)
            {
                Action.Debit = Action.Debit - Value;
                Action.DBUpdate();

                Part.Available += Convert.ToInt16(DeltaAvailable(action));
                Part.Stock += Convert.ToInt16(DeltaStock(action));
            }
            Part.PSUsed = true;
            Part.DBUpdate();
            WTEntityChangeObserver.GetInstance().NotifyPartLogisticsDataChange(Part, Part.ID, UpdateMode.ById, EntityState.Modified);
            //und Status fertig?
            if (TransBalance(Action.TID) == 0) TransDone(Action.TID);
            return action;
        }

        /// <summary>
        /// Change to the available count caused by one action, by type; types not listed yield 0. A
        /// transfer counts only when IsSiteToSite is true, and then reduces by Value.
        /// </summary>
        private static int DeltaAvailable(ActionBase Action)
        {
            switch (Action.ActionType)
            {
                case WTActionTypes.Issue:
                case WTActionTypes.ReduceInventory: return -Action.Value;
                case WTActionTypes.Return:
                case WTActionTypes.Receive:
                case WTActionTypes.IncreaseInventory: return Action.Value;
                case WTActionTypes.Transfer: if (Action.IsSiteToSite()) return -Action.Value; break;
            }
            return 0;
        }

        /// <summary>
        /// Change to the physical stock count. Unlike DeltaAvailable, Issue and Return leave stock
        /// unchanged.
        /// </summary>
        private static int DeltaStock(ActionBase Action)
        {
            switch (Action.ActionType)
            {
                case WTActionTypes.ReduceInventory: return -Action.Value;
                case WTActionTypes.Receive:
                case WTActionTypes.IncreaseInventory: return Action.Value;
                case WTActionTypes.Transfer: if (Action.IsSiteToSite()) return -Action.Value; break;
            }
            return 0;
        }

        /// <summary>
        /// Nets all current-site actions sharing a TID: each purchase counts as -Value, all others
        /// count by DeltaAvailable. Example: Purchase 10, then Receive 6 and Receive 4, gives -10 +
        /// 6 + 4 = 0. Issue 5 followed by Return 5 gives -5 + 5 = 0.
        /// </summary>
        private static int TransBalance(int ActionTID)
        {
            WTActions Transaction = new WTActions(ActionDirection.FromAccount);
            Transaction.ConditionAdd("TID=" + ActionTID);
            Transaction.Load();
            return Transaction.actionList.Sum(action => action.ActionType == WTActionTypes.Purchase ? -action.Value : DeltaAvailable(action));
        }

        /// <summary>
        /// Sets every loaded action of the transaction to Done with the current time as end date,
        /// saving each one separately.
        /// </summary>
        public static void TransDone(int ActionTID)
        {
            WTActions Transaction = new WTActions(ActionDirection.FromAccount);
            Transaction.ConditionAdd("TID=" + ActionTID);
            Transaction.Load();
            foreach (ActionBase action in Transaction.actionList)
            {
                action.ActionState = WTActionStates.Done;
                action.DateEnd = DateTime.Now;
                action.DBUpdate();
            }
        }
    }


    /// <summary>
    /// Wraps one action type record and remembers the last requested ID so Load can be repeated
    /// without an argument.
    /// </summary>
    public class WTActionType
    {
        private ActionType CurrentActionType;
        private object MID;
        public WTActionType()
        {
            this.CurrentActionType = new ActionType(WTApplication.WTDP);
        }

        /// <summary>
        /// Saves the currently loaded type before switching, then loads by the given ID or by the
        /// remembered one. If neither exists it shows an error message and still continues. Always
        /// returns true.
        /// </summary>
        public bool Load(object ID = null, short StructureID = 0)
        {
            if (Loaded()) this.Update();
            if (ID == null)
            {
                if (MID == null)
                    WTForms.ShowErrorMessageBox(WTLanguage.GetDefaultInstance().GetMsg((int)WTLanguage.Messages.ID));
            }
            else
                MID = ID;
            CurrentActionType.Nr = Convert.ToInt32(MID);
            CurrentActionType.FillData(false);
            return (true);
        }

        /// <summary>
        /// Überprüft ob der Aktionstyp geladen ist
        /// </summary>
        public bool Loaded()
        {
            return CurrentActionType.Loaded;
        }

        /// <summary>
        /// Aktualisiert den Aktionstyp
        /// </summary>
        public void Update()
        {
            // A record with Nr 0 is never written back.
            if (CurrentActionType.Nr != 0)
            {
                CurrentActionType.DBUpdate();
            }
        }

        public int Color
        {
            get { return CurrentActionType.Color; }
        }
    }

    /// <summary>
    /// Holds the part record for the current site and remembers its id for later reloads.
    /// </summary>
    public class WTPart
    {
        public ActionPart CurrentPart;
        private int? id;
        public WTPart()
        {
            CurrentPart = new ActionPart(null, 0, 0) { WTDP = WTApplication.WTDP };
        }

        /// <summary>
        /// Das Teil dem aktuellen Standort suchen und laden.
        /// </summary>
        /// <param name="_id"></param>
        public void Load(int? _id = null)
        {
            if ((null == _id) && (null == id)) throw new WTWrongArgumentsException(WTLanguage.GetDefaultInstance().GetMsg((int)WTLanguage.Messages.ID));
            this.id = _id ?? this.id;
            this.CurrentPart = new ActionPart(WTApplication.WTDP, Site.CurrentNr, (int)id);
            if (!CurrentPart.Exists(true)) { CurrentPart.DBInsert(); WTEntityChangeObserver.GetInstance().NotifyPartLogisticsDataChange(CurrentPart, CurrentPart.PartID, UpdateMode.ById, EntityState.Modified); }
            CurrentPart.Loaded = true;
        }

        /// <summary>
        /// Überprüft ob das Teil geladen ist
        /// </summary>
        public bool Loaded()
        {
            return (CurrentPart != null) && CurrentPart.Loaded;
        }

        public bool LoadUNr(int UNr)
        {
            // LoadUNr stores PartID as the remembered id, while LoadUID stores ID. A failed lookup
            // clears the id, so a later argument-less Load throws.
            ActionPart np = new ActionPart(WTApplication.WTDP, Site.CurrentNr, 0) { UNr = UNr };
            if (np.LoadByUNr())
            {
                this.CurrentPart = np;
                this.id = np.PartID;
                return (true);
            }
            this.id = null;
            return (false);
        }

        public bool LoadUID(string UID)
        {
            ActionPart np = new ActionPart(WTApplication.WTDP, Site.CurrentNr, 0) { UID = UID };
            if (np.LoadByUID())
            {
                this.CurrentPart = np;
                this.id = np.ID;
                return (true);
            }
            this.id = null;
            return (false);
        }

        /// <summary>
        /// Orders this part's purchase actions by descending number and returns the first, which is
        /// the highest-numbered purchase; null if none exist.
        /// </summary>
        public ActionBase GetFirstActionOfLastPurchaseOrder()
        {
            WTActions Transaction = new WTActions(ActionDirection.FromAccount);
            Transaction.ConditionAdd("PartID = " + this.CurrentPart.ID);
            Transaction.ConditionAdd("ActionTypeNr =" + (int)WTActionTypes.Purchase);
            Transaction.OrderBy = LogisticsSortOrder.ID_Desc;
            Transaction.Load();
            return (!Transaction.Empty ? Transaction.FirstItem : null);
        }

        /// <summary>
        /// Sums the open Debit of active purchases for the part. Because TransEnd lowers Debit as
        /// goods arrive, this is the quantity still on order.
        /// </summary>
        public int Ordered()
        {
            WTActions Transaction = new WTActions(ActionDirection.FromAccount);
            Transaction.ConditionAdd("ActionTypeNr =" + (int)WTActionTypes.Purchase);
            Transaction.ConditionAdd("Actions.PartID = " + this.CurrentPart.ID);
            Transaction.ConditionAdd("Actions.State = " + (int)WTActionStates.Active);
            return Transaction.Sum("Debit");
        }
    }

    /// <summary>
    /// Collects and loads the role/action/account routes the current user may use. Routes are
    /// limited to a source account on the current site, a target account on a licensed site, and
    /// one of the user's roles.
    /// </summary>
    public class WTRoleActionAccounts
    {
        private readonly List<string> mConditions;
        public readonly RoleActionAccountList CurrentRoleActionAccountList;

        public WTRoleActionAccounts()
        {
            this.CurrentRoleActionAccountList = new RoleActionAccountList(WTApplication.WTDP);
            mConditions = new List<string>();
            ConditionAdd_CurrentSite();
            ConditionAdd_LicencedSites();
            ConditionAdd_RolesByUser();
        }

        private void ConditionAdd_LicencedSites()
        {
            mConditions.Add("to_acc." + Site.LicensedSitesSqlWhere(false));
        }

        public void ConditionAdd(string Condition)
        {
            // Conditions containing "%%" are dropped silently instead of being added.
            if (Condition.Contains("%%")) return;
            mConditions.Add(Condition);
        }

        private void ConditionAdd_CurrentSite()
        {
            mConditions.Add("frm_acc." + Site.CurrentSiteSQLWhere(false));
        }

        /// <summary>
        /// Builds one OR group over all of the user's role ids. Example: roles 3 and 7 give
        /// "((UserRoleId = 3) OR (UserRoleId = 7) )". A user without roles gets a single test for
        /// -1 instead.
        /// </summary>
        private void ConditionAdd_RolesByUser()
        {
            string condition = "";

            if (ZendaViaApplication.appUser.AppUserRoles.Count > 0)
            {
                foreach (AppUserRole aur in ZendaViaApplication.appUser.AppUserRoles)
                {
                    if (condition.Length == 0)
                        condition = "((UserRoleId = " + aur.UserRoleId + ") ";
                    else
                        condition = condition + "OR (UserRoleId = " + aur.UserRoleId + ") ";
                }
                condition = condition + ") ";
                mConditions.Add(condition);
            }
            else
            {
                mConditions.Add("(UserRoleId =-1) ");
            }
        }

        public LogisticsSortOrder OrderBy
        {
            get;
            set;
        }

        /// <summary>
        /// Returns only the WHERE and optional ORDER BY part, which Load passes as the list's
        /// Filter. Sort orders other than ID and Caption add no ordering.
        /// </summary>
        public string SQL()
        {
            string where = " WHERE " + string.Join(" AND ", mConditions.Select(c => "(" + c + ")").ToArray());
            string orderby = string.Empty;

            switch (OrderBy)
            {
                case LogisticsSortOrder.ID: orderby = " Order by RoleActionAccounts.Nr"; break;
                case LogisticsSortOrder.Caption: orderby = " Order by RoleActionAccounts.Caption"; break;
            }
            return where + orderby;
        }

        /// <summary>
        /// Reloads on every call and reports whether any route matches.
        /// </summary>
        public bool Allows()
        {
            Load();
            return CurrentRoleActionAccountList.Count > 0;
        }

        public void Load()
        {
            CurrentRoleActionAccountList.Filter = this.SQL();
            CurrentRoleActionAccountList.Load();
        }

        /// <summary>
        /// Nr of the first loaded route, or null when nothing is loaded.
        /// </summary>
        public int? ChildID
        {
            get
            {
                return this.CurrentRoleActionAccountList != null && this.CurrentRoleActionAccountList.Count > 0 ? (int?)Convert.ToInt32(CurrentRoleActionAccountList[0].Nr) : null;
            }
        }

        /// <summary>
        /// Depends on a prior Load or Allows, since it only inspects the current list.
        /// </summary>
        public WTRoleActionAccount Child()
        {
            if (this.CurrentRoleActionAccountList.Count <= 0) return null;
            var RAA = new WTRoleActionAccount();
            RAA.Load(ChildID);
            return RAA;
        }

        public override string ToString()
        {
            return string.Format("{0}({2}): {1}", this.GetType().Name, string.Join(" | ", mConditions.ToArray()), CurrentRoleActionAccountList.Count);
        }
    }
}
