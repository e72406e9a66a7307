/*
 * Loads RoleActionAccount rows through a query that joins Accounts twice, aliased frm_acc and
 * to_acc, for the source and target account. Callers extend the query with the raw Filter text.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    public class RoleActionAccountList : EntitiesList<RoleActionAccount>
    {
        #region members
        public string Filter;
        #endregion
        #region constructors
        public RoleActionAccountList(WTDataProvider wtdp)
        : base(wtdp)
        {
        }
        #endregion
        public static string GetRoleActionAccountsSelect(string csvFields = "RoleActionAccounts.*")
        {
            return "SELECT " + csvFields + " FROM (RoleActionAccounts" +
                " INNER JOIN Accounts frm_acc ON frm_acc.Nr = RoleActionAccounts.AccountNrFrom)" +
                " INNER JOIN Accounts to_acc ON to_acc.Nr = RoleActionAccounts.AccountNrTo";
        }
        protected override string GetQuery()
        {
            // Filter is appended unchanged, so it must carry its own leading WHERE or ORDER BY.
            return GetRoleActionAccountsSelect() + this.Filter;
        }
    }
}
