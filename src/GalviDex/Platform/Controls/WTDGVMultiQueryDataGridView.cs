using System;
using System.Reflection;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;

namespace GalviDex.Platform.Controls
{
    /// <summary>
    /// Grid that builds a new SQL query from its criteria set on every filter run, instead of
    /// filtering rows already loaded.
    /// </summary>
    public class WTDGVMultiQueryDataGridView : WTDGVCriteriaSetDataGridView
    {
        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Filter the rows of this grid by reloading the data with the query of the current criteria set.
        /// </summary>
        /// <returns>The number of rows that are displayed.</returns>
        protected override int FilterRows(Predicate<DataGridViewRow> rowVisible)
        {
            // preserve current count before calling LoadData() which refreshes the counter
            Counter = DS == null ? 0 : DS.Count;

            // While filtering is suspended, the grid data stays as it is and the previous count is
            // returned.
            if (!DataFilterSuspended)
            {
                // DS is cleared before reload. LoadData is expected to assign it again, because
                // DS.Count is read afterwards.
                DS = null;
                SaveDataListPosition();
                OnFiltering();

                // The criteria set must be a DGVQueryBaseCriteriaSet; any other type fails here
                // with a null reference.
                var query = (CriteriaSet as DGVQueryBaseCriteriaSet).Query;

                LoadData(query);

                // The sort is applied before the list position is restored, so the restored
                // position refers to the sorted order.
                if (SortBy.Length > 0)
                {
                    DS.Sort = SortBy;
                }

                RestoreDataListPosition();

                // restore counter after LoadData refreshed it
                Counter = DS.Count;
                log.Debug("Filtered {0} rows", Counter);
            }

            return Counter;
        }

        protected virtual void LoadData(string query)
        {
            LoadData(WTDataProvider.GetDefaultInstance().OpenDataTable(query));
        }

        /// <summary>
        /// Empty on purpose: this grid loads its data only through the query-based LoadData.
        /// </summary>
        public override void LoadData(WTDataProvider wtdp = null) { }
    }
}
