/*
 * Grid of parts, plus two criteria sets that build part queries. The plain set places the base
 * query into the Parts template. The group set picks one of six templates according to whether an
 * RC state and an account number are set and whether the account type is 1. It then fills the
 * chosen template with the base query.
 */
using System;
using System.Reflection;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class WTPartsDataGridView : WTDGVMultiQueryDataGridView
    {
        public int CurrentPartID
        {
            get
            {
                if (!IsItemSelected) return 0;
                // Returns 0 when nothing is selected; otherwise converts the colID cell to an int.
                return Convert.ToInt32(CurrentRow.Cells["colID"].Value);
            }
        }
    }

    public class PartSelectionCriteriaSet : DGVQueryBaseCriteriaSet
    {
        public PartSelectionCriteriaSet() : base(false) { }

        public override string Query => string.Format(SQLQueries.Parts, base.Query);
    }

    public class PartByGroupCriteriaSet : DGVQueryBaseCriteriaSet
    {
        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PartByGroupCriteriaSet() : base(false) { }

        public override string Query
        {
            get
            {
                // A criterion counts only when it exists in the set and holds a value.
                var isRC = Contains("RCState") && this["RCState"].HasValue;
                var isAccountNr = Contains("AccountNr") && this["AccountNr"].HasValue;
                // Without an AccountTypeNr criterion the type is 0. Any type other than 1 selects
                // a not-on-stock template.
                var accountTypeNr = Contains("AccountTypeNr") ? (this["AccountTypeNr"] as IntValueCriterion).Value : 0;
                log.Debug("isRC={0}, isAccountNr={1}, accountTypeNr={2}", isRC, isAccountNr, accountTypeNr);


                string queryTemplate;
                // With an RC state the templates come from the provider; without one they come
                // from SQLQueries. Example: an RC state with no account number selects the
                // all-accounts template.
                if (isRC)
                {
                    if (isAccountNr)
                    {
                        if (accountTypeNr == 1)
                        {
                            queryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_PartsOfGroupByRCAndOnStock();
                        }
                        else
                        {
                            queryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_PartsOfGroupByRCAndNotOnStock();
                        }
                    }
                    else
                    {
                        queryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_PartsOfGroupByRCAndAllAccounts();
                    }
                }
                else if (isAccountNr)
                {
                    if (accountTypeNr == 1)
                    {
                        queryTemplate = SQLQueries.PartsOfGroupByNoRCAndOnStock;
                    }
                    else
                    {
                        queryTemplate = SQLQueries.PartsOfGroupByNoRCAndNotOnStock;
                    }
                }
                else
                {
                    // With neither an RC state nor an account number, the parts-of-owner template
                    // is used.
                    queryTemplate = SQLQueries.PartsOfOwner;
                }

                // Every template receives base.Query in its {0} slot.
                return string.Format(queryTemplate, base.Query);
            }
        }
    }
}
