/*
 * Maps one row of the ActionTypes table and sets a Loaded flag once FillData has run. Two static
 * lookups give, for each action type, the account type that stock is booked from and the one it is
 * booked to. For example, Issue moves stock from InStock to InUse. Together they describe each
 * action as a transition between account types.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("", "ID", TableName = "ActionTypes", KeyName = "Nr")]
    public class ActionType : WTEntity, ITempSettingBound
    {
        #region members
        private string _Caption;
        private int _Color;
        #endregion
        #region constructors
        public ActionType()
            : base()
        {
        }
        public ActionType(WTDataProvider wtdp = null)
            : base(wtdp)
        {
        }
        #endregion
        #region properties
        [DBFieldString]
        public string Caption
        {
            set
            {
                if (_Caption != value)
                {
                    _Caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
            get { return _Caption; }
        }
        [DBFieldInt]
        public int Color
        {
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                    this.OnPropertyChanged("Color");
                }
            }
            get { return _Color; }
        }
        #endregion
        #region flags
        /// <summary>
        /// Set to true only by the FillData override below. Nothing shown resets it.
        /// </summary>
        public bool Loaded;
        #endregion
        public override void FillData(bool beQuiet = false)
        {
            base.FillData(beQuiet);
            // Set after the base fill, so it stays false if base.FillData throws.
            this.Loaded = true;
        }
        /// <summary>
        /// Gives the destination account type of an action. Any value without a case yields
        /// NotDefined.
        /// </summary>
        public static WTAccountTypes AccountsTo(WTActionTypes actionType)
        {
            switch (actionType)
            {
                case WTActionTypes.Issue:
                    return WTAccountTypes.InUse;
                case WTActionTypes.Return:
                    return WTAccountTypes.InStock;
                case WTActionTypes.Purchase:
                    return WTAccountTypes.Ordered;
                case WTActionTypes.Receive:
                    return WTAccountTypes.InStock;
                case WTActionTypes.IncreaseInventory:
                    return WTAccountTypes.InStock;
                case WTActionTypes.ReduceInventory:
                    return WTAccountTypes.SortedOut;
                // Paired with AccountsFrom, a cancel moves stock from Ordered to Unavailable,
                // undoing a Purchase.
                case WTActionTypes.Cancel:
                    return WTAccountTypes.Unavailable;
                case WTActionTypes.Extra:
                    return WTAccountTypes.InStock;
                // Transfer maps to InStock here and in AccountsFrom, so source and target differ
                // only by the concrete accounts, not by their type.
                case WTActionTypes.Transfer:
                    return WTAccountTypes.InStock;
                default:
                    return WTAccountTypes.NotDefined;
            }
        }
        /// <summary>
        /// Gives the source account type and mirrors AccountsTo case by case. For example, Purchase
        /// goes from Unavailable to Ordered, and Receive goes from Ordered to InStock.
        /// </summary>
        public static WTAccountTypes AccountsFrom(WTActionTypes actionType)
        {
            switch (actionType)
            {
                case WTActionTypes.Issue:
                    return WTAccountTypes.InStock;
                case WTActionTypes.Return:
                    return WTAccountTypes.InUse;
                case WTActionTypes.Purchase:
                    return WTAccountTypes.Unavailable;
                case WTActionTypes.Receive:
                    return WTAccountTypes.Ordered;
                case WTActionTypes.IncreaseInventory:
                    return WTAccountTypes.Unavailable;
                case WTActionTypes.ReduceInventory:
                    return WTAccountTypes.InStock;
                case WTActionTypes.Cancel:
                    return WTAccountTypes.Ordered;
                case WTActionTypes.Extra:
                    return WTAccountTypes.Unavailable;
                case WTActionTypes.Transfer:
                    return WTAccountTypes.InStock;
                default:
                    return WTAccountTypes.NotDefined;
            }
        }
        /// <summary>
        /// Gibt den Namen für die Sitzungsvariable für den Objektschlüssel dieser Instanz zurück.
        /// </summary>
        /// <returns>Der Name der Sitzungsvariable</returns>
        public string SettingName()
        {
            return "ActiveActionTypeNr";
        }
    }
}
